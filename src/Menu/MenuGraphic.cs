/*
 * Provides the display settings menu on top of MenuManagerBase. Left and right on the resolution
 * row cycle the choice, choosing that row applies it, and the END row saves the full-screen flag
 * and resolution before closing. setResolution is static so other code can apply a saved value.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGraphic : MenuManagerBase {
	int movedCursor;
	private ScreenResolution nowReso = ScreenResolution.SIZE_1440_810;

	private enum Menus {
		FULL_SCREEN	,
		RESOLUTION	,
		END			,
	}

	[SerializeField] Text fullSwitch;
	[SerializeField] Text resoText;
	int cntReso;

	public enum ScreenResolution {
		FULL_SCREEN		,
		SIZE_960_540	,
		SIZE_1280_720	,
		SIZE_1440_810	,
	};

	public override void init () {
		base.init ();

		fullSwitch.text = Screen.fullScreen ? "ON" : "OFF";
		nowReso = SaveDataManager.Instance.getBaseData ().opResolution;
		setResoText (nowReso);
		// cntReso is the numeric form of nowReso; the left/right stepping counts through the enum
		// with it.
		cntReso = (int)nowReso;
	}

	public override void choosed (int no) {
		base.choosed (no);

		switch ((Menus)no) {
		case Menus.FULL_SCREEN:
			break;
		case Menus.RESOLUTION:
			setResolution (nowReso);
			break;
		case Menus.END:
			save ();
			cansel ();
			break;
		}
	}

	public override void up () {
		base.up ();
		if (getNowIndex () == (int)Menus.RESOLUTION) {
			if (KeyConfig.GetAxis ("Horizontal") >= 0.5f) {
				// movedCursor latches a held direction, so each tilt steps once until the axis
				// returns to neutral. From cntReso 3, a right step gives 4, which wraps to 0
				// (FULL_SCREEN).
				if (movedCursor == 0) {
					cntReso++;
					if (cntReso >= System.Enum.GetNames (typeof(ScreenResolution)).Length) {
						cntReso = 0;
					}
					movedCursor = 1;

					nowReso = (ScreenResolution)cntReso;
					setResoText (nowReso);
				}
			} else if (KeyConfig.GetAxis ("Horizontal") <= -0.5f) {
				if (movedCursor == 0) {
					cntReso--;
					if (cntReso < 0) {
						cntReso = System.Enum.GetNames (typeof(ScreenResolution)).Length - 1;
					}
					movedCursor = -1;

					nowReso = (ScreenResolution)cntReso;
					setResoText (nowReso);
				}
			}else 
				movedCursor = 0;
		}
	}

	void save () {
		var c = SaveDataManager.Instance;
		c.getBaseData ().fullScreen = Screen.fullScreen;
		c.getBaseData ().opResolution = nowReso;
		c.save ();
	}

	void setResoText (ScreenResolution r) {
		switch (r) {
		case ScreenResolution.FULL_SCREEN:
			resoText.text = "FULL SCREEN";
			break;
		case ScreenResolution.SIZE_960_540:
			resoText.text = "960 x 540";
			break;
		case ScreenResolution.SIZE_1280_720:
			resoText.text = "1280 x 720";
			break;
		case ScreenResolution.SIZE_1440_810:
			resoText.text = "1440 x 810";
			break;
		}
	}

	public static void setResolution (ScreenResolution r) {
		switch (r) {
		case ScreenResolution.FULL_SCREEN:
			// Full screen uses the monitor's current resolution; the fixed sizes are windowed.
			Screen.SetResolution (Screen.currentResolution.width, Screen.currentResolution.height, true);
			break;
		case ScreenResolution.SIZE_960_540:
			Screen.SetResolution (960, 540, false);
			break;
		case ScreenResolution.SIZE_1280_720:
			Screen.SetResolution (1280, 720, false);
			break;
		case ScreenResolution.SIZE_1440_810:
			Screen.SetResolution (1440, 810, false);
			break;
		default:
			// Any value outside the enum falls back to 1440 x 810.
			Screen.SetResolution (1440, 810, false);
			break;
		}
	}
}
