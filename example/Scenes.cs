// The start program's engine part: builds the MainMenu and Gameplay scenes in code, as the scene files
// would hold them, and plays them by typed lines.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build stays subscribed to sceneLoaded, so every later scene load recreates that scene's objects
/// from code. Objects surviving the load stay beside the new ones, and the host keeps driving the
/// scenes through Type.
/// </summary>
public static class Scenes
{
    public static void Start()
    {
        // Reset runs first so a repeated Start, which each test constructor makes, begins with no
        // objects, routines or pending load left over.
        Engine.Reset();
        // Removing before adding leaves exactly one Build handler however often Start runs;
        // otherwise each run would add another, and every scene load would build the scene once
        // more per handler.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        // LoadScene only records the name. The RunFrame below performs the load at its start and
        // fires Build. Awake, Start and Update then run for the new objects in that same frame.
        SceneManager.LoadScene("MainMenu");
        Engine.RunFrame();
    }

    /// <summary>
    /// Any other scene name builds nothing, so that scene stays empty apart from the objects that
    /// survived the load.
    /// </summary>
    static void Build(Scene scene)
    {
        if (scene.name == "MainMenu")
        {
            BuildMainMenu();
        }
        else if (scene.name == "Gameplay")
        {
            BuildGameplay();
        }
    }

    /// <summary>
    /// The new GameObject adds its Transform first and enters the live list at once, so T is its
    /// second component. The name given here is what GameObject.Find, Click's Button lookup and
    /// Look use.
    /// </summary>
    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static void BuildMainMenu()
    {
        StatsManager stats = Add<StatsManager>("StatsManager");
        stats.playerStats = new int[] { 0, 1, 1, 1, 1 };
        stats.playerXPMin = new int[] { 5, 10, 15, 20, 25 };
        stats.playerXPMax = new int[] { 10, 20, 30, 40, 50 };
        stats.playerXPRequirements = new int[] { 20, 60, 120, 200, 300 };

        Add<GameplayStartScript>("GameplayStartScript").gameStartDelay = 2;
        // The camera is a separate root object, so a scene load removes or keeps it by its own
        // DontDestroyOnLoad flag, not the manager's.
        Add<LoadingManager>("LoadingManager").loadingCamera = new GameObject("LoadingCamera");

        MainMenuManager menu = Add<MainMenuManager>("MainMenuManager");
        // The order of these names is the panel numbering the menu calls use: 0 Main, 1 Shop, 2
        // Options, 3 About, 4 Credits, 5 Contact.
        menu.panels = new[] { "Main", "Shop", "Options", "About", "Credits", "Contact" }.Select(n =>
        {
            MenuPanelController panel = Add<MenuPanelController>(n);
            // The Animator only records the last trigger, and that is what the tests and Look
            // read.
            panel.anim = panel.gameObject.AddComponent<Animator>();
            return panel;
        }).ToArray();
        // These buttons get no listeners; they give SwitchButtonState something to flip and Look
        // an interactable value to print.
        menu.mainButtons = new[] { "PlayButton", "ShopButton", "OptionsButton", "AboutButton", "QuitButton" }.Select(n => Add<Button>(n)).ToArray();

        Add<BackButtonHandler>("BackButtonHandler");
        string[] backButtons = { "ShopBack", "OptionsBack", "AboutBack", "CreditsBack", "ContactBack" };
        for (int i = 0; i < backButtons.Length; ++i)
        {
            // The copy is needed because the lambda would otherwise capture the loop variable i,
            // which every listener shares and which is 5 after the loop. With the copy, ShopBack
            // (i = 0) calls ResetPanels(1) and ContactBack (i = 4) calls ResetPanels(5).
            int panel = i + 1;
            Add<Button>(backButtons[i]).onClick.AddListener(() => menu.ResetPanels(panel));
        }

        DialogueBoxController dialogue = Add<DialogueBoxController>("DialogueBox");
        dialogue.anim = dialogue.gameObject.AddComponent<Animator>();
        dialogue.dialogueText = dialogue.gameObject.AddComponent<Text>();
        // Order matters: the tests expect DisplayDialogue(1) to show the second entry and a
        // finished confirm to bring back the first.
        dialogue.message = new string[] { "Reset all ramps?", "Quit the game?", "Switch to hard difficulty?" };

        ContactScript contact = Add<ContactScript>("ContactScript");
        contact.email = "mailto:contact@example.com";
        contact.twitter = "https://example.com/twitter";
        contact.patreon = "https://example.com/patreon";

        ScrollbarScript scrollbar = Add<ScrollbarScript>("CreditsScroll");
        scrollbar.scroll = scrollbar.gameObject.AddComponent<Scrollbar>();
        MaskScript mask = Add<MaskScript>("CreditsMask");
        mask.mask = mask.gameObject.AddComponent<Mask>();
        // Built switched off; CreditsScrollResetsAndTheMaskIsOn expects it enabled once the first
        // frame has run.
        mask.mask.enabled = false;

        Add<DebugStuff>("DebugStuff");
        Add<TestingScript>("TestingScript");
        Add<GameManager>("GameManager");
    }

