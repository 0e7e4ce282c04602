using UnityEngine;

/// <summary>
/// 雲制御
/// </summary>
[System.Serializable]
public class Cloud
{
    public float m_MoveSpeed;                             // The speed that the clouds will move at.

    public GameObject m_Cloud;                          // The first part of the infinite clouds.

    public GameObject m_CloudFollower;                                // The second part of the infinite clouds.

    public Vector3 m_OriginalLocalPos;                    // The position of the clouds on start.

    public Cloud() { }
}
