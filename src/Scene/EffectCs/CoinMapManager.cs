/*
 * Holds one coin timeline per area in sets. spammingPiece moves set i under area i's focus object,
 * keeps the world position it had under its old parent, and activates it, so there must be at
 * least as many areas as sets. When the update flag is ticked in the inspector, OnValidate resets
 * every coin image to baseColor and recounts coinMax as the total number of CoinmodeNode children.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コインモードの枠
/// </summary>
public class CoinMapManager : MonoBehaviour 
{
	/// <summary>コインマックス情報を更新する</summary>
	[SerializeField]
	private bool update = false;
	
	/// <summary>元の色情報</summary>
	[SerializeField] private Color baseColor;

	/// <summary>コイン設置タイムライン</summary>
	[SerializeField]
	private GameObject[] sets;

	/// <summary>設置したコインの最大枚数</summary>
	[SerializeField]
	private int coinMax = 1;

	/// <summary>設置したコインの最大枚数を返す</summary>
	public int getCoinMax(){ return coinMax; }
	
	/// <summary>コインタイムライン情報をゲーム画面内に設置する</summary>
	public void spammingPiece(WorldObject.World w)
	{
		WorldObject worldobj = MainScStart.Instance.WorldObject;

		for(int i = 0; i < sets.Length; i++){
			AreaObject area = worldobj.getAreaObjects()[i];
			Vector2 vec = sets[i].transform.parent.position;
			sets[i].transform.SetParent(area.getForcusObj().transform, false);
			// SetParent with false keeps local coordinates, so the world position read from the
			// old parent is written back here.
			sets[i].transform.position = vec;
			sets[i].SetActive(true);
		}
	}
	
	/// <summary>
	///「コインモードの枠」Prefab内のコイン枚数を調べさせる
	/// </summary>
	private void OnValidate()
	{
		if(!update){ return; }
		update = false;

		coinMax = 0;
		for(int w = 0; w < sets.Length; w++){
			sets[w].gameObject.SetActive(true);

			//すべてのコインをリセットする
			CoinmodeNode[] childrens = sets[w].transform.GetComponentsInChildren<CoinmodeNode>();
			foreach(CoinmodeNode n in childrens){
				n.transform.GetComponentInChildren<Image>().color = baseColor;
			}

			coinMax += childrens.Length;
		}
	}
}
