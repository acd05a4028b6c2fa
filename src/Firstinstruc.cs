/*
 * Shows the first-play instructions for stay seconds, clears firstplay, then calls GotoRound,
 * which now proceeds to the round screen.
 */
using UnityEngine;

public class Firstinstruc : MonoBehaviour
{
    public float stay;
    private float alarm;
    public StateMachine instans;
    void OnEnable()
    {
        alarm = Time.time + stay; 
        instans.firstplay = false;    
    }
    // Update is called once per frame
    void Update()
    {
        if(Time.time>alarm)
            instans.GotoRound();
    }
}
