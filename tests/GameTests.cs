/*
 * Runs xunit tests against the scenes that Scenes builds. The constructor sends Console output to
 * a StringWriter and calls Scenes.Start, so each test begins with MainMenu loaded and one frame
 * run. Tests call scripts directly or through Scenes.Type, move game time forward with Wait, and
 * then check Animator triggers, Text labels, positions and captured console lines. Play loads
 * Gameplay, runs an optional setup and lets ten seconds pass. Parallel runs are switched off
 * because the Console, Engine and the singletons are static and shared by all tests.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program's scenes afresh and drives them as the typed lines do.
public class GameTests
{
    /// <summary>
    /// xunit builds a new instance for each test, so each test captures only its own output.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Scenes.Start();
    }

    /// <summary>
    /// lastTrigger stays null until a script sets a trigger, so Assert.Null on it means that panel
    /// was never animated.
    /// </summary>
    static string Trigger(string name)
    {
        return GameObject.Find(name).GetComponent<Animator>().lastTrigger;
    }

    static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    static void Wait(float seconds)
    {
        // Invariant formatting matches the parser in Type; Wait(0.6f) types "wait 0.6", which runs
        // 30 frames of 0.02 s.
        Scenes.Type("wait " + seconds.ToString(CultureInfo.InvariantCulture));
    }

    // Loads Gameplay; setup runs once the scene is built, before the ride to the first ramp.
    static void Play(Action setup = null)
    {
        LoadingManager.manager.LoadLevel("Gameplay");
        Engine.RunFrame();
        setup?.Invoke();
        // Ten seconds is 500 frames of 0.02 s.
        Wait(10);
    }

    [Fact]
    public void MenuPanelsSlideAndReset()
    {
        // Panel 1 is Shop in the order Scenes builds, so Main slides out and Shop slides in.
        MainMenuManager.manager.OpenPanel(1);
        Assert.Equal("MiddleLeft", Trigger("Main"));
        Assert.Equal("RightMiddle", Trigger("Shop"));

        MainMenuManager.manager.SetPrevPanel(0);
        MainMenuManager.manager.ResetPanels(1);
        Assert.Equal("Idle", Trigger("Main"));
        Assert.Equal("Idle", Trigger("Shop"));

        MainMenuManager.manager.OpenCredits();
        Assert.Contains("Credits Opened", output.ToString());
    }

    [Fact]
    public void PanelNumbersOutsideTheMenuAndPanelsOpenedFromAbout()
    {
        // Only panels 0 to 5 exist, so 9 is expected to log an error and animate nothing.
        MainMenuManager.manager.OpenPanel(9);
        Assert.Contains("Error selecting panel.", output.ToString());
        Assert.Null(Trigger("Main"));

        // Panel 5 is Contact, and the test expects it to slide in from About rather than from
        // Main.
        MainMenuManager.manager.OpenPanel(5);
        Assert.Equal("MiddleLeft", Trigger("About"));
        Assert.Equal("RightMiddle", Trigger("Contact"));
        Assert.Null(Trigger("Main"));

        MainMenuManager.manager.SetPrevPanel(3);
        MainMenuManager.manager.ResetPanels(5);
        Assert.Equal("LeftMiddle", Trigger("About"));
        Assert.Equal("Idle", Trigger("Contact"));
    }

    [Fact]
    public void SwitchButtonStateFlipsEveryMainButton()
    {
        MainMenuManager.manager.SwitchButtonState();
        Assert.All(MainMenuManager.manager.mainButtons, b => Assert.False(b.interactable));
        MainMenuManager.manager.SwitchButtonState();
        Assert.All(MainMenuManager.manager.mainButtons, b => Assert.True(b.interactable));
    }

    [Fact]
    public void EscapeClicksTheBackButtonSetLast()
    {
        BackButtonHandler handler = UnityEngine.Object.FindObjectOfType<BackButtonHandler>();
        // The second call replaces the first, so Escape is expected to click OptionsBack, whose
        // listener calls ResetPanels(2), and to leave Shop unanimated.
        handler.SetBackButton(GameObject.Find("ShopBack").GetComponent<Button>());
        handler.SetBackButton(GameObject.Find("OptionsBack").GetComponent<Button>());
        MainMenuManager.manager.OpenPanel(2);

        Scenes.Type("key Escape");

        Assert.Equal("Idle", Trigger("Options"));
        Assert.Null(Trigger("Shop"));
    }

    [Fact]
    public void ConfirmingTheQuitDialogueQuits()
    {
        DialogueBoxController dialogue = UnityEngine.Object.FindObjectOfType<DialogueBoxController>();
        bool quit = false;
        // A named delegate lets the test unsubscribe; the static event would otherwise keep it
        // across later tests.
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;

        dialogue.DisplayDialogue(1);
        Assert.Equal("Quit the game?", Label("DialogueBox"));
        Assert.Equal("UpMiddle", Trigger("DialogueBox"));
        dialogue.ConfirmDialogue();

        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void ConfirmingOtherDialoguesHidesThemAndResetsTheTextHalfASecondLater()
    {
        DialogueBoxController dialogue = UnityEngine.Object.FindObjectOfType<DialogueBoxController>();
        // 5 is none of the three dialogue indexes, so confirming takes the error path but still
        // hides the box.
        dialogue.dialogueType = 5;
        dialogue.ConfirmDialogue();
        Assert.Contains("Error setting confirm dialogue", output.ToString());
        Assert.Equal("MiddleUp", Trigger("DialogueBox"));
        // Lets the pending text reset finish before the next dialogue opens.
        Wait(0.6f);

        dialogue.DisplayDialogue(2);
        Assert.Equal("UpMiddle", Trigger("DialogueBox"));
        dialogue.ConfirmDialogue();
        Assert.Equal("MiddleUp", Trigger("DialogueBox"));
        // These two waits bracket the half-second reset: the text is still unchanged after 0.48 s
        // and is back to the first message by 0.52 s.
        Wait(0.48f);
        Assert.Equal("Switch to hard difficulty?", Label("DialogueBox"));
        Wait(0.04f);
        Assert.Equal("Reset all ramps?", Label("DialogueBox"));
    }

    [Fact]
    public void ContactLinksOpenTheirAddresses()
    {
        ContactScript contact = UnityEngine.Object.FindObjectOfType<ContactScript>();
        contact.OpenTwitter();
        contact.OpenEmail();
        contact.OpenPatreon();
        // Substring(13) removes "Opening URL: ", and Trim drops a trailing carriage return; the
        // expected order is that of the three calls above.
        Assert.Equal(new[] { contact.twitter, contact.email, contact.patreon },
            output.ToString().Split('\n').Where(l => l.StartsWith("Opening URL: ")).Select(l => l.Substring(13).Trim()));
    }

    [Fact]
    public void CreditsScrollResetsAndTheMaskIsOn()
    {
        Assert.True(GameObject.Find("CreditsMask").GetComponent<Mask>().enabled);
        UnityEngine.Object.FindObjectOfType<ScrollbarScript>().ResetScroll();
        Assert.Equal(1, GameObject.Find("CreditsScroll").GetComponent<Scrollbar>().value);
    }

    [Fact]
    public void LoadLevelSwapsTheSceneAndStartsGameplayAfterTheDelay()
    {
        LoadingManager.manager.LoadLevel("Gameplay");
        Assert.NotNull(GameObject.Find("LoadingCamera"));
        // 0.1 s is five frames. The scene swap is expected within them, with StatsManager
        // surviving from MainMenu.
        Wait(0.1f);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.Contains("Loading Gameplay complete!", output.ToString());
        Assert.Null(GameObject.Find("Main"));
        Assert.NotNull(StatsManager.manager);

        Wait(1);
        Assert.Null(GameObject.Find("LoadingCamera"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingManager>());
        Assert.Same(CanvasFixe.fixer.canvas, TrickInputManager.manager.trickCanvas);

        // By now 2.9 s have passed since LoadLevel and the player is expected still at rest at x =
        // 0; by 3.1 s it should move at initialSpeed.
        Wait(1.8f);
        Assert.Equal(0, PlayerController.player.moveSpeed);
        Assert.Equal(0, PlayerController.player.transform.position.x);
        Wait(0.2f);
        Assert.Contains("Gameplay Started", output.ToString());
        Assert.Equal(PlayerController.player.initialSpeed, PlayerController.player.moveSpeed);
    }

    [Fact]
    public void AnEmptyLevelNameKeepsTheLoadingCameraOn()
    {
        LoadingManager.manager.LoadLevel("");
        Wait(2);
        Assert.Contains("Error, level name set incorrectly.", output.ToString());
        Assert.NotNull(GameObject.Find("LoadingCamera"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ThePlayerRidesAndTheCameraFollows()
    {
        LoadingManager.manager.LoadLevel("Gameplay");
        Wait(3.2f);
        Transform player = PlayerController.player.transform;
        Transform camera = UnityEngine.Object.FindObjectOfType<CameraController>().transform;
        float playerX = player.position.x, cameraX = camera.position.x;
        // Only y is set, yet x is expected to grow by initialSpeed 5 × 0.1 s = 0.5, and the camera
        // by the same distance.
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1);

        Wait(0.1f);
        Assert.Equal(playerX + 0.5f, player.position.x, 3);
        Assert.Equal(player.position.x - playerX, camera.position.x - cameraX, 3);
        Assert.Equal(1, player.GetComponent<Rigidbody2D>().velocity.y);

        PlayerController.player.StopPlayer();
        playerX = player.position.x;
        Wait(0.1f);
        // Exact equality holds because a stopped player moves by zero each frame.
        Assert.Equal(playerX, player.position.x);
        PlayerController.player.ResumePlayer();
        Wait(0.1f);
        Assert.True(player.position.x > playerX);
    }

    [Fact]
    public void RampsChainAheadAndWhatFallsBehindIsRemoved()
    {
        Play();
        PlatformController[] ramps = Engine.Live<PlatformController>().ToArray();
        // The first ramp copy is expected at InitialSpawn, x = 10, and each later one at its
        // predecessor's SpawnPoint.
        Assert.Equal(10, ramps[0].transform.position.x);
        for (int i = 1; i < ramps.Length; ++i)
        {
            Assert.Equal(ramps[i - 1].spawnPoint.position.x, ramps[i].transform.position.x);
        }
        Assert.True(ramps.Last().transform.position.x >= GameObject.Find("GenerationPoint").transform.position.x);

        // Live boxes with neither a ramp script nor a body are the ground copies, since the Ground
        // template is inactive. Zip pairs each piece with the one before it, expecting steps of
        // 10, the ground width.
        float[] ground = Engine.Live<BoxCollider2D>().Where(b => b.GetComponent<PlatformController>() == null && b.GetComponent<Rigidbody2D>() == null)
            .Select(b => b.transform.position.x).ToArray();
        Assert.All(ground.Skip(1).Zip(ground), pair => Assert.Equal(10, pair.First - pair.Second));
        Assert.All(Engine.Live<PlatformDestroyer>(), d => Assert.True(d.transform.position.x >= GameObject.Find("DestructionPoint").transform.position.x));
        Assert.True(ground[0] > -10);
    }

    [Fact]
    public void ReachingARampStopsThePlayerAndRollsItsLevel()
    {
        Play(() =>
        {
            StatsManager.manager.playerStats[0] = 1;
            // Setting min and max equal fixes the roll: the Random.Range stub returns min when max
            // is not above it, so the ramp number is 6, and the label is expected to show 6 + 1 =
            // 7.
            TrickInputManager.manager.rampMin[1] = 6;
            TrickInputManager.manager.rampMax[1] = 6;
        });
        PlatformController ramp = Engine.Live<PlatformController>()[0];
        Assert.Same(ramp, PlayerController.player.targetPlatform);
        Assert.Equal(0, PlayerController.player.moveSpeed);
        Assert.Equal(6, ramp.targetNum);
        Assert.Equal(6, TrickInputManager.manager.targetRampNumber);
        Assert.All(new[] { "Chooser", "Flip", "Grind", "Grab", "Other" }, n => Assert.Equal("Ramp Lvl: 7", Label(n)));

        TrickInputManager.manager.ClearLabel();
        Assert.Equal("Ramp Lvl: ", Label("Other"));
    }

    [Fact]
    public void ASucceededTrickGivesXPAndClosesItsPanel()
    {
        Play(() =>
        {
            // flipMin is the array shared by all four trick kinds, so this fixes the roll at 20
            // for every trick at index 0.
            TrickInputManager.manager.flipMin[0] = 20;
            TrickInputManager.manager.flipMax[0] = 20;
        });
        TrickInputManager.manager.SelectTrick(1);
        Assert.Equal("SlideLeft", Trigger("Chooser"));
        Assert.Equal("RightMiddle", Trigger("Flip"));

        TrickInputManager.manager.FlipTrick(0);
        Assert.Contains("Trick Succeeded!", output.ToString());
        Assert.True(StatsManager.manager.playerXP > 0);
        Assert.Equal("Idle", Trigger("Chooser"));
        Assert.Equal("Idle", Trigger("Flip"));
    }

    [Fact]
    public void AFailedOrMistypedTrickLeavesThePanelsAndPlayerAsTheyWere()
    {
        Play();
        TrickInputManager.manager.SelectTrick(7);
        Assert.Contains("Error: Trick Type set incorrectly", output.ToString());
        Assert.Null(Trigger("Chooser"));

        TrickInputManager.manager.SelectTrick(3);
        // The large negative modifier is expected to make the grab fail, leaving the XP at 0 and
        // both panels open.
        TrickInputManager.manager.debugModifier = -100;
        TrickInputManager.manager.GrabTrick(0);
        Engine.RunFrame();
        Assert.Contains("Trick Failed!", output.ToString());
        Assert.Equal(0, StatsManager.manager.playerXP);
        Assert.Equal("SlideLeft", Trigger("Chooser"));
        Assert.Equal("RightMiddle", Trigger("Grab"));
        Assert.Equal(0, PlayerController.player.moveSpeed);
    }

    [Fact]
    public void EachTrickAddsItsOwnSkill()
    {
        Play();
        TrickInputManager tricks = TrickInputManager.manager;
        // With ramp 50, only a skill of 100 is expected to pass, so each move must succeed only
        // when its own stat (flip 1, grind 2, grab 3, other 4) is set.
        tricks.targetRampNumber = 50;
        Action<int>[] moves = { tricks.FlipTrick, tricks.GrindTrick, tricks.GrabTrick, tricks.OtherTrick };
        for (int skill = 1; skill <= 4; ++skill)
        {
            StatsManager.manager.playerStats = new int[] { 0, 0, 0, 0, 0 };
            StatsManager.manager.playerStats[skill] = 100;
            for (int move = 0; move < 4; ++move)
            {
                output.GetStringBuilder().Clear();
                moves[move](0);
                Assert.Contains(move == skill - 1 ? "Trick Succeeded!" : "Trick Failed!", output.ToString());
            }
        }
    }

    [Fact]
    public void GiveXPRaisesTheLevelAtMostOncePerCall()
    {
        StatsManager stats = StatsManager.manager;
        // Each call gives 60 + 1 = 61 XP. After the first, 61 already reaches requirement 60 for
        // level 2, yet only level 1 is expected; after the second, 122 reaches 120 and level 2 is
        // expected.
        stats.playerXPMin[0] = stats.playerXPMax[0] = stats.playerXPRequirements[1] + 1;

        stats.GiveXP(0);
        Assert.Equal(1, stats.playerStats[0]);
        stats.GiveXP(0);
        Assert.Equal(2, stats.playerStats[0]);
    }

    [Fact]
    public void DebugHelpersLogTheSceneAndARandomNumber()
    {
        UnityEngine.Object.FindObjectOfType<DebugStuff>().CurrentLoaded();
        Assert.Contains("Currently Loaded Level: MainMenu", output.ToString());
        Assert.DoesNotContain("Num = ", output.ToString());
        // The press is down only during the frame Type runs, and the test expects its Update to
        // log the random number.
        Scenes.Type("button Enter");
        Assert.Contains("Num = ", output.ToString());
    }

    [Fact]
    public void ASecondSingletonDestroysItself()
    {
        // The test expects each second instance to find an existing singleton when it first runs
        // and destroy its own object, while the originals, including StatsManager carried over
        // from MainMenu, stay in place.
        new GameObject("SecondMenu").AddComponent<MainMenuManager>();
        Engine.RunFrame();
        Assert.Null(GameObject.Find("SecondMenu"));
        Play();
        new GameObject("SecondStats").AddComponent<StatsManager>();
        new GameObject("SecondTricks").AddComponent<TrickInputManager>();
        new GameObject("SecondStart").AddComponent<GameplayStartScript>();
        new GameObject("SecondPlayer").AddComponent<PlayerController>();
        new GameObject("SecondCanvas").AddComponent<CanvasFixe>();
        Engine.RunFrame();

        Assert.All(new[] { "SecondStats", "SecondTricks", "SecondStart", "SecondPlayer", "SecondCanvas" }, n => Assert.Null(GameObject.Find(n)));
        Assert.Equal("StatsManager", StatsManager.manager.gameObject.name);
        Assert.Equal("Player", PlayerController.player.gameObject.name);
    }
}
