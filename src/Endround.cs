using UnityEngine;
using UnityEngine.UI;

public class Endround : MonoBehaviour
{
    public Text gagnant;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        // NumPlayerWinRound is zero-based, so 0 shows as PLAYER 1.
        gagnant.text = "PLAYER " +(StateMachine.instance.NumPlayerWinRound+1)+"\n\n WIN THIS ROUND \n\n BUT IT'S NOT OVER";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
