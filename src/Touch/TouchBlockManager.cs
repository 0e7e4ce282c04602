/*
 * Turns a full-screen touch-blocking image on or off through a static call, which does nothing
 * until an instance has run Awake.
 */
using UnityEngine.UI;
using UnityEngine;

public class TouchBlockManager : MonoBehaviour
{
	public static TouchBlockManager Instance { get; set;}

	[SerializeField] Image touchPlate;

	void Awake ()
	{
		Instance = this;
	}

	public static void blockOn (bool a)
	{
		if (Instance == null) {
			return;
		}
		Instance.getImage ().enabled = a;
	}

	public Image getImage ()
	{
		return touchPlate;
	}
}
