/*
 * Provides the sound settings menu, with BGM and SE sliders from 0 to 100. On a slider row, up
 * adds keyCheck's step each frame, and each change updates the label and the volume stored in save
 * data. RESET sets 70 and 100, and cansel writes both values and saves before closing. The phone
 * methods read the slider directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSound : MenuManagerBase {
	private enum Type{
		BGM		,
		SE		,
		RESET	,
		END		,
	}

	[SerializeField] Slider bgmSlider;
	[SerializeField] Slider seSlider;

	[SerializeField] Text bgmText;
	[SerializeField] Text seText;

	int inputCnt;

	/// <summary>
	/// Stored volumes run 0..1. Adding 0.5 before truncating rounds to the nearest percent, so
	/// 0.695 gives 69.5 + 0.5 = 70.
	/// </summary>
	public override void init () {
		base.init ();
		bgmSetting ((int)(SaveDataManager.Instance.getBaseData ().opBgmVolume * 100+0.5f));
		seSetting ((int)(SaveDataManager.Instance.getBaseData ().opSEVolume * 100+0.5f));
	}

	public override void up () {
		base.up ();

		switch ((Type)getNowIndex ()) {
		case Type.BGM:
			bgmSetting ((int)bgmSlider.value+keyCheck());
			break;
		case Type.SE:
			seSetting ((int)seSlider.value+keyCheck());
			break;
		}
	}

	public override void choosed (int no) {
		base.choosed (no);

		switch ((Type)no) {
		case Type.RESET:
			bgmSetting (70);
			seSetting (100);
			break;
		case Type.END:
			cansel ();
			break;
		}
	}

	void bgmSetting (int value) {
		// Unchanged or out-of-range values are ignored, so holding past 0 or 100 stops there.
		if(bgmSlider.value==value||value<0||value>100) {
			return;
		}
		bgmSlider.value = value;
		bgmText.text = bgmSlider.value + "%";
		SaveDataManager.Instance.getBaseData ().opBgmVolume = value / 100f;
		SoundManager.Instance.setVolume (1,0);
	}

	void seSetting (int value) {
		if(seSlider.value==value||value<0||value>100) {
			return;
		}
		seSlider.value = value;
		seText.text = seSlider.value + "%";
		SaveDataManager.Instance.getBaseData ().opSEVolume = value / 100f;
		SoundManager.Instance.play (SoundLibrary.SE.cursor);
	}

	public void phoneBgmSetting () {
		bgmText.text = bgmSlider.value + "%";
		SaveDataManager.Instance.getBaseData ().opBgmVolume = bgmSlider.value / 100f;
		SoundManager.Instance.setVolume (1,0);
	}

	public void phoneSESetting () {
		seText.text = seSlider.value + "%";
		SaveDataManager.Instance.getBaseData ().opSEVolume = seSlider.value / 100f;
		SoundManager.Instance.play (SoundLibrary.SE.cursor);
	}

	private int keyCheck () {
		if (KeyConfig.GetAxis ("Horizontal") >= 0.5f) {
			if (inputCnt < 0) {
				inputCnt = 0;
			}
			inputCnt++;
		} else if (KeyConfig.GetAxis ("Horizontal") <= -0.5f) {
			if (inputCnt > 0) {
				inputCnt = 0;
			}
			inputCnt--;
		} else
			inputCnt = 0;

		// The count grows while a direction is held, and turning the other way restarts it. A step
		// fires on the first frame and then every frame from the 45th, so holding right for 50
		// frames gives 1 + 6 = 7.
		if(inputCnt==1||inputCnt>=45) {
			return 1;
		} else if(inputCnt==-1||inputCnt<=-45) {
			return -1;
		}

		return 0;
	}

	public override void cansel () {
		var s = SaveDataManager.Instance;

		s.getBaseData ().opBgmVolume = bgmSlider.value / 100f;
		s.getBaseData ().opSEVolume = seSlider.value / 100f;
		s.save ();
		base.cansel ();
	}
}
