/*
 * Startup routine that sets a 60 fps target and updates the version of the save data. It then
 * loads the key config, allows landscape-left autorotation, applies the saved resolution and
 * language, and finally loads all translation data.
 */
using UnityEngine;

public class InitializeManager {

	public static void Init()
	{

		//なくてもいいコードだけどフレームレートの１秒あたりのフレーム数
		Application.targetFrameRate = 60;

		SaveDataManager savemanager=SaveDataManager.Instance;

		//いくつかのデータのバージョンを更新
		savemanager.getBaseData().updateVersion();

		//キーコンフィングの読み込み
		//ここでデフォルト設定と記録済み設定の読み込みを行っている
		KeyConfig.init ();

		//スマホでの設定
		androidLandscape ();

		//画面サイズをセットする
		MenuGraphic.setResolution (savemanager.getBaseData ().opResolution);

		//言語設定
		setLanguage (savemanager.getBaseData ().languageType);

		//翻訳データを読む
		LanguageManager.Instance.loadAll ();
	}

	//言語を端末に合わせて変更
	static void setLanguage(string l)
	{
		// An empty saved setting follows the device language. Only Japanese maps to Japanese, and
		// every other language maps to English.
		if (string.IsNullOrEmpty (l)) {
			switch(Application.systemLanguage)
			{
			case SystemLanguage.English : l=LanguageManager.LanguageType.English.ToString();break;
			case SystemLanguage.Japanese : l=LanguageManager.LanguageType.Japanese.ToString();break;
			default : l=LanguageManager.LanguageType.English.ToString();break;
			}
		}

		try
		{
			// Parsing ignores case, and any value that is not a LanguageType falls back to
			// English.
			LanguageManager.Instance.setLanguage((LanguageManager.LanguageType)System.Enum.Parse(typeof(LanguageManager.LanguageType), l, true));
		}
		catch
		{
			LanguageManager.Instance.setLanguage(LanguageManager.LanguageType.English);
		}
	}

	/// <summary>
	/// 横にしか起動しないらしい
	/// </summary>
	static void androidLandscape()
	{
		Screen.autorotateToLandscapeLeft=true;
	}
}
