using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stats : MonoBehaviour
{   
    public List<float> timesRounds;

    public Text texteTemps;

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
        // Rebuilt each time the panel opens, so times added since the last opening appear.
        timesRounds= StateMachine.instance.tempsRound;
        texteTemps.text = "";
        for (int i = 0; i < timesRounds.Count ; i++)
        {
            // Times are shown to one decimal, e.g. 12.34 becomes "12.3 s".
            texteTemps.text += "Round " + (i+1) + ":    " + timesRounds[i].ToString("0.0") + " s \n\n";
        }
    }
}
