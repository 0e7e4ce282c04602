/*
 * Gives live feedback on the dash page. The up labels turn yellow when the vertical axis is above
 * 0.5 and the down label when it is below -0.5. Jump text is yellow from A press to A release.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialAnimeDush : TutorialAnime
{

	[SerializeField] Text upText = null;

	[SerializeField] Text downText = null;

	[SerializeField] Text jumpText = null;

    [SerializeField] Text upTextSub = null;

    PlayerUpdate.MUKI bufMuki;

    void Update()
    {
        float value = KeyConfig.GetAxis("Vertical");
        PlayerUpdate.MUKI move = PlayerUpdate.MUKI.STAND;
        if(value > 0.5f) {
            move = PlayerUpdate.MUKI.UP;
        }else if(value < -0.5f) {
            move = PlayerUpdate.MUKI.DOWN;
        }
        // Colours are rewritten only when the direction changes, not on every frame.
        if(bufMuki != move) {
            upText.color = move == PlayerUpdate.MUKI.UP? Color.yellow : Color.white;
            upTextSub.color = upText.color;
            downText.color = move == PlayerUpdate.MUKI.DOWN? Color.yellow : Color.white;
            bufMuki = move;
        }
        if(KeyConfig.GetButtonDown("A")) {
            jumpText.color = Color.yellow;
        }else if(KeyConfig.GetButtonUp("A")) {
            jumpText.color = Color.white;
        }
    }
}
