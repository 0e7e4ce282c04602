/*
 * One dialogue panel. play tints the image with a fully opaque copy of the colour, sets the text
 * and opens it. end closes it only while it is open, so repeated end calls do not replay Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkingNode : MonoBehaviour
{

	[SerializeField] Animator anime = null;

	[SerializeField] CanvasGroup canvas = null;

	[SerializeField] Image image = null;

	[SerializeField] Text text = null;

	bool playing = false;

	public void play (string t, Color c)
	{
		c.a = 1;
		image.color = c;
		text.text = t;
		anime.Play ("Open");
		playing = true;
	}
	public void end ()
	{
		if (!playing) {
			return;
		}
		anime.Play ("Close");
		playing = false;
	}
	public Animator getAnime ()
	{
		return anime;
	}
}
