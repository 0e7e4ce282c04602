/*
 * A sound test submenu with one row for background music and one for sound effects. LEFT and RIGHT
 * cycle through each SoundLibrary enum, wrapping at both ends. Choosing a row plays the selected
 * entry through SoundManager, and BACK closes the submenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSoundTest : MenuManagerBase {

	[SerializeField]
	InputSetsuna setsuna;

	[SerializeField]
	Text textBGM;
	[SerializeField]
	Text textSE;

	int bgmSeek;
	int seSeek;

	private enum Menus
	{
		BGM,
		SE,
		BACK
	}

	/// <summary>
	/// Both indices start at 0 and keep their values between openings of this component, so the
	/// labels show the last selection.
	/// </summary>
	public override void init ()
	{
		base.init ();
		textBGM.text = ((SoundLibrary.BGM)bgmSeek).ToString ();
		textSE.text  = ((SoundLibrary.SE)seSeek).ToString ();
	}

	
	public override void up ()
	{
		base.up ();
		if (getNowIndex () == (int)Menus.BGM) {
			if (setsuna.getKey (InputSetsuna.Direction.RIGHT)) {
				bgmSeek++;
				// Unlike DebugMenu, this wraps rather than clamping. With three BGM names, RIGHT
				// from 2 gives 3, which becomes 0.
				if (bgmSeek >= System.Enum.GetNames (typeof(SoundLibrary.BGM)).Length) {
					bgmSeek = 0;
				}
				textBGM.text = ((SoundLibrary.BGM)bgmSeek).ToString ();
			}
			
			if (setsuna.getKey (InputSetsuna.Direction.LEFT)) {
				bgmSeek--;
				if (bgmSeek < 0) {
					// From 0, LEFT gives -1, which wraps to the last index.
					bgmSeek = System.Enum.GetNames (typeof(SoundLibrary.BGM)).Length - 1;
				}
				textBGM.text = ((SoundLibrary.BGM)bgmSeek).ToString ();
			}
		} else if (getNowIndex () == (int)Menus.SE) {
			
			if (setsuna.getKey (InputSetsuna.Direction.RIGHT)) {
				seSeek++;
				if (seSeek >= System.Enum.GetNames (typeof(SoundLibrary.SE)).Length) {
					seSeek = 0;
				}
				textSE.text = ((SoundLibrary.SE)seSeek).ToString ();
			}
			
			if (setsuna.getKey (InputSetsuna.Direction.LEFT)) {
				seSeek--;
				if (seSeek < 0) {
					seSeek = System.Enum.GetNames (typeof(SoundLibrary.SE)).Length - 1;
				}
				textSE.text = ((SoundLibrary.SE)seSeek).ToString ();
			}
		}
	}

	public override void choosed (int no)
	{
		base.choosed (no);
		switch ((Menus)no) {
		case Menus.BGM:
			SoundManager.Instance.play ((SoundLibrary.BGM)bgmSeek);
			break;
		case Menus.SE:
			SoundManager.Instance.play ((SoundLibrary.SE)seSeek);
			break;
		case Menus.BACK:
			cansel ();
			break;
		}
	}
}
