/*
 * Each frame sets this object's local scale to the game camera's current scale on x and y, with z
 * at 1.
 */
using UnityEngine;

/// <summary>
/// 背景をスクロールさせる
/// </summary>
public class CameraScroller : MonoBehaviour 
{
	/// <summary>サポートカメラ</summary>
	[SerializeField]
	private Transform supportCamera;

	/// <summary>スクロールの程度</summary>
	[SerializeField]
	private float scrollVolume = 1f;

	private Vector3 pos = Vector3.zero;

	void Start () 
	{
		if(supportCamera == null){
			supportCamera = GameCamera.Instance.transform;
		}
	}

	void Update () 
	{
		pos.z = GameCamera.Instance.getCameraScale();
		// pos.z only carries the scale into Set before z is reset to 1.
		pos.Set(pos.z, pos.z, 1f);
		transform.localScale = pos;
	}
}
