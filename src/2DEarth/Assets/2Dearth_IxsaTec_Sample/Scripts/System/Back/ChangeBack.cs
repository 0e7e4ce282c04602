/*
 * Trigger that asks BackGroundManager for bgType when a collider on the Player layer enters it,
 * unless that background is already showing.
 */
using UnityEngine;

public class ChangeBack : MonoBehaviour
{
    [SerializeField]
    private BackGroundManager.TYPE bgType;

    private PolygonTable table;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            if (BackGroundManager.Instance.nowBack !=bgType)
            {
                BackGroundManager.Instance.changeBack(bgType);
            }
        }
    }
}
