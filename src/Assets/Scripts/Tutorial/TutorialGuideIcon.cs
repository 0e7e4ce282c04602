/*
 * Shows the icon for tutorial key A, B or C matching the input device. If any joystick name is
 * non-empty it uses the pad icons, otherwise the keyboard icons. The sprites are loaded once from
 * Resources into a static array that every instance shares. The object deactivates itself in
 * Awake, and each OnEnable refreshes the icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialGuideIcon : MonoBehaviour
{
    public enum Key
    {
        A,B,C,
    }
    public enum PlatForm
    {
        Default,KeyBoard,Pad,Smart_Phone,
    }
    [SerializeField] Key key;
    private static GameObject baseObject = null;
    static Sprite [] sprites = null;
    Image image = null;
    PlatForm nowPlat = PlatForm.Default;

    void Awake()
    {
        transform.gameObject.SetActive (false);
    }
    public static void gameInit ()
    {
        if(sprites == null) sprites = Resources.LoadAll<Sprite> ("tutorial/keyIcons");
    }
    void OnEnable()
    {
        gameInit();
        updateIcon();
    }
    string getPass()
    {
        string [] str = Input.GetJoystickNames ();
        PlatForm category = PlatForm.KeyBoard;
        // A connected pad can report an empty name, so only non-empty names count as a pad.
        for (int i=0;i<str.Length;i++) {
            if (str [i] != string.Empty) {
                category = PlatForm.Pad;
                break;
            }
        }
        // nowPlat starts as Default, so the first call always yields a name; later calls return
        // null unless the device category changed.
        if (nowPlat == category) {
            return null;
        }
        nowPlat = category;
        string s = "tuto_button_";
        if (category == PlatForm.KeyBoard) {
            switch (key) {
            case Key.A:
                return s+"z";
            case Key.B:
                return s+"x";
            case Key.C:
                return s+"c";
            }
        } else {
            switch (key) {
            case Key.A:
                return s+"a";
            case Key.B:
                return s+"b";
            case Key.C:
                return s+"xp";
            }
        }
        return null;
    }

    public void updateIcon()
    {
        string name = getPass();
        if(name == null) {
            return;
        }
        if(image == null) image = transform.GetComponent<Image>();
        // Array.Find returns null when no loaded sprite has that name, which leaves the image
        // without a sprite.
        image.sprite = System.Array.Find<Sprite>(sprites,sprite => {
            return sprite.name.Equals(name);
        });
    }
}
