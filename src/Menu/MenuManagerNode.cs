using UnityEngine;
using UnityEngine.UI;

public class MenuManagerNode : MonoBehaviour
{
	[SerializeField] private Text text;
	int size;

	/// <summary>
	/// Records the text's starting font size and begins unselected.
	/// </summary>
	void Awake ()
	{
		if (text != null) {
			size = text.fontSize;
		}
		setChoose (false);
	}

	public void setChoose (bool c)
	{
	}

	public void setText (string t)
	{
		if (text != null) {
			text.text = t;
		}
	}

	public Text getText ()
	{
		return text;
	}
}