    /// <summary>
    /// The position is set before the parent, and the parent setter keeps world position, so x and
    /// y are world coordinates. For example, a SpawnPoint placed at x = 4 under a ramp at 0 keeps a
    /// local offset of 4, so a copy moved to x = 10 has its SpawnPoint at 14.
    /// </summary>
    static GameObject Place(string name, float x, float y, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        g.transform.parent = parent;
        return g;
    }

    // An inactive template; its copies are live.
    static GameObject Prefab(string name, float length, float y)
    {
        GameObject g = Place(name, 0, y, null);
        g.SetActive(false);
        // The box is length wide and one high and reaches right from the object's x, so a ramp of
        // length 4 at x = 10 covers 10 to 14.
        g.AddComponent<BoxCollider2D>().size = new Vector2(length, 1);
        g.AddComponent<PlatformDestroyer>();
        return g;
    }

    static PlatformController Ramp(string name, float length)
    {
        // Instantiate copies the SpawnPoint child and remaps spawnPoint into the copy. Each copied
        // ramp's spawnPoint therefore marks its own far end, where
        // RampsChainAheadAndWhatFallsBehindIsRemoved expects the next ramp to start.
        GameObject g = Prefab(name, length, 0);
        PlatformController ramp = g.AddComponent<PlatformController>();
        ramp.spawnPoint = Place("SpawnPoint", length, 0, g.transform).transform;
        return ramp;
    }

    static void BuildGameplay()
    {
        GameObject player = Place("Player", 0, 0, null);
        // The player is the only object given a Rigidbody2D. Contacts are only looked for from
        // boxes with a body, so only the player's overlaps with ramps and ground send
        // OnTriggerEnter2D.
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.initialSpeed = 5;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);

        GameObject camera = Place("MainCamera", 0, 0, null);
        camera.AddComponent<CameraController>();
        // Both points are camera children, so they move with it: GenerationPoint stays 30 ahead of
        // the camera and DestructionPoint 15 behind.
        Transform generationPoint = Place("GenerationPoint", 30, 0, camera.transform).transform;
        Place("DestructionPoint", -15, 0, camera.transform);

        LevelGenerator levels = Place("LevelGenerator", 0, 0, null).AddComponent<LevelGenerator>();
        // The tests expect the first ramp at x = 10.
        levels.initialSpawn = Place("InitialSpawn", 10, 0, null).transform;
        levels.nextSpawn = Place("NextSpawn", 0, 0, null).transform;
        levels.generationPoint = generationPoint;
        levels.baseRamps = new PlatformController[] { Ramp("ShortRamp", 4), Ramp("LongRamp", 8) };

        // Ground spans y -1 to 0 and the player 0 to 1. Overlap uses strict comparisons (0 < -1 +
        // 1 is false), so a player at y = 0 never touches the ground.
        TestPlatformGenerator ground = Place("GroundGenerator", -20, -1, null).AddComponent<TestPlatformGenerator>();
        ground.platform = Prefab("Ground", 10, -1);
        ground.generationPoint = generationPoint;

        TrickInputManager tricks = Add<TrickInputManager>("TrickInputManager");
        tricks.trickPanels = new[] { "Chooser", "Flip", "Grind", "Grab", "Other" }.Select(n =>
        {
            TrickPanelController panel = Add<TrickPanelController>(n);
            panel.anim = panel.gameObject.AddComponent<Animator>();
            panel.labelText = panel.gameObject.AddComponent<Text>();
            return panel;
        }).ToArray();
        tricks.rampMin = new int[] { 1, 3, 5, 7, 9 };
        tricks.rampMax = new int[] { 5, 8, 11, 14, 17 };
        // The chained assignment shares one array among the four fields, and likewise for the max
        // arrays below, so a test that changes flipMin[0] changes grindMin[0], grabMin[0] and
        // otherMin[0] as well.
        tricks.flipMin = tricks.grindMin = tricks.grabMin = tricks.otherMin = new int[] { 1, 2, 3, 4, 5 };
        tricks.flipMax = tricks.grindMax = tricks.grabMax = tricks.otherMax = new int[] { 5, 7, 9, 11, 13 };

