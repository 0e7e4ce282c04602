using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// What the menu scenes would hold (issue 4): the real classes wired with the serialized fields they use,
/// blank objects for art. Boot() is a started game with the sound, menu and dialog managers up.
/// </summary>
public static class MenuScenes
{
    public static CriAtomSource bgm, se;
    /// <summary>The root of the scene built last.</summary>
    public static GameObject root;

    public static void Boot()
    {
        TestGame.Fresh();
        InitializeManager.Init();
        GameObject cursor = Inactive("BoxCursor", null);
        cursor.AddComponent<BoxCursor>().Set("cursorImage", cursor.AddComponent<Image>());
        Resources.Register("prefabs/UI/BoxCursor", cursor);
        cursor.SetActive(true);
        SceneManager.Register("DialogScene", DialogScene);
        SceneManager.Register("OptionScene", OptionScene);
        SceneManager.Register("ArchiveScene", ArchiveScene);
        SceneManager.Register("CreditScene", CreditScene);
        GameObject sys = Inactive("System", null);
        bgm = sys.AddComponent<CriAtomSource>();
        se = sys.AddComponent<CriAtomSource>();
        sys.AddComponent<SoundManager>().Set("criBGM", bgm).Set("criSE", se);
        sys.AddComponent<MenuManager>();
        sys.AddComponent<DialogManager>();
        sys.SetActive(true);
    }

    public static GameObject Inactive(string name, Transform parent)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        g.transform.SetParent(parent, false);
        return g;
    }

    public static Text Text(Transform parent) => Placed(new GameObject("text"), parent).AddComponent<Text>();

    static GameObject Placed(GameObject g, Transform parent) { g.transform.SetParent(parent, false); return g; }

    /// <summary>A menu page (inactive until MenuManager shows it) with n items one under another.</summary>
    public static T Page<T>(Transform parent, int n) where T : MenuManagerBase
    {
        GameObject g = Inactive(typeof(T).Name, parent);
        var items = new MenuManagerNode[n];
        for (int i = 0; i < n; i++)
        {
            var item = new GameObject("item" + i);
            item.transform.SetParent(g.transform, false);
            item.transform.localPosition = new Vector3(0, -40 * i, 0);
            items[i] = item.AddComponent<MenuManagerNode>().Set("text", item.AddComponent<Text>());
        }
        return g.AddComponent<T>().Set("menus", items);
    }

    /// <summary>The texts on screen under c.</summary>
    public static string[] Shown(Component c) => c.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

    public static Vector3 CursorPosition(Component page) => page.GetComponentInChildren<BoxCursor>().transform.position;

    /// <summary>Stands in for the window's open/close clips (art): full size once "open" plays, gone once "close" plays.</summary>
    class WindowClip : MonoBehaviour
    {
        void Update() => transform.localScale = GetComponent<Animator>().currentState == "close" ? Vector3.zero : Vector3.one;
    }

    static void DialogScene()
    {
        root = new GameObject("Dialog");
        var anime = root.AddComponent<Animator>();
        root.AddComponent<WindowClip>();
        var box = Placed(Object.Instantiate(MenuManagerBase.getBaseCursor()), root.transform).GetComponent<BoxCursor>();
        root.AddComponent<DialogManagerInterface>().Set("mainText", Text(root.transform)).Set("boxCursor", box).Set("anime", anime)
            .Set("choosers", new[] { Text(root.transform), Text(root.transform) })
            .Set("chooserObject", new[] { new GameObject("yes"), new GameObject("no") });
    }

    static void OptionScene()
    {
        Transform root = (MenuScenes.root = new GameObject("Option")).transform;
        var sound = Page<MenuSound>(root, 4).Set("bgmSlider", new GameObject().AddComponent<Slider>()).Set("seSlider", new GameObject().AddComponent<Slider>())
            .Set("bgmText", Text(root)).Set("seText", Text(root));
        var graphic = Page<MenuGraphic>(root, 3).Set("fullSwitch", Text(root)).Set("resoText", Text(root));
        var keys = Page<MenuKeyConfing>(root, 7);
        for (int i = 0; i < 7; i++)
            keys.transform.GetChild(i).gameObject.AddComponent<MenuConfigNode>().Set("configName", i).Set("keyText", Text(root)).Set("padText", Text(root));
        GameObject language = Inactive("language", root);
        GameObject template = Inactive("node", language.transform);
        template.AddComponent<Button>();
        template.AddComponent<MenuManagerNode>().Set("text", template.AddComponent<Text>());
        var lang = language.AddComponent<MenuLanguage>().Set("languageTextBase", template);
        var top = Page<OptionMenuTop>(root, 6).Set("anime", root.gameObject.AddComponent<Animator>());
        top.Set("nextMenu", new MenuManagerBase[] { sound, graphic, keys, lang });
        top.gameObject.SetActive(true);
    }

    static void ArchiveScene()
    {
        root = new GameObject("Archive");
        var nodes = new ArchiveMenuNode[3];
        for (int i = 0; i < 3; i++)
        {
            Text title = Text(root.transform);
            nodes[i] = title.gameObject.AddComponent<ArchiveMenuNode>().Set("titleText", title);
        }
        root.AddComponent<ArchiveMenu>().Set("baseLay", Placed(new GameObject("lay"), root.transform)).Set("descText", Text(root.transform))
            .Set("anime", root.AddComponent<Animator>()).Set("menuList", nodes);
    }

    static void CreditScene()
    {
        root = new GameObject("Credit");
        root.AddComponent<CreditManager>().Set("anime", root.AddComponent<Animator>());
    }
}
