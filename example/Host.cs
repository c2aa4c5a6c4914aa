// The host, in Unity's place: registers the prefabs, builds the scene, runs frames, prints the screen
// and turns typed lines into clicks and calls.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TapLegend;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public static void Main()
    {
        // Prefabs must be registered before the first frame, because behaviours such as
        // MenuManager load them by path when they start.
        Build();
        // The first pass runs the built-in line "frame 0", which through Do runs exactly one
        // frame. Each Start therefore runs and the first screen prints before any input is read.
        // The loop ends when ReadLine returns null at the end of input.
        for (string line = "frame 0"; line != null; line = Console.ReadLine())
        {
            Do(line);
            Console.WriteLine("---");
            foreach (Transform root in Scene.roots) Print(root, "");
        }
    }

    public static void Build()
    {
        // Each menu is built in the scene and then handed to Resources.Register, which moves it
        // out of Scene.roots into the prefab table; the live menus are later copies made by
        // Instantiate.
        GameObject mainMenu = Make("MainMenu");
        Buttons<MainMenuListener>(mainMenu, "btn_PlayMM", "Massacre Mode", "btn_Settings", "btn_Facebook", "btn_Twitter", "btn_MoreGames");
        Make("lock", mainMenu.transform.Find("Massacre Mode").gameObject);
        Resources.Register("uGUIMenus/MainMenu", mainMenu);

        GameObject selection = Make("PlayerSelectionMenu", null, "PlayerSelectionMenu");
        // Label tags each text with its own name, which is how FindWithTag finds them.
        foreach (string tag in new[] { "lbl_CoinsSelectionMenu", "lbl_WolfPrice", "WolfName", "lbl_WolfDescription" }) Label(tag, selection);
        Make("lock", selection, "lock_SelectionMenu").AddComponent<CanvasGroup>();
        foreach (string bar in new[] { "Attack", "Health" })
        {
            GameObject panel = Make(bar + "BarPanel", selection);
            for (int j = 1; j <= 10; j++) Make("Wolf" + bar + "bar_" + j, panel).AddComponent<Image>();
        }
        foreach (GameObject button in Buttons<PlayerSelectionListener>(selection, "btn_Play", "btn_Back", "btn_Store", "btn_Unlock"))
        {
            button.AddComponent<Canvas>();
        }
        selection.transform.Find("btn_Unlock").gameObject.AddComponent<CanvasGroup>();
        Resources.Register("uGUIMenus/PlayerSelectionMenu", selection);

        GameObject store = Make("StoreMenu", null, "StoreMenu");
        Label("lbl_CoinsStoreMenu", store);
        Label("lbl_GemsStoreMenu", store);
        Buttons<StoreMenuListener>(store, "btn_Package1", "btn_Package2", "btn_Package3", "btn_Package4", "btn_Package5", "btn_RemoveAds", "btn_Back");
        Resources.Register("uGUIMenus/StoreMenu", store);

        GameObject spell = Make("SpellMenu");
        spell.AddComponent<SpellMenuController>();
        Resources.Register("uGUIMenus/SpellMenu", spell);
        foreach (string popup in new[] { "RateUsMenu", "LevelSettingsMenu", "MassacreModePopup" })
        {
            GameObject menu = Make(popup);
            Make("btn_Close", menu).AddComponent<OnClickHandlerScript>();
            Resources.Register("uGUIMenus/" + popup, menu);
        }
        GameObject referrer = Make("Referrer", null, "Referrer");
        referrer.AddComponent<ReferenceScript>().sprites = new[] { new Sprite { name = "disable" } };
        Resources.Register("Referrer", referrer);

        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<PlayerSelectionCamera>();
        // At the fixed deltaTime of 0.02 this moves the camera 0.02 along x per frame for as long
        // as the component stays enabled.
        camera.AddComponent<TranslateObject>().velocity = new Vector3(1, 0, 0);
        Make("MainMenuPlayer").AddComponent<TranslateObject>().velocity = new Vector3(0, 0, 1);
        Make("Player", Make("MenuPlayers"));
        Make("pos1").transform.position = new Vector3(0, 2, -10);
        GameObject gameManager = Make("GameManager");
        gameManager.AddComponent<GameManager>();
        gameManager.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
        Make("MenuManager").AddComponent<MenuManager>();
        Make("GAManager").AddComponent<GAManager>();
        GameObject hud = Make("HUD", null, "Hud");
        EventHandler labels = hud.AddComponent<EventHandler>();
        labels.coinsLabel = Label("hud_Coins", hud);
        labels.gemsLabel = Label("hud_Gems", hud);
        labels.fireLabel = Label("hud_Fire", hud);
        labels.thunderLabel = Label("hud_Thunder", hud);
    }

    /// <summary>
    /// The new GameObject adds itself to Scene.roots; setting parent moves it from there into the
    /// parent's children.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    static GameObject[] Buttons<T>(GameObject menu, params string[] names) where T : Component, new()
    {
        // ToArray makes the buttons now. A lazy Select would create nothing where the result is
        // ignored, as it is for the main and store menus.
        return names.Select(name => Make(name, menu)).Select(button => { button.AddComponent<T>(); return button; }).ToArray();
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent, name).AddComponent<Text>();
    }

    // Carries out one typed line, then runs one frame.
    public static void Do(string line)
    {
        // Words are split on single spaces and only the first word chooses the case, so a name
        // with a space such as "Massacre Mode" falls through to Call.
        string[] words = line.Split(' ');
        if (words[0] == "frame")
        {
            // Together with the frame at the end, "frame N" runs N + 1 frames; for example, "frame
            // 0" runs one.
            for (int i = 0; i < int.Parse(words[1]); i++) Scene.Frame();
        }
        else if (words[0] == "spell")
        {
            Variables.depletedSpellID = int.Parse(words[1]);
            Object.Instantiate(Resources.Load("uGUIMenus/SpellMenu"));
        }
        else
        {
            Call(line);
        }
        // Every line ends with a frame, so objects that a click creates get their Start before the
        // screen prints.
        Scene.Frame();
    }

    // NAME clicks (BtnOnClick); NAME.METHOD(ARG) passes ARG, or else the object itself, as the parameter's type.
    static void Call(string line)
    {
        // Group 1 is the name up to the first dot or parenthesis, group 2 an optional method and
        // group 3 an optional argument. "GameManager.ChangeState(STORE)" gives GameManager,
        // ChangeState and STORE, while a bare "btn_PlayMM" leaves the method at BtnOnClick and the
        // argument null.
        Match m = Regex.Match(line, @"^([^.(]+)(?:\.(\w+)(?:\((.*)\))?)?$");
        string name = m.Groups[1].Value, method = m.Groups[2].Success ? m.Groups[2].Value : "BtnOnClick";
        string arg = m.Groups[3].Success ? m.Groups[3].Value : null;
        // GameObject.Find only sees active objects in the scene; on a miss the message is printed
        // and the loop below runs over no components.
        GameObject target = GameObject.Find(name);
        if (target == null) Console.WriteLine("no active object " + name);
        foreach (Component c in target?.GetComponents<Component>() ?? new Component[0])
        {
            // For each component, the first public method with that name whose parameters Args can
            // fill is taken. For ChangeState(STORE) only the GameState overload fits. Every
            // component holding such a method is called.
            var call = c.GetType().GetMethods().Where(i => i.Name == method).Select(i => (info: i, args: Args(i, arg, target))).FirstOrDefault(p => p.args != null);
            call.info?.Invoke(c, call.args);
        }
    }

    static object[] Args(MethodInfo method, string arg, GameObject self)
    {
        ParameterInfo[] parameters = method.GetParameters();
        // Null means the method cannot be called with this line: zero parameters fit only when no
        // argument was typed, and more than one parameter never fits.
        if (parameters.Length != 1) return parameters.Length == 0 && arg == null ? new object[0] : null;
        Type type = parameters[0].ParameterType;
        // A GameObject parameter gets the named object, or the target object itself when no
        // argument is given; an enum gets the member named by the argument; an int gets the parsed
        // number.
        object value = type == typeof(GameObject) ? (arg == null ? self : GameObject.Find(arg))
            : type.IsEnum && Enum.TryParse(type, arg, out object member) ? member
            : type == typeof(int) && int.TryParse(arg, out int number) ? number : null;
        return value == null ? null : new[] { value };
    }

    static void Print(Transform t, string indent)
    {
        GameObject o = t.gameObject;
        if (!o.activeSelf) return;
        Text text = o.GetComponent<Text>();
        Image image = o.GetComponent<Image>();
        CanvasGroup group = o.GetComponent<CanvasGroup>();
        // Extras appear only when present: text in quotes, the sprite name in brackets, group
        // alpha, a position other than the origin and a scale other than one.
        Console.WriteLine(indent + o.name + (text != null ? " \"" + text.text + "\"" : "") + (image != null ? " [" + image.sprite?.name + "]" : "")
            + (group != null ? " alpha " + group.alpha : "") + (t.position.Equals(new Vector3()) ? "" : " at " + t.position)
            + (t.localScale.Equals(new Vector3(1, 1, 1)) ? "" : " scale " + t.localScale));
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
    }
}
