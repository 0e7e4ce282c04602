/*
 * Builds the language menu at runtime by cloning a template node for each label; clicks and
 * confirms both go to choosed. The chosen language is saved as its enum name and applied, then the
 * menu closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuLanguage : MenuManagerBase
{
	[SerializeField] GameObject languageTextBase;

	private LanguageManager languageManager = LanguageManager.Instance;

	public override void init ()
	{
		string[] typeText = { "日本語", "ENGLISH" };

		var menuNodes = new List<MenuManagerNode> ();
		for (int i = 0; i < typeText.Length; i++) {
			var obj = Instantiate (languageTextBase);
			obj.SetActive (true);
			obj.transform.SetParent (languageTextBase.transform.parent, false);

			var node = obj.transform.GetComponent<MenuManagerNode> ();
			node.getText ().text = typeText [i];

			int smartNo = i;
			obj.transform.GetComponent<Button> ().onClick.AddListener (() => choosed (smartNo));

			menuNodes.Add (node);
		}

		// menus is filled before base.init and the index is set afterwards. Awake runs before
		// OnEnable's first draw, so the highlight starts on the current language.
		menus = menuNodes.ToArray ();

		base.init ();
		setNowIndex ((int)LanguageManager.Instance.getLanguage ());
	}

	public override void choosed (int no)
	{
		// The list index is cast straight to LanguageType, so the label order must match the enum
		// order.
		LanguageManager.LanguageType type = (LanguageManager.LanguageType)no;

		running = false;

		SaveDataManager.Instance.getBaseData ().languageType = type.ToString ();
		SaveDataManager.Instance.save ();

		LanguageManager.Instance.setLanguage (type);

		running = true;

		cansel ();
	}
}
