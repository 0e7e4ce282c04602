/*
 * At Start, runs BlackUnlockEvent when the Blue, Green, Sky, Purple and Yellow worlds are all
 * marked cleared and the portal has not yet been opened. Red and Center are not part of this
 * check.
 */
using UnityEngine;
using Vectrosity;

public class CenterCircle : MonoBehaviour
{

    [SerializeField]
    private GimicWorldChange gimicWorld;

    [SerializeField]
    private BlackUnlockEvent blackEvent;

	// Use this for initialization
	void Start ()
    {
        var save            = SaveDataManager.Instance.getGameData();

        bool b              = save.getWorldData(WorldObject.World.Blue).worldCleared
                                    && save.getWorldData(WorldObject.World.Green).worldCleared
                                    && save.getWorldData(WorldObject.World.Sky).worldCleared
                                    && save.getWorldData(WorldObject.World.Purple).worldCleared
                                    && save.getWorldData(WorldObject.World.Yellow).worldCleared;

        if (b && !save.blackPortalOpened)
        {
            blackEvent.run();
        } 
	}
	
	void Update ()
    {
	    
	}
}
