/*
 * Whenever its inspector values change, it finds every PolygonTable under the same root. For each
 * one it sets the RectTransform to a resSize square, sets the radius of any CircleCollider2D to
 * collSize, and clears the GameObject's static flag.
 */
using UnityEngine;
using Vectrosity;

public class CirclePasser : MonoBehaviour
{
    public int resSize;
    public int collSize;
    public float alpha;
    public Sprite sprite;

    void OnValidate()
    {
        PolygonTable[] tables = transform.root.GetComponentsInChildren<PolygonTable>();

        for (int i = 0; i < tables.Length; ++i)
        {
            resetSize(tables[i]);
            resetCollider(tables[i]);
            resetImage(tables[i]);
            resetShade(tables[i]);
            tables[i].gameObject.isStatic = false;
        }
    }

    void resetSize(PolygonTable c)
    {
        RectTransform rect = c.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(resSize, resSize);
    }

    void resetCollider(PolygonTable c)
    {
        CircleCollider2D col = c.GetComponent<CircleCollider2D>();

        // Tables without a CircleCollider2D keep their collider-free setup.
        if (col != null)
        {
            col.radius = collSize;
        }
    }

    void resetImage(PolygonTable c)
    {
    }

    void resetShade(PolygonTable c)
    {
    }
}
