using UnityEngine;

/// <summary>
/// サウンドの管理用変数入れ
/// </summary>
public class SoundLibrary : MonoBehaviour {

	//単独の実行が前提
	public enum BGM {
		/// <summary>
		/// Played by member name, so each name must match a cue name exactly.
		/// </summary>
		electronic_sky,	//ワールド1
		ocean,			//ワールド2
		home,			//ホーム
		forest,			//ワールド3
		ippatsu,	//チュートリアルステージ
		sea_awake,	//カプセルシーンの皆で起きようBGM
		waltz,		//操作時間BGM
		stage_clear,//ステージクリアした時のジングル
		ending,		//Ending専用BGM
	}

	//呼び出して使う用のサウンド
	//同時呼出ができる
	//Csvでやってるのでファイル名と完全一致させてね
	public enum SE {
		/// <summary>
		/// Also played by name; renaming a member changes which cue is requested.
		/// </summary>
		water_drop = 0,		//水滴
		spin,         //スピン
		cursor,		  //カーソル移動
		ok,			  //決定
		cansel,		  //キャンセル
		pausing,	  //ポーズ画面移動
		ride_table,	  //テーブル大
		miss,         //ミス
		jump_1,		  //ジャンプ
		jump_2,       //プリジャンプ
		black_portal, //黒ポータルのエネルギー溜めた時に流れる音
		ending_portal,//エンドゲートに入った時に流れる音
		jingle_piece_get,//ジングルピースゲットの項目に差し込んでます。
		jumpBody,     //空中ジャンプ
		jumpCircle,   //円からのジャンプ
		s_doremi,     //スピードランSランク
		stage_clear,  //スピードラン結果
	}
}
