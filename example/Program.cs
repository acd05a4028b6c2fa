// The example host: it does the part of Unity's scene and player. It lays out the objects the
// scene and its prefabs would hold, feeds frames, and turns typed lines into clicks and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the layout and the typed-line loop in static state, so Build must run before Run or Print.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each typed button or key advances the scene by one frame of this length. A wait S line runs
    /// S divided by it, rounded: wait 3.1 gives 155 frames, which is 3.1 s of Time.time.
    /// </summary>
    public const float FrameLength = 0.02f;
    /// <summary>
    /// Split on spaces, the key at index i strikes hole i, so q and 1 hit hole 0 and c and 9 hit
    /// hole 8. Print uses the same split to label the holes.
    /// </summary>
    public const string KeysJ1 = "q w e a s d z x c";
    public const string KeysJ2 = "1 2 3 4 5 6 7 8 9";
    /// <summary>
    /// Every Label lands here so Print can show it. Build clears the list first, so building again,
    /// as each test does, does not list the old labels.
    /// </summary>
    static readonly List<Text> texts = new List<Text>();

    public static void Main()
    {
        Build();
        // This first frame sends Start to every active behaviour before the first Print.
        Engine.Frame(FrameLength);
        Print();
        string line;
        // QuitRequested is checked before each read, so a quit stops the loop without reading the
        // next line.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Print();
        }
    }

    /// <summary>A StateMachine button, `wait S`, or a key pressed for one frame.</summary>
    public static void Run(string line)
    {
        // Runs of spaces give no empty words, and a blank line returns before any frame passes.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // Any public parameterless method declared on StateMachine itself counts as a button,
        // whether or not a panel lists it.
        MethodInfo button = typeof(StateMachine).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        // A bare wait with no number falls through to the button lookup and then to a key press.
        if (words[0] == "wait" && words.Length > 1)
        {
            // Parsed with invariant culture, so the decimal mark is always a dot. For example,
            // 0.16 / 0.02 gives 8 frames, and anything under 0.01 rounds to no frame at all. No
            // extra frame follows a wait.
            for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength); i > 0; i--)
                Engine.Frame(FrameLength);
            return;
        }
        if (button != null)
            button.Invoke(StateMachine.instance, null);
        else
            Engine.Press(words[0]);
        // Exactly one frame follows a button or key, so Update sees a pressed key once.
        Engine.Frame(FrameLength);
    }

    /// <summary>
    /// The state machine object is active, so StateMachine gets Awake and OnEnable inside
    /// AddComponent, before any field below is set; the fields are in place by its Start at the
    /// first frame. Panels are made inactive, so behaviours added to them wait until their panel is
    /// shown.
    /// </summary>
    public static StateMachine Build()
    {
        texts.Clear();
        // Prefab objects under this inactive root never get frames or collisions. A copy placed
        // elsewhere takes the child's own activeSelf, which is true, and runs.
        Transform prefabs = Make("prefabs", null, false).transform;
        StateMachine machine = Make("state machine", null).AddComponent<StateMachine>();
        // The second argument is only the text of the panel's buttons label, which Print shows.
        machine.guiMenu = Panel("menu", "GotoSelecPerso GotoInstruction GotoCredit GotoStats OnClickQuit");
        machine.guiInstruction = Panel("instructions", "GotoMenu");
        machine.guiFirstInstruction = Panel("first instructions", "wait");
        machine.guiCredits = Panel("credits", "GotoMenu");
        machine.guiSelectPerso = Panel("character choice", "Choix1 .. Choix8, Bouton4 Bouton6 Bouton9, GotoRound GotoMenu");
        machine.guiRound = Panel("round", "wait");
        machine.guiGame = Panel("game", "keys of player 1: " + KeysJ1 + ", of player 2: " + KeysJ2 + " (hole 0 to 8)");
        machine.guiEndRound = Panel("end of round", "GotoRound");
        machine.guiEndGame = Panel("end of game", "GotoMenu GotoStats");
        machine.guiStats = Panel("stats", "GotoMenu");
        machine.persoJ1 = Label(machine.guiSelectPerso, "character of player 1");
        machine.persoJ2 = Label(machine.guiSelectPerso, "character of player 2");
        machine.modeles3DPersos = Enumerable.Range(1, 8).Select(i => Make("character " + i, prefabs)).ToArray();
        machine.tempsRound = new List<float>();

        Firstinstruc first = machine.guiFirstInstruction.AddComponent<Firstinstruc>();
        // The first-instructions panel stays about this long: the tests still see it at 2.9 s and
        // find it gone at 3.1 s.
        first.stay = 3f;
        first.instans = machine;
        Round round = machine.guiRound.AddComponent<Round>();
        round.instans = machine;
        round.round = Label(machine.guiRound, "round");
        machine.guiEndRound.AddComponent<Endround>().gagnant = Label(machine.guiEndRound, "winner");
        machine.guiEndGame.AddComponent<EndGame>().winner = Label(machine.guiEndGame, "winner");
        machine.guiStats.AddComponent<Stats>().texteTemps = Label(machine.guiStats, "round times");

        Level level = machine.guiGame.AddComponent<Level>();
        level.holePrefab = Make("hole", prefabs);
        level.objectFixe = Make("fixed object", prefabs);
        level.canvas = Make("canvas", prefabs).AddComponent<Canvas>();
        GameObject creature = Make("creature", prefabs);
        Shader standard = Shader.Find("Standard");
        // A creature's type shows only as its material name, basic, gold or bad, which Print and
        // the tests read back.
        creature.AddComponent<Renderer>().material = new Material(standard) { name = "basic" };
        creature.AddComponent<Collider>();
        level.ennemiPrefab = creature.AddComponent<Ennemi2>();
        level.ennemiPrefab.matBasic = new Material(standard) { name = "basic" };
        level.ennemiPrefab.matGold = new Material(standard) { name = "gold" };
        level.ennemiPrefab.matBad = new Material(standard) { name = "bad" };
        level.player1 = MakePlayer(prefabs, 1, -5f, KeysJ1);
        level.player2 = MakePlayer(prefabs, 2, 5f, KeysJ2);
        return machine;
    }

    static Player MakePlayer(Transform prefabs, int numPlayer, float x, string keys)
    {
        GameObject gameObject = Make("player " + numPlayer, prefabs);
        gameObject.AddComponent<Collider>();
        Player player = gameObject.AddComponent<Player>();
        player.numPlayer = numPlayer;
        player.keyHoles = keys.Split(' ');
        player.positionInitial = new Vector3(x, 1f, 0f);
        // Each player gets its own shader, and a struck creature's material takes it; the tests
        // use this to tell who hit.
        player.shader = Shader.Find("player " + numPlayer);
        player.lifeBar = Make("life bar", prefabs).AddComponent<Image>();
        return player;
    }

    static GameObject Panel(string name, string buttons)
    {
        GameObject panel = Make(name, null, false);
        Label(panel, "buttons", buttons);
        return panel;
    }

    /// <summary>
    /// Text starts empty unless given, and Print skips empty texts, so labels stay hidden until a
    /// script fills them.
    /// </summary>
    static Text Label(GameObject panel, string name, string text = "")
    {
        Text label = Make(name, panel.transform).AddComponent<Text>();
        label.text = text;
        texts.Add(label);
        return label;
    }

    /// <summary>
    /// SetActive here never sends messages: a new object is already active, and switching it off
    /// sends nothing. Only later AddComponent or SetActive(true) calls wake behaviours.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>The state, the texts shown, and in a round the life bars and the creatures up.</summary>
    public static void Print()
    {
        Console.WriteLine("== " + StateMachine.instance.state + " (" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s)");
        // Only labels that are shown and not empty are printed. Blank-line breaks become a slash,
        // so each text stays on one line.
        foreach (Text text in texts.Where(t => t.gameObject.activeInHierarchy && t.text != ""))
            Console.WriteLine("   " + text.gameObject.name + ": " + text.text.Replace("\n\n", " / ").Trim());
        if (StateMachine.instance.state != State.GAME)
            return;
        // Level's object is the game panel, and the board is built as its direct children.
        foreach (Transform child in Level.instance.transform)
        {
            // This counter is reset for each child, so bars are numbered in their order under the
            // canvas.
            int numPlayer = 1;
            if (child.GetComponent<Canvas>() != null)
                foreach (Transform bar in child)
                    Console.WriteLine("   life bar of player " + numPlayer++ + ": " + bar.GetComponent<Image>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            Ennemi2 creature = child.GetComponent<Ennemi2>();
            // A creature counts as up while its y is above 0.
            if (creature != null && child.position.y > 0)
            {
                // Holes are matched on x and z only, since y changes as the creature rises. A
                // creature off every hole gives -1, and indexing the key lists with it throws.
                int hole = Level.instance.positionHoles.FindIndex(p => p.x == child.position.x && p.z == child.position.z);
                Console.WriteLine("   hole " + hole + ": " + creature.GetComponent<Renderer>().material.name + " creature " + creature.type2
                    + " (keys " + KeysJ1.Split(' ')[hole] + " / " + KeysJ2.Split(' ')[hole] + ")");
            }
        }
    }
}
