using UnityEngine;
using System.Collections;

/// <summary>
/// Serves as the base for keyboard and pad menus. Awake adds a cursor from a prefab loaded once and
/// shared, then calls init. OnEnable selects the first active node, and Update calls up every frame
/// and cancels on B or START. up steps the selection along the axis named by menuDirection. On A it
/// blocks input, plays the cursor's decide or deadEnd effect, then restores input and calls
/// choosed. Subclasses override init, up, choosed and cansel.
/// </summary>
public class MenuManagerBase : MonoBehaviour
{
	[SerializeField] private MenuDirection menuDirection;
	public enum MenuDirection {
		Vertical,
		Horizontal
	}
	[SerializeField] protected MenuManagerNode[] menus;
	/// <summary>
	/// deadEnd is indexed like menus; entries marked DEAD_END play the cursor's deadEnd effect
	/// instead of decide.
	/// </summary>
	[SerializeField] protected MenuAttribute[] deadEnd;
	public enum MenuAttribute {
		NORMAL = 0,
		DEAD_END,
		BACK,
	}
	private int nowIndex;
	public bool running;

	protected BoxCursor cursorObj;

	private float horidDirection = 1;

	/// <summary>
	/// moved blocks cursor steps until the axis is released, so one tilt moves one step; OnEnable
	/// sets it so a held input does not move on entry.
	/// </summary>
	protected bool moved = true;
	static GameObject baseCursor = null;

	void Awake ()
	{
		if (getBaseCursor () != null) {
			cursorObj = Instantiate (getBaseCursor ()).GetComponent<BoxCursor> ();
			cursorObj.transform.SetParent (transform, false);
		}
		init ();
	}

	public static void gameInit ()
	{
		if (baseCursor == null) {
			baseCursor = Resources.Load ("prefabs/UI/BoxCursor") as GameObject;
		}
	}

	public static GameObject getBaseCursor ()
	{
		if (baseCursor == null) {
			gameInit ();
		}
		return baseCursor;
	}

	void OnEnable ()
	{
		moved = true;
		nowDraw ();
	}

	public virtual void init ()
	{
	}

	public virtual void nowDraw ()
	{
		running = true;
		firstSetPage (nowIndex);
	}

	public void firstSetPage (int i)
	{
		StartCoroutine (awakeCall (i));
	}

	/// <summary>
	/// One frame later, scans forward from fr with no wrap for the first non-null node active in
	/// the hierarchy; if none is found, nowIndex is left as is.
	/// </summary>
	IEnumerator awakeCall (int fr)
	{
		yield return null;
		if (menus.Length >= 1) {
			for (int i = fr; i < menus.Length; i++) {
				if (menus [i] != null && menus [i].gameObject.activeInHierarchy) {
					menus [i].setChoose (true);
					if (cursorObj != null) {
						cursorObj.setForcus (menus [i].GetComponent<RectTransform> (), false);
					}
					nowIndex = i;
					break;
				}
			}
		}
	}

	private void Update ()
	{
		up ();
		if (running) {
			if (KeyConfig.GetButtonDown ("B") || KeyConfig.GetButtonDown("START")) {
				cansel ();
			}
		}
	}

	public virtual void cansel ()
	{
		moved = false;
		// moved is cleared first so this silent, unanimated jump to entry 0 is not blocked.
		cursor (0, false, false);
		MenuManager.Instance.backMenu ();
	}

	public virtual void up ()
	{
		if (!running) {
			return;
		}

		// With the Vertical axis, pressing down (-1) goes to the next index and up to the previous
		// one. Both directions wrap and skip inactive nodes.
		if (KeyConfig.GetAxisRaw (menuDirection.ToString()) * horidDirection <= -0.5f) {
			int c = nowIndex;
			while (true) {
				c = c + 1;
				if (c >= menus.Length) {
					c = 0;
				}
				if (menus [c].gameObject.activeSelf) {
					break;
				}
			}
			cursor (c);
		} else if (KeyConfig.GetAxisRaw (menuDirection.ToString()) * horidDirection >= 0.5f) {
			int c = nowIndex;
			while (true) {
				c = c - 1;
				if (c < 0) {
					c = menus.Length - 1;
				}
				if (menus [c].gameObject.activeSelf) {
					break;
				}
			}
			cursor (c);
		} else {
			moved = false;
		}

		if (cursorObj != null && KeyConfig.GetButtonDown ("A")) {
			running = false;
			if (deadEnd != null && nowIndex < deadEnd.Length && deadEnd [nowIndex] == MenuAttribute.DEAD_END) {
				cursorObj.deadEnd (()=> {
					running = true;
					choosed (nowIndex);
				});
			} else {
				cursorObj.decide (()=> {
					running = true;
					choosed (nowIndex);
				});
			}
		}
	}

	public virtual void choosed (int no)
	{
		if (deadEnd != null && nowIndex < deadEnd.Length && deadEnd [nowIndex] == MenuAttribute.NORMAL ) {
		}
	}

	public void cursor (int o)
	{
		cursor (o, true);
	}

	public void cursor (int o, bool anime)
	{
		cursor (o, anime, true);
	}

	public void cursor (int o, bool anime, bool sound)
	{
		// Steps are refused while moved is set or when o is outside menus.
		if (moved || o < 0 || o >= menus.Length) {
			return;
		}
		moved = true;
		if (nowIndex < menus.Length && menus [nowIndex] != null) {
			menus [nowIndex].setChoose (false);
		}
		nowIndex = o;
		menus [o].setChoose (true);
		if (cursorObj != null) {
			cursorObj.setForcus (menus [o].GetComponent<RectTransform> (), anime);
		}
		if (sound) {
			SoundManager.Instance.play (SoundLibrary.SE.cursor);
		}
	}

	public void setNowIndex (int n)
	{
		nowIndex = n;
	}

	public int getNowIndex ()
	{
		return nowIndex;
	}
}
