/*
 * Holds the save state as a tree of JSON classes, with SaveData containing base, game, record and
 * trophy sections, and stores it as one encrypted string under the PlayerPrefs key "SAVE".
 * Instance picks between two separate managers by InterfaceManager's game mode: in NORMAL mode it
 * loads from PlayerPrefs on first access, while other modes get a fresh in-memory copy. save
 * writes only while the mode is NORMAL. Callers fetch a section through the get methods, change it
 * in place, then call save.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Newtonsoft.Json;
using GameMode = InterfaceManager.GameMode;

/// <summary>
/// セーブデータ関係。書き置き、書き込み色々。シングルトン
/// </summary>
public class SaveDataManager {
	/// <summary>
	/// updateVersion runs one migration step for each version from the stored saveVersion up to
	/// this value.
	/// </summary>
	public const int SAVE_VERSION = 2;	//アップデートでセーブデータにパッチ当てるときに使う
	//----
	static SaveDataManager singleTon = null;
	/// <summary>
	/// Returned by Instance whenever the game mode is not NORMAL; resetTime reinitialises it.
	/// </summary>
	static SaveDataManager speedRunSingleTon;	//スピードランで使うセーブデータはこっちを使うで! 定期的に初期化されます!
	SaveDataManager.SaveData saveData { get; set; }

	Enc encer = new Enc();

	//プレイヤー識別番号。どのPlayerPrefsを開くか
	int nowPlayerID = -1;

	/// <summary>
	/// Starts from defaults, so a save made before any load writes a complete tree.
	/// </summary>
	public SaveDataManager() {
		this.saveData = new SaveData();
	}

	//Jsonでセーブなのだ。
	//jsonデータをぶち込んであるだけなのだ
	/// <summary>
	/// セーブデータのロード
	/// </summary>
	/// <param name="fileID">ファイルID</param>
	public void loadData(int fileID) {
		nowPlayerID = fileID;
		string read_data = null;
		try {
			// Decrypt throws on bad Base64 or a wrong key or padding; that is caught and treated
			// like no data.
			read_data = EncryptSave.Decrypt(PlayerPrefs.GetString("SAVE", null));
		} catch {
			Debug.Log("セーブデータがぶっ壊れてたので削除します");
			read_data = null;
		}

		// With no usable data it saves the current defaults and loads again. This ends only
		// because save really writes, which needs NORMAL mode; Instance calls loadData only from
		// that branch.
		if(string.IsNullOrEmpty(read_data)) {
			save();
			loadData(fileID);
			return;
		}

		try {
			// Newtonsoft runs the parameterless constructors, so keys missing from older JSON keep
			// their ini defaults.
			this.saveData = JsonConvert.DeserializeObject<SaveDataManager.SaveData>(read_data);
		} catch {
			Debug.Log("セーブデータがぶっ壊れてたので削除します");
			// saveData was not replaced by the failed deserialise, so this overwrites the stored
			// string with the defaults before reloading.
			save();
			loadData(fileID);
			return;
		}
	}

	/// <summary>
	/// The order is JSON, then encrypt, then Base64 in PlayerPrefs; loadData reverses it.
	/// </summary>
	public void save() {
		//スピードランならセーブを無効化するのだ
		if(InterfaceManager.Instance.gameMode == GameMode.NORMAL) PlayerPrefs.SetString("SAVE", EncryptSave.Encrypt(JsonConvert.SerializeObject(saveData)));
	}

	//カテゴリ別に切り分けてセーブデータを取得しよ
	public class BaseData {
		/// <summary>
		/// These names are the stored keys; renaming one makes existing saves lose that value.
		/// </summary>
		[JsonProperty("save_version")]
		public int saveVersion { get; set; } 							//セーブデータのバージョンを格納する変数。 初期化で常に更新される

		[JsonProperty("language_type")]
		public string languageType { get; set; }						//言語

		[JsonProperty("op_bgm_volume")]
		public float opBgmVolume { get; set; }							//BGMボリュームの大きさを入れる

		[JsonProperty("op_se_volume")]
		public float opSEVolume { get; set; }							//SEボリューム

		[JsonProperty("op_full_screen")]
		public bool fullScreen { get; set; }                           //スクリーンフルかどうか

		[JsonProperty("op_resolution")]
		public MenuGraphic.ScreenResolution opResolution { get; set; } //解像度

		[JsonProperty("player_name")]
		public string playerName { get; set; }                         //プレイヤーの名前。使わないかも

		/// <summary>
		/// Private, but still written to JSON because of JsonProperty.
		/// </summary>
		[JsonProperty("object_id")]
		Dictionary<WorldObject.World, string> objectID;                         //オブジェクトの対話時に読み込む名前を登録しとくやつ

		[JsonProperty("review_flag")]
		public bool isReview { get; set; }                         //レビュー誘導済みかどうか

		public BaseData() {
			ini();
		}


		//初期化
		public void ini() {
			// New data starts at the current version, so updateVersion has nothing to migrate for
			// it.
			saveVersion = SAVE_VERSION;
			languageType = string.Empty;
			opBgmVolume = 0.7f;
			opSEVolume = 1f;
			fullScreen = true;
			opResolution = MenuGraphic.ScreenResolution.FULL_SCREEN;
			playerName = "No Name";
			objectID = new Dictionary<WorldObject.World, string>();
			isReview = false;
		}

		/// <summary>
		/// An unknown world is added with null, so the first call returns null and leaves an entry
		/// that gets saved.
		/// </summary>
		public string getObjectID(WorldObject.World w) {
			if (!objectID.ContainsKey(w)) {
				objectID.Add(w, null);
			}
			return objectID[w];
		}

		public void setObjectID(WorldObject.World w, string s) {
			if (!objectID.ContainsKey(w)) {
				objectID.Add(w, null);
			}
			objectID[w] = s;
		}

		//セーブのバージョンが異なっていた場合の操作
		public void updateVersion() {
			// Example: a stored version of 1 runs case 1 once and clears the language; a stored
			// version of 2 runs no step. Either way the current version is stamped and saved.
			for(int i = saveVersion;i < SAVE_VERSION;i++) {
				switch (i) {
					case 1:
						this.languageType = string.Empty;
						break;
				}
			}
			saveVersion = SAVE_VERSION;
			// Goes through Instance, which saves the manager for the current game mode, not
			// necessarily the one holding this object.
			SaveDataManager.Instance.save();
		}
	}

	//暗号化クラス
	private class Enc {
		// パスワード
		private const string PASS = "PASSWORD_PLACEHOLDER";
		// ソルト
		private const string SALT = "SALT_PLACEHOLDER____";
		RijndaelManaged rijndael;

		public Enc() {
			init();
		}

		//設定
		private void init() {
			this.rijndael = new RijndaelManaged();

			// キーとIVを指定パスから作成する
			byte[] key, iv;
			// The default RijndaelManaged sizes, KeySize 256 and BlockSize 128, ask for a 32-byte
			// key and a 16-byte IV.
			this.GenerateKeyFromPassword(this.rijndael.KeySize, out key, this.rijndael.BlockSize, out iv);
			this.rijndael.Key = key;
			this.rijndael.IV = iv;
		}

		// 暗号化
		public string EncryptString(string sourceString) {
			// 文字列をバイト型配列に変換する
			byte[] source = System.Text.Encoding.UTF8.GetBytes(sourceString);

			// 暗号化オブジェクトを作成する
			ICryptoTransform encrypt = this.rijndael.CreateEncryptor();

			// 暗号化する
			byte[] encrypted = encrypt.TransformFinalBlock(source, 0, source.Length);

			// 後始末
			encrypt.Dispose();

			// バイト型配列を文字列に変換して結果を返す
			return System.Convert.ToBase64String(encrypted);
		}

		// 複合化
		public string DecryptString(string sourceString) {
			// 文字列をバイト型配列に戻す
			byte[] source = System.Convert.FromBase64String(sourceString);

			// 複合オブジェクトを作成する
			ICryptoTransform decrypt = this.rijndael.CreateDecryptor();

			// 複合する
			byte[] decrypted = decrypt.TransformFinalBlock(source, 0, source.Length);

			// 後始末
			decrypt.Dispose();

			// バイト型配列を文字列に戻して返す
			return System.Text.Encoding.UTF8.GetString(decrypted);
		}

		// パスワードから共有キーと初期化ベクターを生成する
		private void GenerateKeyFromPassword(int keySize, out byte[] key, int blockSize, out byte[] iv) {
			byte[] salt = System.Text.Encoding.UTF8.GetBytes(SALT);
			// Derives bytes from PASS and SALT with PBKDF2; the salt must be at least 8 bytes or
			// the constructor throws.
			System.Security.Cryptography.Rfc2898DeriveBytes deriveBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(PASS, salt);
			deriveBytes.IterationCount = 1000;

			// Successive GetBytes calls continue one output stream, so the key and IV differ, and
			// swapping these two calls would change both.
			key = deriveBytes.GetBytes(keySize / 8);
			iv = deriveBytes.GetBytes(blockSize / 8);
		}
	}

	//全ワールドのセーブ
	public class GameData {
		[JsonProperty("last_world")]
		public string lastWorld { get; set; } //最後にいたワールド

		[JsonProperty("c_point_id")]
		public int checkPointID { get; set; } //プレイヤーがいるチェックポイントID。ゲームオーバー時に使う

		/// <summary>
		/// Stored as enum names; getUnitColor parses them back.
		/// </summary>
		[JsonProperty("equ_color1")]
		string equColor1 { get; set; } //操作A  装備している色

		[JsonProperty("equ_color2")]
		string equColor2 { get; set; } //操作B  装備している色

		[JsonProperty("play_time")]
		public int playTime { get; set; } // プレイタイム

		[JsonProperty("death_count")]
		public int deathCount { get; set; } //死んだ回数  

		[JsonProperty("black_portal")]
		public bool blackPortalOpened { get; set; } //黒ポータルを開いたかどうか  

		[JsonProperty("worlds")]
		Dictionary<WorldObject.World, SaveDataManager.WorldData> worldData; //各クラスのワールドデータ
		
		[JsonProperty("tuto_level")]
		public SaveDataManager.GameProgress gameProgress { get; set; } //ゲームがどこまで進んだか


		/// <summary>
		/// The dictionary must exist before ini, because ini clears it and re-adds Center.
		/// </summary>
		public GameData() {
			worldData = new Dictionary<WorldObject.World, WorldData>();
			worldData.Add(WorldObject.World.Center, new SaveDataManager.WorldData());
			ini();
		}

		public void ini() {
			equColor1 = PlayerUpdate.UNIT_COLOR.BLUE.ToString();
			equColor2 = PlayerUpdate.UNIT_COLOR.RED.ToString();
			lastWorld = null;
			deathCount = 0;
			playTime = 0;
			blackPortalOpened = false;
			gameProgress = SaveDataManager.GameProgress.EDEN;

			//はじめに処理するというか
			worldData.Clear();
			worldData.Add(WorldObject.World.Center, new SaveDataManager.WorldData());
		}

		/// <summary>
		/// A missing world gets a new entry that is stored, so callers can change the returned
		/// object and then save.
		/// </summary>
		public SaveDataManager.WorldData getWorldData(WorldObject.World w) {
			if (!worldData.ContainsKey(w)) {
				SaveDataManager.WorldData d = new SaveDataManager.WorldData();
				worldData.Add(w, d);
				return d;
			}
			return worldData[w];
		}

		/// <summary>
		/// COLOR_A and COLOR_B pick a slot; any other value returns WHITE. Enum.Parse throws if the
		/// stored string is not a UNIT_COLOR name.
		/// </summary>
		public PlayerUpdate.UNIT_COLOR getUnitColor(PlayerUpdate.UNIT_COLOR c) {
			string bufEquColor = string.Empty;
			switch (c) {
				case PlayerUpdate.UNIT_COLOR.COLOR_A:
					bufEquColor = equColor1;
					break;
				case PlayerUpdate.UNIT_COLOR.COLOR_B:
					bufEquColor = equColor2;
					break;
				default:
					bufEquColor = PlayerUpdate.UNIT_COLOR.WHITE.ToString();
					break;
			}

			return (PlayerUpdate.UNIT_COLOR)System.Enum.Parse(typeof(PlayerUpdate.UNIT_COLOR), bufEquColor);
		}

		//色をセットする
		public void setUnitColor(PlayerUpdate.UNIT_COLOR equColor, PlayerUpdate.UNIT_COLOR AorB) {
			// Any value other than COLOR_A or COLOR_B is ignored.
			switch (AorB) {
				case PlayerUpdate.UNIT_COLOR.COLOR_A:
					equColor1 = equColor.ToString();
					break;
				case PlayerUpdate.UNIT_COLOR.COLOR_B:
					equColor2 = equColor.ToString();
					break;
			}
		}
	}

	[JsonObject("save_data")]
	public class SaveData {

		[JsonProperty("base_data")]
		public SaveDataManager.BaseData baseData { get; set; }

		[JsonProperty("game_data")]
		public SaveDataManager.GameData gameData { get; set; }

		[JsonProperty("record_data")]
		public SaveDataManager.RecordData recordData { get; set; }

		[JsonProperty("trophy")]
		public SaveDataManager.TrophyData trophyData { get; set; }


		public SaveData() {
			baseData = new BaseData();
			gameData = new GameData();
			recordData = new RecordData();
			trophyData = new TrophyData();
		}

		/// <summary>
		/// Resets all four sections, settings included, unlike saveDataHardClear, which keeps
		/// baseData.
		/// </summary>
		public void ini() {
			baseData.ini();
			gameData.ini();
			recordData.ini();
			trophyData.ini();
		}
	}

	//ワールド別
	public class WorldData {
		/// <summary>
		/// Only the keys matter: pieceTakenCheck tests presence, and getPiece always stores true.
		/// </summary>
		[JsonProperty("piece_taken")]
		public Dictionary<int, bool> pieceTaken; //取ったピースとその認識番号。

		[JsonProperty("world_cleared")]
		public bool worldCleared { get; set; } //ワールドクリアをしているかどうかを表す値

		public WorldData() {
			worldCleared = false;
			pieceTaken = new Dictionary<int, bool>();
		}

		//IDがある時はreturn true;
		public bool pieceTakenCheck(int ID) {
			return pieceTaken.ContainsKey(ID);
		}

		//ピースとって記録するよ
		public void getPiece(int ID) {
			// Taking the same piece twice has no effect.
			if (!pieceTaken.ContainsKey(ID)) pieceTaken.Add(ID, true);
		}
	}

	public class RecordData {
		public RecordData() {
			// Created before ini because ini calls Clear on it.
			speedrunRecord = new Dictionary<WorldObject.World, SpeedRunData>();
			ini();
		}
		
		[JsonProperty("ul_archive")]
		public bool unlockedArchive { get; set; }

		[JsonProperty("ul_time_attack_mode")]
		public bool unlockedTimeAttack { get; set; }


		[JsonProperty("time_attack_record")]
		Dictionary<WorldObject.World, SpeedRunData> speedrunRecord;

		//タイトルにコインランを表示するか?
		[JsonProperty("ul_time_coinrun")]
		public bool unlockedCoinRun { get; set; }

		//フルランを表示するかかどうか
		[JsonProperty("ul_time_fullrun")]
		public bool unlockedFullRun { get; set; }

		[JsonProperty("full_run_record")]
		public int fullRunRecord { get; set; }


		[JsonProperty("ul_archive_a")]
		public bool unlockedArchive_A { get; set; }

		[JsonProperty("ul_time_attack_mode_a")]
		public bool unlockedTimeAttack_A { get; set; }

		[JsonProperty("ul_time_coinrun_a")]
		public bool unlockedCoinRun_A { get; set; }

		[JsonProperty("ul_time_fullrun_a")]
		public bool unlockedFullRun_A { get; set; }

		public void ini() {
			unlockedArchive = false;
			unlockedTimeAttack = false;
			unlockedCoinRun = false;
			unlockedFullRun = false;
			// The same value getSpeedRun gives a world that has no record yet.
			fullRunRecord = 50000000;
			unlockedArchive_A = false;
			unlockedTimeAttack_A = false;
			unlockedCoinRun_A = false;
			unlockedFullRun_A = false;

			speedrunRecord.Clear();
		}

		/// <summary>
		/// A world without a record gets one with time 50000000 and the init values for the rest,
		/// and it is stored.
		/// </summary>
		public SpeedRunData getSpeedRun(WorldObject.World w) {
			if (!speedrunRecord.ContainsKey(w)) {
				SpeedRunData r = new SpeedRunData();

				//プレイタイムが何千年なら一応ステータス記録なしで
				r.time = 50000000;
				speedrunRecord.Add(w, r);
			}
			return speedrunRecord[w];
		}

		public class SpeedRunData {
			public SpeedRunData() {
				init();
			}

			[JsonProperty("time")]
			public int time { get; set; } //タイム

			[JsonProperty("death_count")]
			public int deathCount { get; set; } //死亡回数

			[JsonProperty("piece_memory")]
			public int pieceMemory { get; set; } //ピースのことを覚えている数

			[JsonProperty("rank")]
			public int ranks { get; set; } //ランク

			public void init() {
				// getSpeedRun overrides time after this runs.
				time = -1;
				deathCount = -1;
				pieceMemory = -1;
				ranks = 999;
			}
		}
	}

	//トロフィーデータのセーブ
	public class TrophyData {
		/// <summary>
		/// Private but serialised; only whether a trophy's key exists matters.
		/// </summary>
		[JsonProperty("trophy_unlock")]
		Dictionary<Trophy, bool> trophyUnlock;
		public enum Trophy {
			//ノーマルエンドを表すトロフィー
			CLEAR_NORMAL,

			//操作A エンドを見た
			CLEAR_100,

			//操作 A ミスエンドを見た(100メートルミス)
			CLEAR_MISS_100,
			//操作 A ミスエンドを見た(50メートルミス)
			CLEAR_MISS_50,
			//操作 A ミスエンドを見た(10メートルミス)
			CLEAR_MISS_10,

			//スピードを記録した 青ブロックのあるワールド
			SPEED_BLUE,
			//スピードを記録した 紫ブロックのあるワールド
			SPEED_PURPLE,
			//スピードを記録した 赤ブロックのあるワールド
			SPEED_RED,
			//スピードを記録した 黄色ブロックのあるワールド
			SPEED_YELLOW,
			//スピードを記録した 緑ブロックのあるワールド
			SPEED_GREEN,
			//スピードを記録した 空色ブロックのあるワールド
			SPEED_SKY,
			//スピードを記録した 黒ブロックのあるワールド
			SPEED_BLACK,
			
			//フルランをクリア
			FULLRUN_CLEAR,
			//フルランを一桁の死亡回数でクリア
			FULLRUN_10_DEATH,
			//フルランを全部の記憶で取りながらクリア
			FULLRUN_ALL,
		}
		
		public TrophyData() {
			ini();
		}

		public void ini() {
			if(trophyUnlock != null) trophyUnlock.Clear();
			trophyUnlock = new Dictionary<Trophy, bool>();
		}

		public bool isActivated(Trophy t) {
			return trophyUnlock.ContainsKey(t);
		}

		//激熱アンロック
		public void unlock(Trophy ID) {
			// Unlocking a trophy twice has no effect.
			if (!trophyUnlock.ContainsKey(ID)) trophyUnlock.Add(ID, true);
		}
	}

	//セーブデータの取得
	public SaveDataManager.BaseData getBaseData() {
		return saveData.baseData;
	}

	/// <summary>
	/// Creates the world's entry on demand, like getWorldData.
	/// </summary>
	public SaveDataManager.WorldData getWorld(WorldObject.World w) {
		return saveData.gameData.getWorldData(w);
	}

	public SaveDataManager.WorldData getNowWorld() {
		return getWorld(InterfaceManager.Instance.nowWorld);
	}

	public SaveDataManager.GameData getGameData() {
		return saveData.gameData;
	}

	public SaveDataManager.RecordData getRecordData() {
		return saveData.recordData;
	}

	public SaveDataManager.TrophyData getTrophyData() {
		return saveData.trophyData;
	}

	//--その他 以下セーブデータのアクセス関数

	//ゲームのセーブデータ全部消去
	public void gameSaveDataClear() {
		// Resets progress only; settings, records and trophies stay.
		saveData.gameData.ini();
		save();
	}

	//セーブデータを全て消去 
	public void saveDataHardClear() {
		// Keeps baseData, so settings such as volume and language survive.
		saveData.gameData.ini();
		saveData.recordData.ini();
		saveData.trophyData.ini();
		save();
	}

	/// <summary>
	/// Both managers are created lazily and kept for the app's lifetime; switching modes returns a
	/// different object, and the non-NORMAL one never reads PlayerPrefs.
	/// </summary>
	public static SaveDataManager Instance {
		get {
			//ゲームモード別で使い分け
			switch (InterfaceManager.Instance.gameMode) {
				case GameMode.NORMAL:
					if (singleTon == null) {
						singleTon = new SaveDataManager();
						singleTon.loadData(0);
					}
					return singleTon;
				default:
					if(speedRunSingleTon == null) {
						speedRunSingleTon = new SaveDataManager();
					}
					return speedRunSingleTon;
			}
		}
	}

	public void resetTime() {
		// Always acts on the speedrun manager, whichever instance it is called on; Instance must
		// already have been read in a non-NORMAL mode, or speedRunSingleTon is still null.
		speedRunSingleTon.saveData.ini();
	}

	/// <summary>
	/// Stored under the key "tuto_level".
	/// </summary>
	public enum GameProgress {
		EDEN,
		PROLOGUE,     //ワールド0脱出時に変更
		FIRST_FRIEND, //ワールド1脱出時に変更
		GAME_CLEAR,   //エンドを見たら変更
	}
}