        CanvasFixe fixer = Add<CanvasFixe>("TrickCanvas");
        fixer.canvas = fixer.gameObject.AddComponent<Canvas>();
    }

    /// <summary>
    /// Runs one typed line, then one frame (wait runs frames for that much game time).
    /// </summary>
    public static void Type(string line)
    {
        // The limit of 2 keeps everything after the verb as one argument, so "wait 0.5" gives verb
        // "wait" and argument "0.5". Extra spaces left in the argument are trimmed below.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1].Trim() : "";
        // A wait whose seconds do not parse falls through to the usage line and still runs one
        // frame.
        if (verb == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Frames run until the clock is within 0.0001 of the end, which absorbs float error in
            // frame * 0.02. Waits therefore end on a frame boundary: from 0.06, "wait 0.05" runs
            // frames until time is 0.12. A zero or negative wait runs no frame, and no extra frame
            // follows the loop.
            float end = Engine.time + seconds;
            while (Engine.time < end - 0.0001f)
            {
                Engine.RunFrame();
            }
            return;
        }
        if (verb == "look")
        {
            Look();
        }
        else if (verb == "key" || verb == "button")
        {
            // The press is stored as "key Escape" or "button Enter", the strings GetKeyDown and
            // GetButtonDown look for. It becomes down at the start of the RunFrame below, so only
            // that frame's Update sees it.
            Input.Press(verb + " " + argument);
        }
        else if (verb.Contains('.'))
        {
            // "MainMenuManager.OpenPanel 2" calls Click("MainMenuManager", "OpenPanel", "2");
            // anything after a second dot is ignored.
            Click(verb.Split('.')[0], verb.Split('.')[1], argument);
        }
        else if (verb != "")
        {
            // An empty line prints nothing and only runs the frame.
            Console.WriteLine("Type Type.Method [argument], key NAME, button NAME, wait SECONDS or look.");
        }
        Engine.RunFrame();
    }

    // A button's persistent call to a public method of the live script of that type.
    static void Click(string typeName, string methodName, string argument)
    {
        // GetType needs the full name, so this only finds types in the assembly that holds
        // StatsManager, and gives null for unknown names.
        Type type = typeof(StatsManager).Assembly.GetType(typeName);
        MethodInfo method = type?.GetMethod(methodName);
        // The type is only known at run time, so the generic FindObjectOfType is made and called
        // through reflection. It gives the first script of that type on an active object.
        object script = type == null ? null : typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        if (method == null || script == null)
        {
            Console.WriteLine("No live " + typeName + " with a public " + methodName + ".");
            return;
        }
        try
        {
            // Every parameter gets the same argument. int and float are parsed (invariant
            // culture), a Button is looked up by object name, and anything else receives the raw
            // string. A bad number throws inside the try and is reported.
            object[] arguments = method.GetParameters().Select(p =>
                p.ParameterType == typeof(int) ? int.Parse(argument) :
                p.ParameterType == typeof(float) ? float.Parse(argument, CultureInfo.InvariantCulture) :
                p.ParameterType == typeof(Button) ? GameObject.Find(argument)?.GetComponent<Button>() :
                (object)argument).ToArray();
            method.Invoke(script, arguments);
        }
        catch (Exception e)
        {
            // Invoke wraps the script's own exception, so it is unwrapped to report the real type
            // and message.
            Engine.Report(e is TargetInvocationException ? e.InnerException : e);
        }
    }

    static void Look()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name + ", time " + Engine.time.ToString("0.00", CultureInfo.InvariantCulture));
        // Each object has exactly one Transform, so this lists every active object once, in
        // creation order.
        foreach (GameObject g in Engine.Live<Transform>().Select(t => t.gameObject))
        {
            string line = g.GetComponent<Text>() != null ? " text=\"" + g.GetComponent<Text>().text + "\"" : "";
            line += g.GetComponent<Animator>() != null ? " anim=" + g.GetComponent<Animator>().lastTrigger : "";
            line += g.GetComponent<Button>() != null ? " interactable=" + g.GetComponent<Button>().interactable : "";
            line += g.GetComponent<Scrollbar>() != null ? " scroll=" + g.GetComponent<Scrollbar>().value : "";
            line += g.GetComponent<Mask>() != null ? " mask=" + (g.GetComponent<Mask>().enabled ? "on" : "off") : "";
            // Managers, which hold scripts and show nothing, are left out.
            if (line == "" && g.GetComponent<MonoBehaviour>() != null && g.GetComponent<Collider2D>() == null)
            {
                continue;
            }
            Console.WriteLine("  " + g.name + " x=" + g.transform.position.x.ToString("0.##", CultureInfo.InvariantCulture) + line);
        }
    }
}
