using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スピードランのパラメータ表示
/// </summary>
public class SpeedrunParam : MonoBehaviour 
{
	/// <summary>パラメータのタイトル</summary>
	[SerializeField]
	private Text textTitle;

	/// <summary>パラメータの値</summary>
	[SerializeField]
	private Text textValue;

	/// <summary>パラメータの値テキストを指定</summary>
	/// <param name="s">文章</param> 
	public void setValue(string s){ textValue.text = s; }
	
	/// <summary>文字の色を変える</summary>
	/// <param name="c">色</param> 
	public void setColor(Color c)
	{
		// Title and value share one color, so the whole row shows pass or fail.
		textTitle.color = c;
		textValue.color = c;
	}
}
