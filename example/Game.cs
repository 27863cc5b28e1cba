// The start: does Unity's part for the scripts in src/ on the stand-in engine. It builds the level's objects
// for every build index, loads build index 0, then plays the commands read from standard input, a line each,
// and prints what the screen would show after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build reassigns every one of these fields on each scene load, so they refer to the objects of
/// the current scene.
/// </summary>
public static class Game
{
    // What the status line shows, found anew each time the level is built.
    public static GameObject[] canvases, arrows;
    public static GameObject confetti, accuracyBar;
    public static Text hitText, fpsText;
    public static TextMeshProUGUI perfectCounterText;
    public static Transform player;
    public static CinemachineVirtualCamera virtualCamera;

    /// <summary>
    /// Prints the status once after opening, then one line per input line until ReadLine returns
    /// null at the end of input. An unknown command prints only the error line, without the status.
    /// </summary>
    public static void Main()
    {
        Open();
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Play(line) ? Status() : "unknown command: " + line);
        }
    }

    // Registers the level for every build index, loads build index 0 and runs its first frame.
    public static void Open()
    {
        // The builder must be set before the first frame. LoadScene only queues the index; the
        // Frame below does the load, calls Build, sends Awake, and then runs Start and Update for
        // the new scripts in that same frame.
        SceneManager.sceneBuilder = Build;
        SceneManager.LoadScene(0);
        PlayerLoop.Frame();
    }

    // Plays one command; false for an unknown one, which changes nothing.
    public static bool Play(string command)
    {
        // Runs of spaces collapse, so "  wait   5 " gives two words. An empty line gives no words
        // and is rejected by the check below before words[0] is read.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // Accepts one word, or exactly "wait N" with N a non-negative integer. For a one-word
        // command the check stops early and frames stays 1. So "wait 3" runs three frames and
        // "wait 0" runs none, while "wait -1", "wait x" and "click 2" are unknown.
        if (words.Length != 1 && !(words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out frames) && frames >= 0))
        {
            return false;
        }
        switch (words[0])
        {
            // The button is down only for the frame run below, because Frame releases it at its
            // end.
            case "click":
                Input.PressMouseButton(0);
                break;
            case "centre":
            case "inner":
            case "outer":
                // As the accuracy bar's animation event sends it.
                accuracyBar.SendMessage(char.ToUpper(words[0][0]) + words[0].Substring(1));
                // Returns before the frame loop, so choosing a ring runs no frame and takes effect
                // in whatever frames the next command runs.
                return true;
            // A bare "wait" passes the word check but fails this guard and falls to default.
            case "wait" when words.Length == 2:
                break;
            // If a button queues a scene load through SceneManager, the load happens at the start
            // of the frame run below, so the status printed afterwards already shows the new
            // scene.
            case "next":
                GameManager.instance.NextLevelButton();
                break;
            case "restart":
                GameManager.instance.RestartButton();
                break;
            default:
                return false;
        }
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Frame();
        }
        return true;
    }

    public static string Status()
    {
        // An empty hit text still adds its label, giving "hit " and then the separator, as in
        // "scene 0 | shown GameStart AccuracyBar | hit  | ...".
        var parts = new List<string>
        {
            "scene " + SceneManager.GetActiveScene().buildIndex,
            "shown " + string.Join(" ", canvases.Where(canvas => canvas.activeInHierarchy).Select(canvas => canvas.name)),
            "hit " + hitText.text,
        };
        // activeInHierarchy also checks the LiveGame parent, so the counter is left out whenever
        // that canvas is hidden.
        if (perfectCounterText.gameObject.activeInHierarchy)
        {
            parts.Add("perfect " + perfectCounterText.text);
        }
        parts.Add(fpsText.text);
        // The invariant culture keeps a dot as the decimal separator, as in "x -3.00".
        parts.Add("x " + player.position.x.ToString("F2", CultureInfo.InvariantCulture));
        // With no look target the null-conditional gives null, and the part reads "look ".
        parts.Add("look " + virtualCamera.m_LookAt?.name);
        // Only arrows taken out from under the Arrows holder are listed. Child 1 is the shaft
        // because Build makes the sphere first.
        foreach (GameObject arrow in arrows.Where(arrow => arrow.transform.parent == null))
        {
            Transform shaft = arrow.transform.GetChild(1);
            parts.Add(arrow.name + " " + shaft.position + (shaft.GetComponent<Rigidbody>().isKinematic ? " stuck" : ""));
        }
        // activeSelf ignores the parents, so the confetti is reported by its own flag even if
        // Front or Player is inactive.
        if (confetti.activeSelf)
        {
            parts.Add("confetti");
        }
        return string.Join(" | ", parts);
    }

    // The same level for every build index, in the order of Awake and Start.
    private static void Build(int buildIndex)
    {
        // GameManager is created first, so its Awake and Start run ahead of every other script's.
        var gameManager = Make("GameManager").AddComponent<GameManager>();

        GameObject ui = Make("UI");
        var uiManager = ui.AddComponent<UIManager>();
        GameObject gameStart = Make("GameStart", ui), liveGame = Make("LiveGame", ui);
        GameObject hit = Make("HitText", liveGame), perfectCounter = Make("PerfectCounter", liveGame);
        hitText = hit.AddComponent<Text>();
        perfectCounterText = perfectCounter.AddComponent<TextMeshProUGUI>();
        GameObject gameOver = Make("GameOver", ui);
        accuracyBar = Make("AccuracyBar", ui);
        accuracyBar.AddComponent<RingPosition>();
        fpsText = Make("FPS", ui).AddComponent<Text>();
        // This order is the order of the names in the "shown" part of the status.
        canvases = new[] { gameStart, liveGame, gameOver, accuracyBar };
        Set(gameManager, ("fpsText", fpsText));
        // The serialized references are filled before any Awake, because LoadPending sends Awake
        // only after Build returns.
        Set(uiManager, ("accuracyBarCanvas", accuracyBar), ("liveGameCanvas", liveGame), ("gameOverCanvas", gameOver),
            ("gameStartCanvas", gameStart), ("perfectCounterGO", perfectCounter),
            ("perfectCounterAnim", perfectCounter.AddComponent<Animator>()), ("perfectCounterText", perfectCounterText),
            ("hitText", hitText), ("hitTextAnim", hit.AddComponent<Animator>()),
            ("winHitTextStrings", new[] { "Perfect!", "Bullseye!", "Great!" }), ("loseHitTextStrings", new[] { "Miss!", "Too wide!" }));

        GameObject camera = Make("Camera");
        virtualCamera = camera.AddComponent<CinemachineVirtualCamera>();
        camera.AddComponent<ChangeCameraTarget>();

        GameObject playerObject = Make("Player");
        player = playerObject.transform;
        playerObject.AddComponent<Move>();
        var playerAnim = playerObject.AddComponent<Animator>();
        GameObject launcherObject = Make("Launcher", playerObject, 0, 1.5f, 0);
        var launcher = launcherObject.AddComponent<ArrowLauncher>();
        launcher.ArrowLauncherGO = Make("Arrows", launcherObject);
        arrows = new GameObject[5];
        for (int i = 0; i < arrows.Length; i++)
        {
            // Each arrow gets Sphere as child 0 and Shaft as child 1, and each shaft gets Trail as
            // child 0 and Star as child 1. Status and the tests find them by these indices.
            arrows[i] = Make("Arrow " + i, launcher.ArrowLauncherGO);
            GameObject sphere = Make("Sphere", arrows[i]), shaft = Make("Shaft", arrows[i], tag: "Arrow");
            // Neither body is kinematic and Body turns gravity off, so the stub physics moves them
            // only by their velocity.
            Body(sphere, false);
            Body(shaft, false);
            Box(shaft, 0.2f, 0.2f, 0.2f);
            Set(shaft.AddComponent<Arrow>(), ("directionSphere", sphere.transform));
            Make("Trail", shaft);
            Make("Star", shaft);
        }
        Set(launcher, ("height", 3f), ("rotationDamping", 5f), ("playerAnim", playerAnim),
            ("bowAnim", launcherObject.AddComponent<Animator>()), ("arrow", arrows));
        // Front sits 5 units ahead along -x with a kinematic 1x2x1 box. The physics step does not
        // move kinematic bodies, but they still take part in the overlap checks.
        GameObject front = Make("Front", playerObject, -5, 1, 0);
        front.AddComponent<FrontCollider>();
        Box(front, 1, 2, 1);
        Body(front, true);
        confetti = Make("Confetti", front);
        // Back is tagged "Back" and sits at the player's origin, 5 units behind Front.
        GameObject back = Make("Back", playerObject, 0, 1, 0, "Back");
        Box(back, 1, 2, 1);
        Body(back, true);

        GameObject targets = Make("Targets");
        targets.AddComponent<TargetSwitcher>();
        for (int i = 0; i < 3; i++)
        {
            // Targets stand 15 units apart along -x: i = 0, 1, 2 gives x = -15, -30, -45, each 2
            // units up.
            GameObject target = Make("Target " + i, targets, -15 * (i + 1), 2, 0, "Target");
            Box(target, 0.5f, 2.5f, 2.5f);
            var meshRenderer = target.AddComponent<MeshRenderer>();
            var nextTargetCall = target.AddComponent<NextTargetCall>();
            // The child order Middle 0, Star 1, Outer 2, Light 3, Broken 4 is what the tests index
            // into.
            Make("Middle", target);
            Points(Make("Star", target), (0, 0.6f, 0.6f), (0, 0.6f, -0.6f), (0, -0.6f, 0.6f), (0, -0.6f, -0.6f), (0, 0.8f, 0));
            Points(Make("Outer", target), (0, -2, 4), (0, -2, -4), (1, -2, 3.5f), (-1, -2, -3.5f), (0.5f, -2, 4.5f));
            Make("Light", target);
            Set(nextTargetCall, ("targetMeshRenderer", meshRenderer), ("BrokenTarget", Make("Broken", target)));
        }

        // A slab 1 unit thick centred at y = -0.5, so its top face is at y = 0.
        Box(Make("Ground", null, 0, -0.5f, 0, "Ground"), 1000, 1, 1000);
    }

    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var created = new GameObject(name) { tag = tag };
        // The parent is set before localPosition, so x, y and z are relative to that parent; with
        // a null parent they are world coordinates.
        created.transform.parent = parent?.transform;
        created.transform.localPosition = new Vector3(x, y, z);
        return created;
    }

    private static void Points(GameObject group, params (float x, float y, float z)[] points)
    {
        foreach ((float x, float y, float z) in points)
        {
            Make("Point", group, x, y, z);
        }
    }

    private static void Box(GameObject owner, float x, float y, float z) => owner.AddComponent<BoxCollider>().size = new Vector3(x, y, z);

    private static void Body(GameObject owner, bool kinematic)
    {
        var body = owner.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.isKinematic = kinematic;
    }

    // Sets private [SerializeField] fields, as Unity's scene loading does.
    private static void Set(object script, params (string field, object value)[] fields)
    {
        foreach ((string field, object value) in fields)
        {
            // Only non-public instance fields declared on the script's own type are found. For a
            // misspelt name GetField gives null and SetValue then throws NullReferenceException,
            // and a value of the wrong type makes SetValue throw ArgumentException.
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        }
    }
}
