/*
 * Drives the example scene the way a player would, through Program.Run and extra frames, and
 * checks panels, choices, the board and the scores. Engine, Time and StateMachine.instance are
 * static, so the constructor resets them before Program.Build lays out a new scene and runs one
 * frame, as Main does. A fixed Random seed makes the creature draws repeat between runs. The
 * helpers read the board as the direct children of Level.instance and map creatures to holes by
 * their x and z.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test lays out the example's scene anew and plays it through Program.Run, as a player types.
public class GameTests
{
    readonly StateMachine machine;

    public GameTests()
    {
        Engine.Reset();
        // StateMachine.instance is static and would otherwise still hold the previous test's
        // machine, which Run and Print use.
        StateMachine.instance = null;
        UnityEngine.Random.InitState(7);
        machine = Program.Build();
        Engine.Frame(Program.FrameLength);
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    static void WaitFor(Func<bool> condition)
    {
        // The condition is checked before each frame, so a condition already true costs no frame.
        // The cap of 20000 frames is 400 s of game time.
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < 20000, "waited too long");
            Engine.Frame(Program.FrameLength);
        }
    }

    /// <summary>
    /// Trace: the two picks and the difficulty come first, then GotoRound shows the first
    /// instructions for about 3 s and the round screen for about 2 s. Each button line adds a
    /// frame, so the game panel is up when this returns.
    /// </summary>
    static void StartGame(string difficulty = "Bouton4") => Run("GotoSelecPerso", "Choix1", "Choix2", difficulty, "GotoRound", "wait 3.1", "wait 2.1");

    static T[] OnBoard<T>() => Level.instance.transform.Cast<Transform>().Select(t => t.GetComponent<T>()).Where(c => c != null).ToArray();

    static Transform[] Named(string name) => Level.instance.transform.Cast<Transform>().Where(t => t.gameObject.name == name).ToArray();

    static Player Player(int numPlayer) => OnBoard<Player>().Single(p => p.numPlayer == numPlayer);

    /// <summary>
    /// For example, Key(2, 4) is 5, the fifth word of KeysJ2.
    /// </summary>
    static string Key(int numPlayer, int hole) => (numPlayer == 1 ? Program.KeysJ1 : Program.KeysJ2).Split(' ')[hole];

    /// <summary>
    /// Gives -1 when the creature stands on no hole.
    /// </summary>
    static int HoleOf(Ennemi2 creature) => Level.instance.positionHoles.FindIndex(p => p.x == creature.transform.position.x && p.z == creature.transform.position.z);

    /// <summary>
    /// Reading material gives the renderer its own copy, which keeps the name.
    /// </summary>
    static string MaterialOf(Ennemi2 creature) => creature.GetComponent<Renderer>().material.name;

    GameObject[] Panels => new[] { machine.guiMenu, machine.guiInstruction, machine.guiFirstInstruction, machine.guiCredits, machine.guiSelectPerso,
        machine.guiRound, machine.guiGame, machine.guiEndRound, machine.guiEndGame, machine.guiStats };

    /// <summary>
    /// Compares activeSelf, so exactly the given panel is switched on and all nine others are off.
    /// </summary>
    void OnlyShown(GameObject panel) => Assert.Equal(new[] { panel }, Panels.Where(p => p.activeSelf));

    void WinRound(int numPlayer)
    {
        // Setting a player's lifeOtherPlayer to 0 makes that player the round's winner after one
        // frame, as RoundEnd shows with PLAYER 2.
        Player(numPlayer).lifeOtherPlayer = 0;
        Run("wait 0.02");
    }

    [Fact]
    public void Start_ShowsOnlyTheMenu() => OnlyShown(machine.guiMenu);

    [Fact]
    public void Screens_ShowOnlyTheirPanel_AndTheMenuClearsTheChoicesAndWins()
    {
        foreach ((string button, GameObject panel) in new[] { ("GotoInstruction", machine.guiInstruction), ("GotoCredit", machine.guiCredits),
            ("GotoStats", machine.guiStats), ("GotoSelecPerso", machine.guiSelectPerso) })
        {
            Run(button);
            OnlyShown(panel);
        }
        StartGame();
        WinRound(2);
        Run("GotoMenu");
        OnlyShown(machine.guiMenu);
        // The menu clears both picks, the difficulty and both win counts.
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { machine.persoIDJ1, machine.persoIDJ2, machine.difficulty, machine.nbRoundWinJ1J2[0], machine.nbRoundWinJ1J2[1] });
    }

    [Fact]
    public void Characters_GoToPlayer1ThenPlayer2_AndShow()
    {
        Run("GotoSelecPerso", "Choix3", "Choix3", "Choix5");
        // The first pick stays with player 1, and the last lands on player 2.
        Assert.Equal((3, 5), (machine.persoIDJ1, machine.persoIDJ2));
        Assert.Equal(("3", "5"), (machine.persoJ1.text, machine.persoJ2.text));
    }

    [Fact]
    public void Difficulty_GivesFourSixOrNineHolesOnTheGrid()
    {
        Level level = machine.guiGame.GetComponent<Level>();
        foreach ((string button, int holes) in new[] { ("Bouton4", 4), ("Bouton9", 9), ("Bouton6", 6) })
        {
            Run(button);
            Assert.Equal(holes, level.ListeTrousACreer(machine.difficulty).Length);
        }
        StartGame("Bouton6");
        // Six holes, with x in -2, 0, 2 and z in -2, 0, listed x first.
        Assert.Equal(new[] { (-2f, -2f), (-2f, 0f), (0f, -2f), (0f, 0f), (2f, -2f), (2f, 0f) }, Named("hole").Select(t => (t.position.x, t.position.z)));
    }

    [Fact]
    public void MatchStart_ShowsTheFirstInstructionsForTheirTime()
    {
        Run("GotoSelecPerso", "Choix1", "Choix2", "Bouton4", "GotoRound");
        OnlyShown(machine.guiFirstInstruction);
        // At 2.9 s the instructions are still up; at 3.1 s the round screen shows, so the panel
        // lasts between the two.
        Run("wait 2.9");
        OnlyShown(machine.guiFirstInstruction);
        Run("wait 0.2");
        OnlyShown(machine.guiRound);
    }

    [Fact]
    public void RoundScreen_ShowsTheRoundNumber_ThenTheGame()
    {
        Run("GotoSelecPerso", "Choix1", "Choix2", "Bouton4", "GotoRound", "wait 3.1");
        Assert.Equal("ROUND 1", machine.guiRound.GetComponent<Round>().round.text);
        // The round screen needs between 1.9 s and 2.1 s before the game shows.
        Run("wait 1.9");
        OnlyShown(machine.guiRound);
        Run("wait 0.2");
        OnlyShown(machine.guiGame);
    }

    [Fact]
    public void Level_HoldsHolesCreaturesPlayersBarsAndModels()
    {
        StartGame();
        Level level = Level.instance;
        Assert.Equal(4, Named("hole").Length);
        // There is one creature per created hole, in the order of indiceHolesCreated.
        Assert.Equal(level.indiceHolesCreated, OnBoard<Ennemi2>().Select(HoleOf));
        Assert.Equal(new Vector3(-5, 1, 0), Player(1).transform.position);
        Assert.Equal(new Vector3(5, 1, 0), Player(2).transform.position);
        // There is one life bar Image per player under the single canvas.
        Assert.Equal(2, OnBoard<Canvas>().Single().transform.Cast<Transform>().Count(t => t.GetComponent<UnityEngine.UI.Image>() != null));
        Assert.Single(Named("fixed object"));
        // Only the picked models, 1 and 2, are placed on the board.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { "character 1", "character 2", "character 3" }.Select(n => Named(n).Length));
    }

    [Fact]
    public void Creature_TakesATypeRisesStaysSinksAndTakesATypeAgain()
    {
        StartGame();
        Ennemi2 creature = OnBoard<Ennemi2>()[0];
        string[] types = { "basic", "gold", "bad" };
        Assert.Contains(MaterialOf(creature), types);
        WaitFor(() => creature.type2 == Type2.STAY);
        Assert.True(creature.transform.position.y >= creature.upPosition);
        WaitFor(() => creature.type2 == Type2.CHANGETYPE);
        Assert.True(creature.transform.position.y <= creature.downPosition);
        // Giving the creature player 1's shader marks it as struck. One frame later it is BOT
        // again, with the Standard shader and one of the three materials.
        creature.GetComponent<Renderer>().material.shader = Player(1).shader;
        Run("wait 0.02");
        Assert.Equal(Type2.BOT, creature.type2);
        Assert.Equal("Standard", creature.GetComponent<Renderer>().material.shader.name);
        Assert.Contains(MaterialOf(creature), types);
    }

    [Fact]
    public void Strike_JumpsAboveTheHole_AndReturns()
    {
        StartGame();
        Player player = Player(1);
        int hole = Level.instance.indiceHolesCreated[0];
        Run(Key(1, hole));
        // The strike puts the player 1 unit above the hole in the frame of the key. After 0.18 s
        // in all the player is still away, and by 0.24 s it is back home.
        Assert.Equal(Level.instance.positionHoles[hole] + new Vector3(0, 1, 0), player.transform.position);
        Run("wait 0.16");
        Assert.NotEqual(player.positionInitial, player.transform.position);
        Run("wait 0.06");
        Assert.Equal(player.positionInitial, player.transform.position);
    }

    [Fact]
    public void Hit_DrainsTheRival_MarksTheCreature_AndSendsItDown()
    {
        StartGame();
        Ennemi2 creature = null;
        WaitFor(() => (creature = OnBoard<Ennemi2>().FirstOrDefault(e => e.type2 == Type2.STAY && MaterialOf(e) == "basic")) != null);
        Run(Key(1, HoleOf(creature)), "wait 0.02");
        // A basic creature takes 5 from the rival's 100, and the first bar then shows 0.95.
        Assert.Equal(95, Player(1).lifeOtherPlayer);
        Assert.Equal(0.95f, OnBoard<Canvas>().Single().transform.Cast<Transform>().First().GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Assert.Equal(Player(1).shader, creature.GetComponent<Renderer>().material.shader);
        // A struck creature takes the striker's shader and goes down.
        Assert.Equal(Type2.GETDOWN, creature.type2);
    }

    [Fact]
    public void RoundEnd_ShowsTheWinner_RecordsTheTime_ClearsTheBoard()
    {
        StartGame();
        WinRound(2);
        OnlyShown(machine.guiEndRound);
        Assert.StartsWith("PLAYER 2\n", machine.guiEndRound.GetComponent<Endround>().gagnant.text);
        // One round time is recorded, and every board object is removed from the game panel.
        Assert.Single(machine.tempsRound);
        Assert.Empty(Level.instance.transform.Cast<Transform>());
        Run("GotoRound");
        Assert.Equal("ROUND 2", machine.guiRound.GetComponent<Round>().round.text);
    }

    [Fact]
    public void MatchEnd_AfterTwoRoundsWon_ShowsTheWinner()
    {
        StartGame();
        WinRound(1);
        // The first instructions come only once per match, so 2.1 s of round screen lead into
        // round 2.
        Run("GotoRound", "wait 2.1");
        WinRound(1);
        OnlyShown(machine.guiEndGame);
        Assert.Equal("The Winner is Player 1 ", machine.guiEndGame.GetComponent<EndGame>().winner.text);
    }

    [Fact]
    public void Stats_ListTheRoundTimes_EvenAfterAnEarlierOpening()
    {
        Run("GotoStats", "GotoMenu");
        StartGame();
        Run("wait 1");
        WinRound(1);
        Run("GotoStats");
        // Both sides format with the current culture, so the decimal mark matches whatever it is.
        Assert.Equal("Round 1:    " + machine.tempsRound[0].ToString("0.0") + " s \n\n", machine.guiStats.GetComponent<Stats>().texteTemps.text);
        // The time is about 1 s of waiting plus the frames of the last screens and of WinRound.
        Assert.InRange(machine.tempsRound[0], 1f, 1.3f);
    }

    [Fact]
    public void Quit_SetsFirstPlayBack_AndTheExampleStops()
    {
        // Main builds its own scene, so the one from the constructor is cleared first.
        Engine.Reset();
        StateMachine.instance = null;
        TextWriter console = Console.Out;
        // OnClickQuit sets QuitRequested, so Main stops before reading GotoMenu, and the state
        // stays at the first instructions.
        Console.SetIn(new StringReader("GotoSelecPerso\nChoix1\nChoix2\nBouton4\nGotoRound\nOnClickQuit\nGotoMenu\n"));
        // Print output goes to a throwaway writer, and the console is put back afterwards.
        Console.SetOut(new StringWriter());
        Program.Main();
        Console.SetOut(console);
        Assert.True(StateMachine.instance.firstplay);
        Assert.Equal(State.FIRSTINSTRUCTION, StateMachine.instance.state);
    }

    [Fact]
    public void RoundStart_NeedsBothCharactersAndADifficulty_AndShowsFirstInstructionsOnce()
    {
        // Each GotoRound before both picks and a difficulty leaves the choice panel up.
        Run("GotoSelecPerso", "GotoRound", "Choix1", "GotoRound", "Choix2", "GotoRound");
        OnlyShown(machine.guiSelectPerso);
        Run("Bouton4", "GotoRound");
        OnlyShown(machine.guiFirstInstruction);
        // A second match skips the first instructions and goes straight to the round screen.
        Run("wait 3.1", "GotoMenu", "GotoSelecPerso", "Choix1", "Choix2", "Bouton4", "GotoRound");
        OnlyShown(machine.guiRound);
    }

    [Fact]
    public void Strikes_MissHolesNotCreatedAndCreaturesGoingDown_AndScoreByType()
    {
        StartGame();
        Player player = Player(1);
        // Hole 0 is not among the created holes here, so its key leaves player 1 in place.
        Run(Key(1, 0));
        Assert.Equal(player.positionInitial, player.transform.position);
        Ennemi2 creature = null;
        WaitFor(() => (creature = OnBoard<Ennemi2>().FirstOrDefault(e => e.type2 == Type2.GETDOWN)) != null);
        // A creature going down is missed: the player jumps, but the rival keeps 100.
        Run(Key(1, HoleOf(creature)));
        Assert.NotEqual(player.positionInitial, player.transform.position);
        Assert.Equal(100, player.lifeOtherPlayer);
        foreach ((string type, float points) in new[] { ("bad", -15f), ("gold", 15f) })
        {
            float before = player.lifeOtherPlayer;
            // Also waits for the previous jump to end, so the key starts a fresh strike.
            WaitFor(() => player.transform.position == player.positionInitial
                && (creature = OnBoard<Ennemi2>().FirstOrDefault(e => e.type2 == Type2.STAY && MaterialOf(e) == type)) != null);
            Run(Key(1, HoleOf(creature)));
            Assert.Equal(before - points, player.lifeOtherPlayer);
        }
    }
}
