/*
 * Hides its own GameObject at start unless the Yellow world is cleared.
 */
using UnityEngine;

public class ShowAfterYellowCleared : MonoBehaviour {

	void Start () {
		if (!SaveDataManager.Instance.getWorld (WorldObject.World.Yellow).worldCleared) {
			transform.gameObject.SetActive(false);		
		}
	}
}
