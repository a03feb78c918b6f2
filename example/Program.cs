// The start: plays the engine's part on the stand-in of stubs/UnityEngine.cs. It builds the main menu
// scene, then reads one command a line from standard input and runs a frame of 0.1 s after each.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
    /// <summary>
    /// Seconds per frame. Every RunFrame call here passes it, so Time.deltaTime stays 0.1 and wait
    /// counts its time in these steps.
    /// </summary>
    const float Frame = 0.1f;

    static void Main()
    {
        BuildMenu();
        string line;
        // Reads until standard input ends, when ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) // as the engine does, an error is logged and the game goes on
            {
                // Reflection wraps an exception thrown inside a called method in a
                // TargetInvocationException, so the inner exception's message is shown when there
                // is one.
                Console.WriteLine("Error in '" + line + "': " + (e.InnerException ?? e).Message);
            }
        }
    }

    // The main menu scene, as GlavniMeni looks its objects up; its first frame runs.
    public static GlavniMeni BuildMenu()
    {
        Engine.NewScene();
        GameObject canvas = Make("Canvas", null);
        // Each menu gets an Animator. The settings images sit under MenuSettings, then BG, then
        // Panel.
        GameObject settingsPanel = Make("Panel", Make("BG", Menu("MenuSettings", canvas)));
        foreach (string name in new[] { "btnFB", "imgSFX", "imgMusic", "imgAlerts" })
            Make(name, settingsPanel).AddComponent<Image>();
        Menu("MenuShop", canvas);
        GameObject tutorialPanel = Make("Panel", Make("BG", Menu("MenuTutorial", canvas)));
        foreach (string name in new[] { "imgTut1", "imgTut2", "imgTut3" })
            Make(name, tutorialPanel).AddComponent<Image>();
        Menu("MenuDailyRewards", canvas);
        foreach (string name in new[] { "btnPlay", "btnTutorial", "btnLike", "btnSettings", "btnShop", "btnMoreGames" })
            Make(name, canvas).AddComponent<BtnClick>();

        GameObject audioObject = Make("AUDIO", null);
        Audio audio = audioObject.AddComponent<Audio>();
        // Assigned after AddComponent has already run Awake but before the first frame, so the
        // source is in place when Start runs.
        audio.music = audioObject.AddComponent<AudioSource>();
        audio.btnClick = new AudioClip { name = "btnClick" };
        Make("HelpTest", null).AddComponent<HelpTest>();

        GameObject menuObject = Make("GlavniMeni", null);
        GlavniMeni menu = menuObject.AddComponent<GlavniMeni>();
        menuObject.AddComponent<Shop>();
        // Looked up before the first frame runs any Start, while the button is still active; Find
        // skips inactive objects.
        menu.btnShop = GameObject.Find("btnShop");
        // Every public Sprite field gets a placeholder named after the field, so a test can tell
        // by name which sprite an Image shows.
        foreach (FieldInfo field in typeof(GlavniMeni).GetFields().Where(f => f.FieldType == typeof(Sprite)))
            field.SetValue(menu, new Sprite { name = field.Name });
        Engine.RunFrame(Frame);
        return menu;
    }

    // The room select scene: four rooms 12 units apart in a panel, the centre at the panel's origin.
    public static ScrollRectSnap BuildRoomSelect()
    {
        Engine.NewScene();
        GameObject canvas = Make("Canvas", null);
        GameObject panel = Make("Panel", canvas);
        GameObject[] rooms = new GameObject[4];
        for (int i = 0; i < rooms.Length; i++)
        {
            rooms[i] = Make("btnRoom" + (i + 1), panel);
            // Rooms at x = 0, 12, 24 and 36 inside the panel.
            rooms[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 12, 0);
        }
        ScrollRectSnap snap = Make("ScrollRectSnap", canvas).AddComponent<ScrollRectSnap>();
        snap.panel = panel.GetComponent<RectTransform>();
        snap.btns = rooms;
        snap.center = Make("Center", canvas).GetComponent<RectTransform>();
        Engine.RunFrame(Frame);
        return snap;
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject made = new GameObject(name);
        if (parent != null)
            made.transform.SetParent(parent.transform);
        return made;
    }

    static GameObject Menu(string name, GameObject parent)
    {
        GameObject menu = Make(name, parent);
        menu.AddComponent<Animator>();
        return menu;
    }

    // One command, then one frame.
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string arg = words.Length > 1 ? words[1] : null;
        ScrollRectSnap snap = Engine.Scripts().OfType<ScrollRectSnap>().FirstOrDefault();
        GameObject named = GameObject.Find(arg);

        // A click on a name that is missing, inactive or has no BtnClick drops through to
        // CallMethod. The wait loop runs one frame fewer than its rounded count, because the Step
        // at the end adds the last one: wait 0.3 rounds to 3, loops twice, then steps once, which
        // makes 0.3 s in all. Any wait runs at least one frame.
        if (words[0] == "click" && named?.GetComponent<BtnClick>() != null)
            named.GetComponent<BtnClick>().OnClick();
        else if (words[0] == "esc")
            Engine.PressKey(KeyCode.Escape);
        else if (words[0] == "wait")
            for (int i = 1; i < Math.Round(float.Parse(arg) / Frame); i++)
                Step();
        else if (words[0] == "drag" && snap != null)
        {
            // The panel is moved by hand between StartDrag and EndDrag, with one frame run while
            // the drag is held. Run's last Step adds a frame after the drag ends.
            snap.StartDrag();
            snap.panel.anchoredPosition = new Vector2(snap.panel.anchoredPosition.x + float.Parse(arg), snap.panel.anchoredPosition.y);
            Step();
            snap.EndDrag();
        }
        else if (words[0] == "show" && named != null)
            Show(named);
        else if (!CallMethod(words[0], arg))
            Console.WriteLine("Unknown command or name: " + line);
        // Every command, known or unknown, ends with a frame; a blank line returns before it and
        // runs none.
        Step();
    }

    static void Step()
    {
        Engine.RunFrame(Frame);
        // LoadLevel only records the level name, so the room select scene is built here after the
        // frame that asked for it. The check for an existing ScrollRectSnap keeps it from being
        // rebuilt every frame.
        if (Application.loadedLevelName == "room_select" && !Engine.Scripts().OfType<ScrollRectSnap>().Any())
            BuildRoomSelect();
    }

    static void Show(GameObject shown)
    {
        string text = shown.name + " at " + shown.GetComponent<RectTransform>().anchoredPosition;
        Image image = shown.GetComponent<Image>();
        if (image != null)
            text += ", sprite " + image.sprite?.name + ", " + image.color;
        Console.WriteLine(text);
    }

    // A public method of a script in the scene, called as a button wired to it in the editor calls it.
    static bool CallMethod(string name, string arg)
    {
        foreach (MonoBehaviour script in Engine.Scripts())
        {
            // DeclaredOnly keeps inherited members such as GetComponent or StartCoroutine from
            // being taken as commands.
            MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
            if (method == null)
                continue;
            // Each parameter gets the same argument converted to its type, so ScrolToIndex 2
            // passes the int 2; a method with no parameters ignores the argument.
            object[] args = method.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType)).ToArray();
            object result = method.Invoke(script, args);
            if (method.ReturnType != typeof(void))
                Console.WriteLine(name + ": " + result);
            // Only the first script in scene order that declares the name is called.
            return true;
        }
        return false;
    }
}
