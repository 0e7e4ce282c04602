/*
 * Fills six crew nodes once with each world's cleared flag. Node index 0–5 maps to a fixed colour
 * and world order, so the nodes array needs at least six entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCrewSaving : MonoBehaviour
{
    [SerializeField]
    private GameCrewSavingNode[] nodes;
    private bool played = false;

    public void play()
    {
        // The played flag makes repeated calls no-ops, so the nodes are filled only on the first
        // call.
        if (played) { return; }
        played = true;
        SaveDataManager save = SaveDataManager.Instance;
        nodes[0].setClear(PlayerUpdate.UNIT_COLOR.YELLOW, save.getWorld(WorldObject.World.Yellow).worldCleared);
        nodes[1].setClear(PlayerUpdate.UNIT_COLOR.BLUE, save.getWorld(WorldObject.World.Blue).worldCleared);
        nodes[2].setClear(PlayerUpdate.UNIT_COLOR.RED, save.getWorld(WorldObject.World.Red).worldCleared);
        nodes[3].setClear(PlayerUpdate.UNIT_COLOR.PURPLE, save.getWorld(WorldObject.World.Purple).worldCleared);
        nodes[4].setClear(PlayerUpdate.UNIT_COLOR.SKY, save.getWorld(WorldObject.World.Sky).worldCleared);
        nodes[5].setClear(PlayerUpdate.UNIT_COLOR.GREEN, save.getWorld(WorldObject.World.Green).worldCleared);
    }
}
