/*
 * Runs a sequence loaded from the JSON resource "hexa" once the player rides the base table,
 * handling one step every 120/speed updates. Plain and checkpoint steps reuse child tables in
 * rotation: each starts at radius 3000 and shrinks by speed*5 per update until it is hidden at
 * 500. Spin and speed steps change the shared GameState. Reaching a white checkpoint table commits
 * the state recorded when it was spawned. On player death every table is hidden, and the run
 * resumes from that checkpoint once the player is NORMAL again. After the last step the "after"
 * object is shown and the BGM changes.
 */
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;


public class GimicHexagon : MonoBehaviour
{
	/// <summary>
	/// This is a value type, so assigning between nowState and the checkpoint fields stores
	/// independent snapshots.
	/// </summary>
	struct GameState
	{
		public float speed;
		public float spinSpeed;
		/// <summary>
		/// toSpin is the rotation still to apply in degrees, and spinSpeed is the most applied per
		/// update.
		/// </summary>
		public float toSpin;
		public Vector3 nowRect;

		public void ini() {
			speed = 1;
			spinSpeed = 0;
			toSpin = 0;
		}

	}

	enum State
	{
		WAITING,
		RUNNING,
		DEATH,
		EXIT
	}

	[JsonProperty("save_data")]
	GimicHexagonData[] hexData = null;

	[SerializeField] PolygonTable baseTable = null;
	[SerializeField] Text remainText = null;
	[SerializeField] GameObject before = null;
	[SerializeField] GameObject after = null;
	PolygonTable[] bufTable = null;
	EnemyBase[] enemyBase = null;

	State state = State.WAITING;

	int spownCnt = 0;

	/// <summary>
	/// Index of the next child table to reuse; it starts at 1 and wraps to 0.
	/// </summary>
	int noCnt = 1;

	int stepNo = 0;

	GameState nowState = new GameState();
	GameState bufState = new GameState();
	GameState bufState_b = new GameState();

	/// <summary>
	/// nowCheckPoint is the step to resume from after death. resCheckPoint holds the step of a
	/// checkpoint that has been spawned but not yet reached, and bufState_b holds its state.
	/// </summary>
	int nowCheckPoint = 0;
	int resCheckPoint = 0;

	void Start()
	{
		after.SetActive(false);
		loadData();

		bufTable = transform.GetComponentsInChildren<PolygonTable>();
		enemyBase = new EnemyBase[bufTable.Length];
		for (int i = 0; i < bufTable.Length; i++) {
			enemyBase[i] = bufTable[i].transform.GetComponent<EnemyBase>();
		}

		PauseManager.Instance.add(delegate (bool inPause) {
			enabled = !inPause;
		});

		nowState.ini();
		bufState.ini();
	}

	void Update()
	{
		switch (state)
		{
			case State.WAITING:
				if (baseTable.RideOn) {
					state = State.RUNNING;
					// Shows the number of steps remaining.
					remainText.text = (hexData.Length - 1).ToString();
					before.gameObject.SetActive(false);
					after.gameObject.SetActive(false);
                    SoundManager.Instance.play(SoundLibrary.BGM.electronic_sky);
                }
				break;

			case State.RUNNING:
				runUpdate();
				break;

			case State.DEATH:
				if (PlayerUpdate.Instance.State == PlayerUpdate.STATE.NORMAL) {
					state = State.RUNNING;
				}
				break;
		}
	}

	void runUpdate() {
		if (PlayerUpdate.Instance.State == PlayerUpdate.STATE.DEATH) {
			foreach (PolygonTable t in bufTable) {
				t.gameObject.SetActive(false);
			}

			transform.localEulerAngles = Vector3.zero;
			baseTable.transform.localEulerAngles = Vector3.zero;

			spownCnt = 0;
			stepNo = nowCheckPoint;
			// Restores the state copied when the last checkpoint was reached, such as its speed.
			nowState = bufState;

			state = State.DEATH;
			return;
		}

		if (Mathf.Abs(nowState.toSpin) > 0) {
			// Takes whichever of the remaining spin and the per-update speed is smaller in
			// magnitude; e.g. toSpin 50 with spinSpeed 20 turns 20, 20, then 10.
			float spin = Mathf.Abs(nowState.toSpin) < Mathf.Abs(nowState.spinSpeed) ? nowState.toSpin : nowState.spinSpeed;
			nowState.toSpin -= spin;
			nowState.nowRect.z -= spin;
			transform.localEulerAngles = nowState.nowRect;
			baseTable.transform.localEulerAngles = nowState.nowRect;
		}

		foreach (PolygonTable t in bufTable) {
			// Only tables still above 500 move; at speed 1 a table spawned at 3000 takes 500
			// updates to reach 500.
			if (t.BaseR > 500) {
				t.BaseR -= nowState.speed * 5;
				t.vectorLine.textureOffset = t.BaseR / 16;

				if (t.BaseR <= 500) {
					// input leaves WHITE for checkpoint steps and for color IDs outside 0 to 2,
					// and reaching such a table makes the pending checkpoint current.
					if (t.unitColor == PlayerUpdate.UNIT_COLOR.WHITE) {
						nowCheckPoint = resCheckPoint;
						bufState = bufState_b;
                        ParticleManager.Instance.play(ParticleManager.ParticleType.Check_Hit, transform.position);
					}
					t.gameObject.SetActive(false);
				}
			}
		}
		

		spownCnt++;

		// Example: speed 1 gives 120 updates per step and speed 2 gives 60; the cast truncates, so
		// speed 0.7 gives 171.
		int s = (int)(120 / nowState.speed);

		if (spownCnt >= s) {
			if (stepNo < hexData.Length) {
				remainText.text = (hexData.Length - stepNo - 1).ToString();
				// Spin and speed steps also take one interval, although they spawn no table.
				loadhexData(hexData[stepNo], bufTable[noCnt], enemyBase[noCnt]);
				stepNo++;
			}

			// Once the last step is loaded, the state becomes EXIT, which has no case in Update,
			// so runUpdate stops.
			if (stepNo >= hexData.Length) {
				state = State.EXIT;
				after.gameObject.SetActive(true);
                SoundManager.Instance.play(SoundLibrary.BGM.ocean, 2);
			}


			spownCnt = 0;
		}
	}

