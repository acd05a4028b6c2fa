/*
 * Runs the game's screens as a global singleton: each State maps to one GUI object, and SetState
 * turns on only the one for the new state. It also holds the match data the other scripts read:
 * character IDs, difficulty, rounds won per player, the last round's winner and the round
 * durations. The flow goes menu, character select, first instructions (first play only), round
 * banner, game, then end of round, or end of match after two wins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum State { MENU, INSTRUCTION, FIRSTINSTRUCTION, CREDITS, SELECTPERSO, ROUND, GAME, ENDROUND, ENDGAME, STATS, COUNT};
public class StateMachine : MonoBehaviour
{
     /// <summary>
     /// Starting at COUNT, which no screen uses, lets the first SetState(MENU) pass the equality
     /// check.
     /// </summary>
     public State state = State.COUNT;
    
    public GameObject guiMenu;
    public GameObject guiInstruction;
    public GameObject guiFirstInstruction;
    public GameObject guiCredits;
    public GameObject guiSelectPerso;
    public GameObject guiRound;
    public GameObject guiGame;
    public GameObject guiEndRound;
    public GameObject guiEndGame;

    public GameObject guiStats;
    public GameObject[] modeles3DPersos;

    public static StateMachine instance;

    /// <summary>
    /// 0 means no character chosen; values 1–8 index modeles3DPersos after subtracting one.
    /// </summary>
    public int persoIDJ1;

    public int[] nbRoundWinJ1J2 = new int[2];
    public int persoIDJ2;

    public int difficulty;
    public Text persoJ1;
    public Text persoJ2;
    public int NumPlayerWinRound;

    public List<float> tempsRound;

    public bool firstplay= true;


    void Awake()
    {
        // A second StateMachine logs an error but still replaces the instance.
        if(instance != null)
            Debug.LogError("Double Singleton");
        instance=this;
    }
    

    // Start is called before the first frame update
    void Start()
    {
        SetState(State.MENU);
    }

    public void SetState(State newState)
    {
        // Re-entering the current state is ignored.
        if(newState!=state)
        {   
            guiMenu.SetActive(newState == State.MENU);
            guiInstruction.SetActive(newState == State.INSTRUCTION);
            guiFirstInstruction.SetActive(newState == State.FIRSTINSTRUCTION);
            guiEndGame.SetActive(newState==State.ENDGAME);
            guiEndRound.SetActive(newState==State.ENDROUND);
            guiCredits.SetActive(newState == State.CREDITS);
            guiGame.SetActive(newState == State.GAME);
            guiRound.SetActive(newState == State.ROUND);
            guiStats.SetActive(newState == State.STATS);
            guiSelectPerso.SetActive(newState == State.SELECTPERSO);
            state=newState;

        }
    }

    public void OnClickQuit()
    {   
        
        firstplay = true;
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {
        persoJ1.text = persoIDJ1.ToString();
        persoJ2.text = persoIDJ2.ToString();

    }

    /// <summary>
    /// The first pick goes to player 1, and a later pick of a different character goes to player 2;
    /// picking player 1's character again changes nothing. For example, Choix3 then Choix5 gives
    /// J1=3 and J2=5, because on the first click the second test fails once J1 is already 3.
    /// </summary>
    public void Choix1(){
        if (persoIDJ1 == 0){
            persoIDJ1 = 1;
        }
        if (persoIDJ1 !=0 && persoIDJ1 !=1 && persoIDJ2 == 0){
            persoIDJ2 = 1;
        }
    }

    public void Choix2(){
        if (persoIDJ1 == 0){
            persoIDJ1 = 2;
        }
        if (persoIDJ1 !=0 && persoIDJ1 !=2 && persoIDJ2 == 0){
            persoIDJ2 = 2;
        }
    }

    public void Choix3(){
        if (persoIDJ1 == 0){
            persoIDJ1 = 3;
        }
        if (persoIDJ1 !=0 && persoIDJ1 !=3 && persoIDJ2 == 0){
            persoIDJ2 = 3;
        }
    }

    public void Choix4(){
        if (persoIDJ1 == 0){
            persoIDJ1 = 4;
        }
        if (persoIDJ1 !=0 && persoIDJ1 !=4 && persoIDJ2 == 0){
            persoIDJ2 = 4;
        }
    }

    public void Choix5(){
        if (persoIDJ1 == 0){
            persoIDJ1 = 5;
        }
        if (persoIDJ1 !=0 && persoIDJ1 !=5 && persoIDJ2 == 0){
            persoIDJ2 = 5;
        }
    }

    public void Choix6(){
        if (persoIDJ1 == 0){
            persoIDJ1 = 6;
        }
        if (persoIDJ1 !=0 && persoIDJ1 !=6 && persoIDJ2 == 0){
            persoIDJ2 = 6;
        }
    }

    public void Choix7(){
        if (persoIDJ1 == 0){
            persoIDJ1 = 7;
        }
        if (persoIDJ1 !=0 && persoIDJ1 !=7 && persoIDJ2 == 0){
            persoIDJ2 = 7;
        }
    }

    public void Choix8(){
        if (persoIDJ1 == 0){
            persoIDJ1 = 8;
        }
        if (persoIDJ1 !=0 && persoIDJ1 !=8 && persoIDJ2 == 0){
            persoIDJ2 = 8;
        }
    }

    /// <summary>
    /// Button names match hole counts: difficulty 1, 2 and 3 make Level create 4, 6 and 9 holes.
    /// </summary>
    public void Bouton4(){
        difficulty = 1;
    }

    public void Bouton6(){
        difficulty = 2;
    }

    public void Bouton9(){
        difficulty = 3;
    }
    public void GotoMenu()
    {
        SetState(State.MENU);
        // Returning to the menu clears the picks, difficulty and score so a new match starts
        // fresh; tempsRound is left as it is.
        persoIDJ1 = 0;
        persoIDJ2 = 0;
        difficulty = 0;
        nbRoundWinJ1J2[0] = 0;
        nbRoundWinJ1J2[1] = 0;
        NumPlayerWinRound = 0;
    }

    public void GotoInstruction()
    {
        SetState(State.INSTRUCTION);
    }

    public void GotoFirstInstruction()
    {
        SetState(State.FIRSTINSTRUCTION);

    }

    public void GotoEndgame()
    {
        SetState(State.ENDGAME);
    }
    
    public void GotoEndround()
    {
        
        // NumPlayerWinRound must be 0 or 1. The first player to reach two wins ends the match: for
        // example, at 1–1 a round won by player 2 gives 1–2 and goes to ENDGAME.
        nbRoundWinJ1J2[NumPlayerWinRound] ++;
        if(nbRoundWinJ1J2[0]==2 || nbRoundWinJ1J2[1]==2)
        {    
            GotoEndgame();
            return;
        }
        SetState(State.ENDROUND);
    }

    public void GotoCredit()
    {
        SetState(State.CREDITS);
    }

    public void GotoGame()
    {
        SetState(State.GAME);
    }

    public void GotoRound()
    {
        // Nothing happens until both characters and a difficulty are chosen.
        if (persoIDJ1 != 0 && persoIDJ2!= 0 && difficulty != 0){
            // The first instruction screen clears firstplay and calls back here after its delay,
            // and that second call reaches ROUND.
            if (firstplay){
               GotoFirstInstruction();
                return;
            }
            SetState(State.ROUND);
        }
    }

    public void GotoStats()
    {
        SetState(State.STATS);
    }

    public void GotoSelecPerso()
    {
        SetState(State.SELECTPERSO);
    }

}
