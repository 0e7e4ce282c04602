/*
 * Maps each world to its target clear time, in the counts TimerManager.getNowTime returns; any
 * other world gets a very large target of 50000000.
 */
using UnityEngine;

/// <summary>
/// 各エリア毎のベストタイムを管理するクラス
/// </summary>
public class SpeedRunBestTime 
{
	/// <summary>ベストタイムを取得する</summary>
	/// <param name="w">渡す指定のワールド</param> 
	public static int getBestTime(WorldObject.World w)
	{
		switch(w){
			case WorldObject.World.Blue: return 7800;	//2:10.00
			case WorldObject.World.Purple: return 9000;	//2:30.00
			case WorldObject.World.Red: return 7200;	//2:00.00
			case WorldObject.World.Yellow: return 10200;
			case WorldObject.World.Green: return 10800;
			case WorldObject.World.Sky: return 7200;
			case WorldObject.World.Black: return 7200;
			default: return 50000000;
		}
	}
}
