using UnityEngine;

public class RomsRas : MonoBehaviour {

	void Start () {
		if (!SaveDataManager.Instance.getWorld (WorldObject.World.Yellow).worldCleared) {
			transform.gameObject.SetActive(false);		
		}
	}
}
