/*
 * Goal trigger that reports missionClear to MissionBoard when a Player-tagged collider enters.
 */
using UnityEngine;

public class MissionTimeNode : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            MissionBoard.Instance.missionClear();
        }
    }
}
