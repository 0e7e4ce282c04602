/*
 * Unity's Update forwards to the virtual update, and hit is a hook for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimicBase : MonoBehaviour
{

    [SerializeField]
    protected PolygonTable[] switchCircle;

    protected Image[] drawImages;

    public virtual void hit(PlayerUpdate player)
    {
    }

    public virtual void update()
    {

    }

    // Update is called once per frame
    void Update()
    {
        update();
    }
}