	/// <summary>
	/// Applies one step. Table steps take the next slot, configure it through input and restart it
	/// at radius 3000; spin and speed steps only change nowState.
	/// </summary>
	void loadhexData(GimicHexagonData node, PolygonTable p, EnemyBase e) {
        // ===============
        // 初期化
        // ===============
        e.transform.localScale = Vector3.one;
        // ===============
        // スイッチ反映
        // ===============
        switch (node.switchNo) {
			case GimicHexagonData.Switches.Non:
				p.gameObject.SetActive(true);
				node.input(p);
				// The enemy takes the table's color, which input has just set.
				e.setUnitColor(bufTable[noCnt].unitColor);
				p.BaseR = 3000;
				noCnt++;
				if (noCnt >= bufTable.Length) {
					noCnt = 0;
				}
				
				break;
			case GimicHexagonData.Switches.Spin:
				nowState.spinSpeed = node.switchValue[0];
				nowState.toSpin = node.switchValue[1];
                break;

			case GimicHexagonData.Switches.Speed:
				nowState.speed = node.switchValue[0];
				break;

			case GimicHexagonData.Switches.CheckPoint:
				p.gameObject.SetActive(true);
				node.input(p);
				e.setUnitColor(bufTable[noCnt].unitColor);
				p.BaseR = 3000;

                // The resume point is the step after this checkpoint, because stepNo is
                // incremented only after this call returns.
                resCheckPoint = stepNo + 1;
				// Snapshot of the state at spawn time, committed only when the table reaches
				// radius 500.
				bufState_b = nowState;
				noCnt++;
				if (noCnt >= bufTable.Length) {
					noCnt = 0;
				}
				break;
		}

		
	}

	/// <summary>
	/// If the resource is missing or cannot be read, hexData keeps its previous value.
	/// </summary>
	public void loadData() {
		string buf = string.Empty;

		try {
			TextAsset textAsset = (TextAsset)Resources.Load("hexa");
			buf = textAsset.text;
		} catch (System.Exception) {
			return;
		}

		hexData = JsonConvert.DeserializeObject<GimicHexagonData[]>(buf);
	}
}

/// <summary>
/// One step of the sequence as read from JSON, with each property mapped to the capitalized key
/// above it.
/// </summary>
public class GimicHexagonData
{
	public enum Switches
	{
		Non,
		Spin,
		CheckPoint,
		Speed
	}

	public GimicHexagonData()
	{
		ini();
	}

	[JsonProperty("StepNo")]
	public int stepNo { get; set; }

	[JsonProperty("Color")]
	public int colorID { get; set; }

	[JsonProperty("Rect")]
	public int rect { get; set; }

	[JsonProperty("SwitchID")]
	public Switches switchNo { get; set; }

	[JsonProperty("SwitchValue")]
	public float[] switchValue { get; set; }

	[JsonProperty("Interval")]
	public int interval { get; set; }

	public void ini() {
		stepNo = 0;
		colorID = 0;
		rect = 0;
		switchNo = Switches.Non;
		// Defaults for keys missing from the JSON, since the constructor runs before
		// deserialization fills the properties.
		interval = 6;
	}

	public void input(PolygonTable p) {
		PlayerUpdate.UNIT_COLOR c = PlayerUpdate.UNIT_COLOR.WHITE;
		if (switchNo == Switches.CheckPoint) {
			
		}
		else if (colorID == 0) {
			c = PlayerUpdate.UNIT_COLOR.BLACK;
		}
		else if (colorID == 1) {
			c = PlayerUpdate.UNIT_COLOR.COLOR_A;
		}
		else if (colorID == 2) {
			c = PlayerUpdate.UNIT_COLOR.COLOR_B;
		}

		p.unitColor = c;
		p.vectorLine.SetColor(PlayerBody.getUnitColor(c));
		// rect counts sixths of a turn; e.g. 2 rotates the table 120 degrees.
		p.transform.localEulerAngles = new Vector3(0, 0, 60 * rect);
		p.IntervalMax = interval;
		// This runs after loadhexData has activated the table, so an interval of 0 leaves the
		// table hidden.
		if (interval == 0) {
			p.gameObject.SetActive(false);
		}
	}
}
