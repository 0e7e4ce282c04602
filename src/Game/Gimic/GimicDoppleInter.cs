/*
 * Child component of the running copy. It exposes its inspector-set image and collider read-only
 * and forwards every trigger entry to mainCall. mainCall is set by the owner, and triggers are
 * ignored while it is unset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class GimicDoppleInter : LineRunner
{
    //inspectorで設定
    [SerializeField]
    private Image image;
    [SerializeField]
    private Collider2D coll;
    public Image mainImage
    {
        get
        {
            return image;
        }
    }
    public Collider2D mainColl
    {
        get
        {
            return coll;
        }
    }


    public UnityAction<Collider2D> mainCall { get; set; }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (mainCall != null)
        {
            mainCall(other);
        }
    }
}
