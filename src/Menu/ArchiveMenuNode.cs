/*
 * Fills one archive entry for a trophy number: locked trophies show "?????" at half opacity,
 * unlocked ones show their localized name, and both get a description.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArchiveMenuNode : MonoBehaviour {
	[SerializeField] private Text titleText;
	[SerializeField] private Image imageIcon;
	public string description{get;set;}

	public void setTitle (int ID) {
		if(!SaveDataManager.Instance.getTrophyData ().isActivated ((SaveDataManager.TrophyData.Trophy)ID)) {
			titleText.text="?????";
			titleText.color=new Color (1,1,1,.5f);
		} else {
			// Text keys end in the number itself; ID 3 reads "trophy_name_3".
			titleText.text = LanguageManager.Instance.getTrophyTextArray ()["trophy_name_"+ID];
			titleText.color=new Color (1,1,1,1);
		}
		// The description is set even for locked trophies.
		description = LanguageManager.Instance.getTrophyTextArray ()["trophy_desc_"+ID] ;
	}
}
