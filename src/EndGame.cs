using UnityEngine;
using UnityEngine.UI;

public class EndGame : MonoBehaviour
{
    public Text winner;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        // A match ends once either side reaches two wins, so a tie here needs equal counts, such
        // as both still at zero.
        if(StateMachine.instance.nbRoundWinJ1J2[0]==StateMachine.instance.nbRoundWinJ1J2[1])
        {
            winner.text = "Draw game";
        }
        else
        {
        if(StateMachine.instance.nbRoundWinJ1J2[1]<StateMachine.instance.nbRoundWinJ1J2[0])
            winner.text = "The Winner is Player 1 ";
        else
            winner.text = "The Winner is Player 2 ";
        }
    }
}
