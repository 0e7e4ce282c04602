/*
 * Registers itself as the static Instance in Awake and hands out the currently held AssetBundle
 * through getData.
 */
using UnityEngine;

/// <summary>
/// アセットバンドルを生成、破棄する
/// </summary>
public class AssetBundleManager : MonoBehaviour 
{
	public static AssetBundleManager Instance { get; set; }

	/// <summary>開いたバンドル情報</summary>
	private AssetBundle openedData;

	void Awake()
	{
		// The last instance to wake overwrites Instance.
		Instance = this;
	}

	/// <summary>ファイルを開く</summary>
	/// <param name="path">ファイルパス</param> 
	public void open(string path)
	{
	}

	/// <summary>開いてるファイルの情報を返す</summary>
	public AssetBundle getData(){ return openedData; }

	/// <summary>開いてるファイルを閉じる</summary>
    public void close()
	{
	}
}
