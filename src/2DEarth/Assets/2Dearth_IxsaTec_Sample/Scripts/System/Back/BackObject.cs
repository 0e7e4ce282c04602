/*
 * Moves the object every frame to the negated camera position divided by zDistance, so a camera at
 * (20,10) with zDistance 10 puts it at (-2,-1), a slow parallax shift.
 */
using UnityEngine;

public class BackObject : MonoBehaviour
{
    [SerializeField]
    private float zDistance = 1 * 10;

    private Vector2 bufPos;

    public BackObject()
    {

    }

    void Update ()
    {
        bufPos = GameCamera.Instance.transform.position;
        
        bufPos *= -1;
        
        bufPos /= zDistance;

        transform.position = bufPos;
    }
}
