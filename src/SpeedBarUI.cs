/*
 * Shows the move slider at a touch point, moves its ball vertically by the slider value and hides
 * on release. getValue returns the last value, or 0 after release.
 */
using UnityEngine;

public class SpeedBarUI : MonoBehaviour {
    [SerializeField]
    Transform ball;
    float ballValue;
    Vector2 ballPos = Vector2.zero;

    public void setValue(Vector2 in_pos, float in_Value)
    {
        transform.gameObject.SetActive(true);

        // The bar sits 80 units to the right of the touch point.
        in_pos.x += 80;
        transform.localPosition = in_pos;
        ballValue = in_Value;

        ballPos.y = in_Value;
        ball.localPosition = ballPos;

    }

    public void touchRelease()
    {
        transform.gameObject.SetActive(false);
        ballValue = 0;
    }

    public float getValue()
    {
        return ballValue;
    }
}
