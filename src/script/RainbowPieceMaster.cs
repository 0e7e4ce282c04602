/*
 * Static helpers that read rainbow-piece progress from SaveDataManager. getNowPiece adds up the
 * pieceTaken counts for every WorldObject.World value, getWorldPiece builds a taken table of fixed
 * size for one world, and isPerfectClear compares the total against PIECE_MAX.
 */
using UnityEngine;
using System;

/// <summary>
/// にじのかけら集め状況を管理する
/// </summary>
public class RainbowPieceMaster : MonoBehaviour
{

    /// <summary>
    /// Equals the sum of the per-world sizes in getWorldPiece: 3+3+3+2+3+1 = 15.
    /// </summary>
    public const int PIECE_MAX = 15;    //最高数

    /// <summary>
    /// 現在自分が何個持っているか
    /// </summary>
    /// <returns></returns>
    public static int getNowPiece()
    {
        int count = 0;


        var sd = SaveDataManager.Instance;

        // Iterates every World value, not only the six listed in getWorldPiece.
        foreach(var i in Enum.GetValues(typeof(WorldObject.World)))
        {
            count += sd.getWorld((WorldObject.World)i).pieceTaken.Count;
        }

        return count;
    }

    public static bool[] getWorldPiece(WorldObject.World w)
    {
        int count = 0;

        switch (w)
        {
            case WorldObject.World.Blue:
                count = 3;
                break;
            case WorldObject.World.Green:
                count = 3;
                break;
            case WorldObject.World.Purple:
                count = 3;
                break;
            case WorldObject.World.Red:
                count = 2;
                break;
            case WorldObject.World.Yellow:
                count = 3;
                break;
            case WorldObject.World.Black:
                count = 1;
                break;
            // Worlds without a piece table, such as SpeedRunRoom, get null instead of an empty
            // array.
            default:
                return null;
        }



        bool[] table = new bool[count];

        for (int i = 0; i < count; i++)
        {
            table[i] = SaveDataManager.Instance.getWorld(w).pieceTakenCheck(i);
        }

        return table;
    }

    /// <summary>
    /// 全回収報酬のセーブデータ面での確認項目
    /// </summary>
    /// <returns>全回収したならtrue</returns>
    public static bool isPerfectClear()
    {
        return getNowPiece() >= PIECE_MAX;        
    }

}
