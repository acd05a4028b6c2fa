/*
 * Shows the round number, counted as rounds won by both players plus one, for two seconds and then
 * switches to the game state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Round : MonoBehaviour
{
    private float alarm; 
    public StateMachine instans;
    public Text round;
    private string nb;
    private int nbround;
    void OnEnable()
    {
        alarm = Time.time + 2f;
        // After a score of 1–0 this gives round 2.
        nbround= instans.nbRoundWinJ1J2[0]+instans.nbRoundWinJ1J2[1]+1;
        nb= nbround.ToString();
        round.text = "ROUND " + nb;
    }
    
    // Update is called once per frame
    void Update()
    {
        if(Time.time>alarm)
            instans.GotoGame();
    }
}
