/*
 * Moves one player onto a hole for 0.2 s when its key is pressed, and shows lifeOtherPlayer as a
 * fill bar. Targets lower lifeOtherPlayer on contact. When it reaches zero, this player's number
 * is recorded as the round winner, the round time is logged and every child of the level is
 * destroyed, this player included.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public int numPlayer;
    public string[] keyHoles;
    public float lifeOtherPlayer=100;
    public float lifeOtherPlayerInit=100;
    public Shader shader;
    public Vector3 positionInitial;
    public bool allowToMove = true;
    private float alarm = -1f;

    public Vector4 color;

    public Canvas screen;

    public Image lifeBar;

    private Image barreVie;

    private float debutRound;
    // Start is called before the first frame update
    void Start()
    {   
    }

    void Awake()
    {
        barreVie = Instantiate(lifeBar,screen.transform);

        debutRound= Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        barreVie.fillAmount =  lifeOtherPlayer / lifeOtherPlayerInit;
        // Keys are read only while the player rests at its start position, so it can't jump again
        // until the 0.2 s return.
        if (transform.position == positionInitial && allowToMove)
        {
            
            for (int i = 0; i < keyHoles.Length; i++)
            {
                foreach (int tr in Level.instance.indiceHolesCreated)
                {
                    // Key i counts only if hole i exists at this difficulty.
                    if (Input.GetKeyDown(keyHoles[i]) && i == tr)
                    {
                        alarm = Time.time + 0.2f;
                        Vector3 destination = Level.instance.positionHoles[i];
                        destination.y++;
                        // A Lerp factor of 1 returns the destination, so the move is instant.
                        transform.position = Vector3.Lerp(positionInitial, destination, 1); 
                    }
                }
            }
        }
        if((alarm >0)&&(Time.time > alarm))
       {
           transform.position=positionInitial;
           alarm = -1f;
       }

       if(lifeOtherPlayer <= 0)
       {
           KillAll();
       }


    }

    private void KillAll()
    {
      // numPlayer 1 or 2 maps to win-array index 0 or 1.
      StateMachine.instance.NumPlayerWinRound = numPlayer-1;
      StateMachine.instance.GotoEndround();
      StateMachine.instance.tempsRound.Add(Time.time - debutRound);
      Debug.Log(StateMachine.instance.tempsRound);
      foreach(Transform child in Level.instance.transform)
      {
          Destroy(child.gameObject);
      }
    }
    
}
