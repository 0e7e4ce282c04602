/*
 * Shows a name-entry panel prefilled with the saved player name; end stores the edited text,
 * saves, hides the panel and then calls the callback given to run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MenuRankingNameInput : MonoBehaviour
{
    [SerializeField]
    GameObject mainObject;
    [SerializeField]
    InputField inputField;

    UnityAction endCall;

    public void run(UnityAction in_endCall)
    {
        endCall = in_endCall;
        mainObject.SetActive(true);
        inputField.text = SaveDataManager.Instance.getBaseData().playerName;
    }

    public void end()
    {
        SaveDataManager.Instance.getBaseData().playerName = inputField.text;
        SaveDataManager.Instance.save();
        mainObject.SetActive(false);
        if (endCall != null) endCall();
    }
}
