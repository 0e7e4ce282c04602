using UnityEngine;
using UnityEngine.UI;

public class CheckPointHeart : MonoBehaviour
{
    public static CheckPointHeart Instance { get; set; }

    [SerializeField]
    Image image;

    float fast = 0;

	// Use this for initialization
	void Awake () {
        Instance = this;
	}

    Vector3 rot = Vector3.zero;

	// Update is called once per frame
	void Update () {
        if(fast >0)
        {
            fast -= fast / 50;
            if(fast <= 4)
            {
                fast = 0;
            }
            rot.y = fast;
            transform.localEulerAngles = rot;
        }
	}

    public void hitCheck(GimicCheckPoint g,Color c)
    {
        setEnable(true);
        transform.SetParent(g.transform);
        transform.localPosition = Vector3.zero;
        image.color = c;
        fast = 7 * 360;
    }

    public void setEnable(bool b)
    {
        image.enabled = b;
    }
}
