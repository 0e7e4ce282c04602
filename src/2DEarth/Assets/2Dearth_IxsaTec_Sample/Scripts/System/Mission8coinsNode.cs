/*
 * Coin trigger for Mission8coins. The first Player-tagged collider that enters marks the coin as
 * got and fires callBack. Later entries are ignored until readyRun resets coinGot.
 */
using UnityEngine;

public class Mission8coinsNode : MonoBehaviour
{
    public Mission8coinsNode()
    {

    }

    public UnityEngine.Events.UnityAction callBack { get; set; }

    public bool coinGot { get; set; }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (coinGot)
        {
            return;
        }

        if (other.gameObject.tag == "Player")
        {
            coinGot = true;

            if (callBack != null)
            {
                callBack();
            }
        }
    }
}
