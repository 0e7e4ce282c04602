/*
 * Exposes the inspector-assigned RectTransform array through PackObjects, returning the array
 * itself rather than a copy.
 */
using UnityEngine;

/// <summary>
/// パノラマカメラでの映像データを格納したもの
/// </summary>
public class CameraPanoramaPack : MonoBehaviour 
{
	[SerializeField]
	private RectTransform[] obj;

	/// <summary>格納したオブジェクトの配列</summary>
	public RectTransform[] PackObjects { get { return obj; } }
}
