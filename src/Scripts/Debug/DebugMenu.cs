/*
 * A debug menu where LEFT and RIGHT step the highlighted row's value and choosing the row acts on
 * it. The values are a check point number, a target world, a background type and a world whose
 * cleared flag can be toggled. init registers the menu with MenuManager and loads the current
 * check point, world and background. up adjusts the counters and labels each frame. choosed reads
 * the same counters to change world, toggle the saved clear flag, open the sound test or enter the
 * debug area. Leaving the menu also closes the pause menu and unloads the debug scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebugMenu : MenuManagerBase {


	/// <summary>
	/// Declaration order must match the row order, since getNowIndex() and the choosed index are
	/// cast to these values.
	/// </summary>
	private enum Menus
	{
		TO_CHECK_POINT,
		TO_OTHER_WORLD,
		TO_CLEAR,
		TO_BACKGROUND,
		TO_SOUNDTEST,
		TO_DEBUG_ROOM
	}

	[SerializeField]
	InputSetsuna setsuna;

	[SerializeField]
	Text checkText;

	[SerializeField]
	Text backText;

	[SerializeField]
	Text worldText;

	[SerializeField]
	Text clearText;

	[SerializeField]
	MenuManagerBase sound_menu;
	
	/// <summary>
	/// Each counter is edited in up and read in choosed, so the last value shown on screen is the
	/// one that is used.
	/// </summary>
	int checkID;
	int worldCnt,backCnt;
	int clearCnt;

	public override void init ()
	{
		base.init ();
		MenuManager.Instance.addMenu (this);
		setCheck (PlayerUpdate.Instance.CheckPoint.getID ());
		setWorld (InterfaceManager.Instance.nowWorld);

		backCnt = (int)BackGroundManager.Instance.nowBack;
		backText.text = ((BackGroundManager.TYPE)backCnt).ToString ();
	}

	/// <summary>
	/// Only the check point, world, background and clear rows react to LEFT and RIGHT; the other
	/// rows do nothing here.
	/// </summary>
	public override void up ()
	{
		base.up ();
		if (getNowIndex () == (int)Menus.TO_CHECK_POINT) {
			if (setsuna.getKey (InputSetsuna.Direction.RIGHT)) {
				checkID++;
				// The check point is clamped to 0..30 and does not wrap. At 30, RIGHT gives 31,
				// which is pulled back to 30 and shown again.
				if (checkID >= 30) {
					checkID = 30;
				}
				setCheck (checkID);
			}

			if (setsuna.getKey (InputSetsuna.Direction.LEFT)) {
				checkID--;
				if (checkID < 0) {
					checkID = 0;
				}
				setCheck (checkID);
			}
		} else if (getNowIndex () == (int)Menus.TO_OTHER_WORLD) {
			
			if (setsuna.getKey (InputSetsuna.Direction.RIGHT)) {
				worldCnt++;
				// This clamps to the last World value by counting enum names, so it assumes the
				// World values run 0, 1, 2 and so on without gaps.
				if (worldCnt >= System.Enum.GetNames (typeof(WorldObject.World)).Length) {
					worldCnt = System.Enum.GetNames (typeof(WorldObject.World)).Length - 1;
				}
				setWorld ((WorldObject.World)worldCnt);
			}
			
			if (setsuna.getKey (InputSetsuna.Direction.LEFT)) {
				worldCnt--;
				if (worldCnt < 0) {
					worldCnt = 0;
				}
				setWorld ((WorldObject.World)worldCnt);
			}
		} else if (getNowIndex () == (int)Menus.TO_BACKGROUND) {
			if (setsuna.getKey (InputSetsuna.Direction.RIGHT)) {
				backCnt++;
				if (backCnt >= System.Enum.GetNames (typeof(BackGroundManager.TYPE)).Length) {
					backCnt = System.Enum.GetNames (typeof(BackGroundManager.TYPE)).Length - 1;
				}
				backText.text = ((BackGroundManager.TYPE)backCnt).ToString ();
				// The background is changed as soon as the value moves, with no confirm step.
				BackGroundManager.Instance.changeBack ((BackGroundManager.TYPE)backCnt);
			}
			
			if (setsuna.getKey (InputSetsuna.Direction.LEFT)) {
				backCnt--;
				if (backCnt < 0) {
					backCnt = 0;
				}
				backText.text = ((BackGroundManager.TYPE)backCnt).ToString ();
				BackGroundManager.Instance.changeBack ((BackGroundManager.TYPE)backCnt);
			}
		} else if (getNowIndex () == (int)Menus.TO_CLEAR) {

			if (setsuna.getKey (InputSetsuna.Direction.RIGHT)) {
				clearCnt++;
				if (clearCnt >= System.Enum.GetNames (typeof(WorldObject.World)).Length) {
					clearCnt = System.Enum.GetNames (typeof(WorldObject.World)).Length - 1;
				}
				clearText.text = ((WorldObject.World)clearCnt).ToString ();
				// Yellow marks a world whose saved data is already cleared, and white one that is
				// not.
				clearText.color = SaveDataManager.Instance.getWorld ((WorldObject.World)clearCnt).worldCleared ? Color.yellow : Color.white;
			}
			
			if (setsuna.getKey (InputSetsuna.Direction.LEFT)) {
				clearCnt--;
				if (clearCnt < 0) {
					clearCnt = 0;
				}
				clearText.text = ((WorldObject.World)clearCnt).ToString ();
				clearText.color = SaveDataManager.Instance.getWorld ((WorldObject.World)clearCnt).worldCleared ? Color.yellow : Color.white;
				
			}
		}
	}

	/// <summary>
	/// Both travel rows fade to black first and change world only in the fade callback, then close
	/// the menu.
	/// </summary>
	public override void choosed (int no)
	{
		base.choosed (no);
		switch ((Menus)no) {
		case Menus.TO_CHECK_POINT:
		case Menus.TO_OTHER_WORLD : 
			ScreenFadeManager.Instance.startFade (Color.black, 0.5f, () => {
				// Both rows use the selected world, but only the check point row passes checkID.
				// The world row always starts at check point 0.
				MainScStart.Instance.changeWorld ((WorldObject.World)worldCnt,(Menus)no == Menus.TO_CHECK_POINT ? checkID : 0,null);
				cansel ();
			});
			break;
		case Menus.TO_CLEAR:
			// The flag is flipped and saved at once. The colour follows the new value, so a world
			// that was cleared turns white.
			bool c=SaveDataManager.Instance.getWorld((WorldObject.World)clearCnt).worldCleared;
			SaveDataManager.Instance.getWorld((WorldObject.World)clearCnt).worldCleared=!c;
			SaveDataManager.Instance.save();
			clearText.color = c? Color.white : Color.yellow;
			break;
		case Menus.TO_SOUNDTEST:
			MenuManager.Instance.addMenu(sound_menu);
			break;
			case Menus.TO_DEBUG_ROOM:
			ScreenFadeManager.Instance.startFade (Color.black, 0.5f, () => {
				// Unlike the other travel rows, this one ends the fade itself once the world
				// change completes.
				MainScStart.Instance.changeWorld (WorldObject.World.DebugArea,0,()=>{
					ScreenFadeManager.Instance.endFade(0.5f,null);
				});
				cansel ();
			});
			break;
		}
	}

	void setWorld (WorldObject.World w)
	{
		worldCnt = (int)w;
		worldText.text = w.ToString ();
	}

	void setCheck (int i)
	{
		checkID = i;
		checkText.text = checkID.ToString ();
	}

	/// <summary>
	/// Closing also closes the pause menu and unloads "DebugScene", so this menu does not outlive
	/// that scene.
	/// </summary>
	public override void cansel ()
	{
		base.cansel ();
		PauseMenuManagerPC.Instance.cansel ();
		SceneManager.UnloadScene ("DebugScene");
	}



}
