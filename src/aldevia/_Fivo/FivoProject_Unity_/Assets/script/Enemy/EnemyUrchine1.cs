using UnityEngine;

public class EnemyUrchine1 : EnemyBase
{

    Vector3 angle = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        base.Start();
        PauseManager.Instance.add(delegate (bool inPause)
        {
            // The pause callback can fire after this object is destroyed. Unity's == makes a
            // destroyed object compare equal to null.
            if (this == null)
            {
                return;
            }

            // Disabling the component stops Update while the game is paused.
            enabled = !inPause;
        });
    }

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles = angle;
    }
}
