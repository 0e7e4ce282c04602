/*
 * Shows one key-config row, with a keyboard column and a pad column filled from cInput for the
 * configured entry. set overwrites either column directly and paints "???" yellow while a new
 * binding is awaited.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuConfigNode : MonoBehaviour
{
    [SerializeField]
    int configName;

    [SerializeField]
    Text TitleText;
    [SerializeField]
    Text keyText;
    [SerializeField]
    Text padText;

    private void Start()
    {
        updateText();
    }

    public void set(string name, int index)
    {
        if (index == 1)
        {
            keyText.text = name;
            keyText.color = name == "???" ? Color.yellow : Color.white;
        }
        else
        {
            padText.text = name;
            padText.color = name == "???" ? Color.yellow : Color.white;
        }
    }

    public void updateText()
    {
        keyText.text = cInput.GetText(configName, 1);
        padText.text = cInput.GetText(configName, 2);
    }
}
