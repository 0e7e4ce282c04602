/*
 * Outside Story mode it destroys its own object; in Story it destroys the PC variant and shows the
 * phone variant.
 */
using UnityEngine;

public class TutorialAnimeSwitch : MonoBehaviour
{

	[SerializeField] GameObject pcObj = null;
	[SerializeField] GameObject phoneObj = null;

	void Awake()
	{
		if(InterfaceManager.Instance.gameMode != InterfaceManager.GameMode.Story) {
			Destroy(transform.gameObject);
			return;
		}
		Destroy(pcObj);
		phoneObj.SetActive(true);
	}
}
