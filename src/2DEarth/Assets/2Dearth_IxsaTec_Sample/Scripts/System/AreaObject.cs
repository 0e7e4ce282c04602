/*
 * Shows or hides a region and its child LineEarthBase circles according to how far they are from
 * the game camera. Awake caches the circles found under forcusObj. isIntoThisArea is called from
 * outside every frame (WorldObject.Update does this) and switches the whole GameObject on or off.
 * While the object is active, Update also switches each circle's VectorObject and collider on or
 * off. Hiding the area is skipped whenever the player is riding one of its circles.
 */
using UnityEngine;
using UnityEngine.Events;
using Vectrosity;

public class AreaObject : MonoBehaviour
{
    /// <summary>
    /// エリアの基となっているオブジェクト
    /// </summary>
    [SerializeField]
    private RectTransform forcusObj;

    public LineEarthBase[] circles
    {
        get;
        set;
    }

    public RectTransform getForcusObj()
    {
        return forcusObj;
    }

    void Awake()
    {
        circles = forcusObj.GetComponentsInChildren<LineEarthBase>();
    }

    /// <summary>
    /// カメラから離れていたら非アクティブに
    /// </summary>
    public void isIntoThisArea()
    {
        // The camera distance is divided by 0.008 and reduced by half the focus width, then
        // compared with 800 scaled by orthographicSize/3. An orthographicSize of 3 gives a limit
        // of 800 and a size of 6 gives 1600, so zooming out widens the visible range.
        bool bufEnableThis = Vector2.Distance((Vector2)GameCamera.Instance.transform.position, (Vector2)forcusObj.position) / 0.008f - forcusObj.sizeDelta.x / 2
                                                <= 800f * GameCamera.Instance.thisCamera.orthographicSize / 3f;

        if (gameObject.activeSelf != bufEnableThis)
        {
            if (!bufEnableThis)
            {
                foreach (var circle in circles)
                {
                    // If the player rides any circle here, the method returns before anything
                    // changes, so the area stays active.
                    if (PlayerUpdate.Instance.getRideObj() == circle)
                    {
                        return;
                    }
                }

                foreach (var circle in circles)
                {
                    // Circles that are still enabled go through changeEnable. Every circle is then
                    // forced off, whether or not it was already off.
                    if (circle.VectorObject.enabled == true)
                    {
                        changeEnable(circle, false);
                    }

                    circle.VectorObject.enabled = false;

                    if (circle.coll != null)
                    {
                        circle.coll.enabled = false;
                    }
                }
            }

            // Once the object is inactive, Unity stops calling its Update, so the circle checks in
            // Update only run while the area is shown.
            gameObject.SetActive(bufEnableThis);
        } 
    }

    void Update()
    {
        bool bufEnableThis = false;
        for(int i = 0; i < circles.Length; i++)
        {
            // This is the same test as for the whole area, but it uses each circle's own position
            // and BaseR/2. It is evaluated separately for every circle.
            bufEnableThis = Vector2.Distance((Vector2)GameCamera.Instance.transform.position, (Vector2)circles[i].transform.position) / 0.008f - circles[i].BaseR / 2
                                                <= 800f * GameCamera.Instance.thisCamera.orthographicSize / 3f;

            if (circles[i].VectorObject.enabled != bufEnableThis)
            {
                changeEnable(circles[i], bufEnableThis);
            }
        }
    }

    /// <summary>
    /// Keeps a circle's drawing and its collider in the same state. The collider may be null.
    /// </summary>
    private void changeEnable(LineEarthBase e,bool b)
    {
        e.VectorObject.enabled = b;
        if (e.coll != null)
        {
            e.coll.enabled = b;
        }
    }
}
