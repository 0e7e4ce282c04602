/*
 * Spawns trajectory objects by cloning a template, placing each clone beside the template in the
 * hierarchy and binding it to a transform it holds. Only the first instance becomes the singleton.
 */
using UnityEngine;

public class LineParticleManager : MonoBehaviour {
    [SerializeField]
    GameObject baseObj;

    public static LineParticleManager Instance
    {
        get; set;
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

	public PlayerTrajectory input (Transform target)
    {
        GameObject instance = Instantiate(baseObj);
        instance.SetActive(true);
        // SetParent with false keeps local values, so the world position is set afterwards.
        instance.transform.SetParent(baseObj.transform.parent, false);
        instance.transform.position = target.position;

        PlayerTrajectory temp = instance.transform.GetComponent<PlayerTrajectory>();
        temp.setGlobalPos(target.position);
        temp.holdTarget = target;

        return temp;
    }
}
