// The host's part: registers the scenes and assets, loads `menu`, then runs frames while it reads typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static void Main(string[] args)
    {
        // The data folder is the word after "--data". For example, {"--data", "saves"} gives d = 0
        // and the path "saves". If the flag is absent or is the last word, a "game-example" folder
        // under local application data is used.
        int d = Array.IndexOf(args, "--data");
        Host.PersistentDataPath = d >= 0 && d + 1 < args.Length ? args[d + 1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-example");
        Directory.CreateDirectory(Host.PersistentDataPath);
        Setup();
        // The menu is loaded and one frame is run before the first command is read, so a command
        // such as "click NewGame" finds the menu's objects.
        Host.LoadSceneNow("menu");
        Host.Frame();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Empty entries are removed, so "  key   space" reads like "key space". A blank line
            // gives no words and is skipped.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "quit") break;
            // A command that throws only prints its message, and reading goes on. For example,
            // "wait x" makes int.Parse throw.
            try { Run(w); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        // Application.Quit is called only when the game has not asked to quit already. This covers
        // ending by "quit" or at the end of input.
        if (!Host.QuitRequested) Application.Quit();
    }

    // Registers the scenes and the Resources assets (tests call it too).
    public static void Setup()
    {
        Host.RegisterScene("menu", MenuScene.Build);
        Host.RegisterScene("Subtitles", SubtitlesScene.Build);
        foreach (string name in new[] { "VillageLife", "VillageDeath", "Forest", "Cave", "City", "TutorialScene" })
            Host.RegisterScene(name, () => LevelScene.Build(name));
        Assets.Register();
    }

    // One command; each one ends with at least one frame so that key and button edges register.
    public static void Run(params string[] w)
    {
        // A missing argument becomes "". Key("") then fails inside Enum.TryParse before name[0] is
        // read, and Find("") reports that no object has that name.
        string a = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "key": case "hold": case "release":
                if (!Key(a, out KeyCode k)) { Console.WriteLine("unknown key: " + a); return; }
                // "key" and "hold" press the key and "release" lets it go. "key" holds for one
                // frame and lets go before the closing frame, so the game sees a down edge and
                // then an up edge.
                Host.SetKey(k, w[0] != "release");
                if (w[0] == "key") { Host.Frame(); Host.SetKey(k, false); }
                break;
            case "mouse": case "mousehold": case "mouserelease":
                // Mouse buttons are numbers, as in "mouse 0".
                if (!int.TryParse(a, out int b)) { Console.WriteLine("unknown button: " + a); return; }
                Host.SetMouseButton(b, w[0] != "mouserelease");
                if (w[0] == "mouse") { Host.Frame(); Host.SetMouseButton(b, false); }
                break;
            case "wait":
                // Non-positive counts still run one frame, so "wait 0" and "wait -3" both run 1.
                // The early return skips the closing frame, so "wait 5" runs exactly five frames.
                Host.Frames(Math.Max(1, int.Parse(a)));
                return;
            case "click":
                // Nothing happens when no active Button has the name. Otherwise any click handlers
                // on the object get a click, quietly, since a plain button may have none, and then
                // the button's onClick listeners are invoked directly.
                Button button = Find<Button>(a);
                if (button == null) return;
                foreach (var h in Handlers<IPointerClickHandler>(a, true)) h.OnPointerClick(new PointerEventData());
                button.onClick.Invoke();
                break;
            case "enter": foreach (var h in Handlers<IPointerEnterHandler>(a)) h.OnPointerEnter(new PointerEventData()); break;
            case "exit": foreach (var h in Handlers<IPointerExitHandler>(a)) h.OnPointerExit(new PointerEventData()); break;
            case "down": foreach (var h in Handlers<IPointerDownHandler>(a)) h.OnPointerDown(new PointerEventData()); break;
            case "up": foreach (var h in Handlers<IPointerUpHandler>(a)) h.OnPointerUp(new PointerEventData()); break;
            case "slider":
                Slider slider = Find<Slider>(a);
                // The invariant culture makes "0.5" parse the same under any locale. A missing
                // third word throws.
                if (slider != null) slider.value = float.Parse(w[2], CultureInfo.InvariantCulture);
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(a);
                // Any third word other than "on" switches the toggle off.
                if (toggle != null) toggle.isOn = w[2] == "on";
                break;
            case "state":
                State();
                break;
            case "show":
                // The remaining words are joined, so a name that contains spaces can be given.
                Show(string.Join(' ', w, 1, w.Length - 1));
                break;
            default:
                // An unknown command returns without running a frame.
                Console.WriteLine("unknown command: " + w[0]);
                return;
        }
        // The closing frame lets the game react to what the command changed.
        Host.Frame();
    }

    // KeyCode by name, case-insensitive (numbers are not names).
    static bool Key(string name, out KeyCode k) => Enum.TryParse(name, true, out k) && !char.IsDigit(name[0]);

    // The component T on an active object named `name`.
    static T Find<T>(string name) where T : Component
    {
        // The first active match wins. If several objects share the name, which one is found
        // depends on FindObjectsOfType's order.
        foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
            if (c.name == name) return c;
        Console.WriteLine("no active " + typeof(T).Name + " named " + name);
        return null;
    }

    // The components of the active object `name` that handle the pointer event H.
    static List<H> Handlers<H>(string name, bool quiet = false)
    {
        var list = new List<H>();
        foreach (var c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            if (c.name == name && c is H h && c.isActiveAndEnabled) list.Add(h);
        if (list.Count == 0 && !quiet) Console.WriteLine("no " + typeof(H).Name + " on " + name);
        return list;
    }

    /// <summary>
    /// Prints at most two decimals with a point, so 1.234 gives "1.23" and 2 gives "2".
    /// </summary>
    static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>
    /// Only x and y are printed. The z component is dropped.
    /// </summary>
    static string V(Vector3 v) => $"({F(v.x)}, {F(v.y)})";

    // What the screen shows on each active object named `name`: text, image fill, colour, slider, camera size, health.
    static void Show(string name)
    {
        bool found = false;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            // Each active object with the name prints its own line, so duplicates all show.
            if (t.name != name) continue;
            found = true;
            var parts = new List<string> { name + " at " + V(t.position) };
            if (t.TryGetComponent(out Graphic g))
            {
                // Newlines become spaces, so each object stays on one output line.
                if (g is TMP_Text text) parts.Add("text \"" + text.text.Replace("\n", " ") + "\"");
                if (g is Image image) parts.Add("fill " + F(image.fillAmount));
                parts.Add($"colour ({F(g.color.r)}, {F(g.color.g)}, {F(g.color.b)}, {F(g.color.a)})");
            }
            if (t.TryGetComponent(out Slider slider)) parts.Add("value " + F(slider.value));
            if (t.TryGetComponent(out CinemachineVirtualCamera cam)) parts.Add("size " + F(cam.m_Lens.OrthographicSize));
            if (t.TryGetComponent(out HealtController h)) parts.Add($"health {F(h.GetCurrentHealt(false))}/{F(h.GetMaxHealt())}");
            Console.WriteLine(string.Join(", ", parts));
        }
        if (!found) Console.WriteLine("no active object named " + name);
    }

    /// <summary>
    /// True only when o is a live Unity object and the GameObject in its named field is active in
    /// the hierarchy. A null or destroyed Instance gives false.
    /// </summary>
    static bool Open(object o, string field) => o is UnityEngine.Object u && u && Host.Get<GameObject>(o, field).activeInHierarchy;

    static void State()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale.ToString(CultureInfo.InvariantCulture)}");
        PlayerMovement p = PlayerMovement.Instance;
        if (p)
        {
            HealtController h = p.GetComponent<HealtController>();
            Console.WriteLine($"player at {V(p.transform.position)}, velocity {V(p.GetComponent<Rigidbody2D>().velocity)}, health {h.GetCurrentHealt(false)}/{h.GetMaxHealt()}");
        }
        else Console.WriteLine("no player");
        // A manager that does not exist is reported as 0.
        Console.WriteLine($"skill points {(GameManager.Instance ? GameManager.Instance.SkillPoints : 0)}, XP level {(LevelSystem.Instance ? LevelSystem.Instance.currentLevel : 0)} ({(LevelSystem.Instance ? LevelSystem.Instance.currentXP : 0)} XP)");
        var names = new List<string>();
        foreach (AbilityItem a in Assets.Abilities) if (a.unlocked) names.Add(a.Id);
        Console.WriteLine("abilities: " + string.Join(", ", names));
        names.Clear();
        foreach (var m in UnityEngine.Object.FindObjectsOfType<MainMenuController>()) if (Open(m, "menuPrefab")) names.Add("main menu");
        // "settings" is listed whenever any active SettingController exists, whichever tab is
        // shown.
        if (UnityEngine.Object.FindObjectsOfType<SettingController>().Length > 0) names.Add("settings");
        if (Open(MenuController.Instance, "menuParent")) names.Add("pause menu");
        if (TreeManager.Instance && TreeManager.Instance.isOpened) names.Add("skill tree");
        if (Open(DeathScreen.Instance, "parent")) names.Add("death screen");
        if (Open(Dialog.Instance, "parent")) names.Add("dialog: " + Host.Get<TextMeshProUGUI>(Dialog.Instance, "textDisplay").text.Replace("\n", " "));
        foreach (var i in UnityEngine.Object.FindObjectsOfType<InventoryScript>()) if (Open(i, "inventoryGM")) names.Add("inventory");
        if (Open(MSGBox.Instance, "parent")) names.Add("message box: " + Host.Get<TextMeshProUGUI>(MSGBox.Instance, "textMain").text.Replace("\n", " "));
        Console.WriteLine("open: " + string.Join(", ", names));
        names.Clear();
        if (InventoryManager.Instance)
            foreach (ItemData i in InventoryManager.Instance.Items) names.Add(i.data.itemName + " x" + i.amount);
        Console.WriteLine("inventory: " + string.Join(", ", names));
        // The saved checkpoint id is compared with each active checkpoint's UniqueID text. On a
        // match it is replaced by that checkpoint's name and position. With no match the raw id is
        // printed, and an empty id prints "none".
        string cp = SaveManager.Instance ? SaveManager.Instance.data.checkPoint : "";
        foreach (Checkpoint c in UnityEngine.Object.FindObjectsOfType<Checkpoint>())
            if (c.GetComponent<UniqueID>().ToString() == cp) cp = c.name + " at " + V(c.transform.position);
        Console.WriteLine("checkpoint: " + (cp == "" ? "none" : cp));
    }
}
