/*
 * Teleports the player to a paired warp and puts them on its circle when they hit this one. The
 * destination's enableWarp is cleared first, so the next hit on it only re-arms it instead of
 * warping back. The player is held in STOP while the camera, sped up to 4, closes to within 0.01
 * units of them. Then normal state and camera speed are restored.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Vectrosity;
using System.Collections;

public class GimicWarp : GimicBase {
    [SerializeField] GimicWarp destinationObj = null;
    [SerializeField] PolygonTable circle = null;
	[SerializeField] Vector2 pos = new Vector2();

    public bool enableWarp = true;

	public Vector2 Pos {
		get {
			return pos;
		}
	}

	public LineEarthBase destCircle {
        get {
            return circle;
        }
    }

    public override void hit(PlayerUpdate player) {
        if (!enableWarp) {
            enableWarp = true;
            return;
        }
        StartCoroutine(warping(player));
    }

    IEnumerator warping(PlayerUpdate player) {
        player.State = PlayerUpdate.STATE.STOP;
        destinationObj.enableWarp = false;
        player.transform.position = destinationObj.transform.position;
        player.setRideObj(destinationObj.destCircle);
        player.Zank.resetGlobalPos(player.transform.position);
        GameCamera.Instance.CameraSpeed = 4;

        // Waits until the faster camera has caught up with the new position.
        while (Vector2.Distance(GameCamera.Instance.thisCamera.transform.position, player.transform.position) >= 0.01f) {
            yield return null;
        }
        

        player.State = PlayerUpdate.STATE.NORMAL;
        GameCamera.Instance.CameraSpeed = 1;
        player.breek();

        yield break;
    }

    public void warped() {
    }
}
