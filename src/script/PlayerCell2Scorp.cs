/*
 * Acts as the lock-on sensor for the player's shot: while open, the first Enemy-layer collider
 * that stays inside its trigger becomes target, and the collider switches off so the target stays
 * fixed until close clears it.
 */
using UnityEngine;

public class PlayerCell2Scorp : MonoBehaviour {

    [HideInInspector]
    public Transform target;

    [SerializeField]
    private Collider2D coll;

    EnemyBase enemyData;

    void Update()
    {
        if (enemyData == null) { return; }


    }

    void OnTriggerStay2D(Collider2D other)
    {        
        //敵に、当たったなら
        if (other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            
            Debug.Log( other.gameObject.name + "をロックオン");

            target = other.gameObject.transform;            
            coll.enabled = false;

            enemyData = other.gameObject.GetComponent<EnemyBase>();

        }

    }

    public void open()
    {
        coll.enabled = true;
    }

    public void close()
    {
        target = null;
        coll.enabled = false;
    }
}
