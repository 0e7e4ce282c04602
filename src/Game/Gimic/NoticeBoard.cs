/*
 * Writes the area name to the debug log on every physics step in which a Player-layer collider
 * stays inside the trigger.
 */
using UnityEngine;

public class NoticeBoard : MonoBehaviour
{
    //エリア名
    [SerializeField]
    private string name = "どこか";

    private void OnTriggerStay2D(Collider2D other)
    {
        //プレイヤーに触れたらエリア名を知らせるだけ
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            Debug.Log("エリア:【" + name + "】");
        }
    }

}
