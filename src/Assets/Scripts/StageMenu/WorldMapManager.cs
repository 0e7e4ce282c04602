/*
 * On Start, calls inputSaveData on each assigned world map node in array order.
 */
using UnityEngine;
using UnityEngine.UI;

//Rシーンのボタンの読み込み、保存
public class WorldMapManager : MonoBehaviour
{
    [SerializeField]
    private WorldMapNode[] worldNodes;
    
    // Use this for initialization
    void Start ()
    {
        foreach(WorldMapNode nd in worldNodes)
        {
            nd.inputSaveData();
        }
	}
}
