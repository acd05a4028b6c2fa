/*
 * Drives one pop-up target through a loop of states: pick a kind, wait a random time, rise, stay
 * up, sink, then pick again. The kind sets the points, speed, time up and material. A trigger hit
 * while rising or up takes the points off the hitting Player's lifeOtherPlayer and sends the
 * target back down. The alarm fields use -1 as "not set", so each waiting state arms its alarm on
 * its first frame and fires on a later one.
 */
using UnityEngine;

public enum Type2 { STAY, GETUP, GETDOWN, BOT, CHANGETYPE, COUNT };

public class Ennemi2 : MonoBehaviour
{
    private int points = 5;
    private float speed = 2f;
    private float timeStay = 3f;
    private float timeBot = 3f;
    public Type2 type2;

    public float upPosition = 0.2f;
    public float downPosition = -2f;
    public float alarmStay = -1f;
    public float alarmBot = -1f;

    public Shader shaderbase;

    public Material matBasic;
    public Material matGold;
    public Material matBad;

    void Awake()
    {
        // Starting in CHANGETYPE makes the first Update choose a kind before any waiting.
        type2 = Type2.CHANGETYPE;
    }
    
    // Start is called before the first frame update
    void Start()
    {   

    }
    
    // Update is called once per frame
    void Update()
    {
        if (type2 == Type2.CHANGETYPE)
        {
            ChooseType();
            type2 = Type2.BOT;
        }

        if (type2 == Type2.BOT)
        {
            if (alarmBot < 0)
            {
                // With integer arguments Range gives a whole number of seconds from 0 to 9.
                alarmBot = Time.time + Random.Range(0, 10);
            }
            else if (alarmBot < Time.time)
            {
                type2 = Type2.GETUP;
                alarmBot = -1f;
            }
        }

        else if (type2 == Type2.GETUP)
        {
            transform.Translate(new Vector3(0f, 1f, 0f) * Time.deltaTime * speed);
            if (transform.position.y >= upPosition)
            {
                type2 = Type2.STAY;
            }
        }

        else if (type2 == Type2.STAY)
        {
            if (alarmStay < 0)
            {
                alarmStay = Time.time + timeStay;
            }
            else if (Time.time > alarmStay)
            {
                alarmStay = -1f;
                type2 = Type2.GETDOWN;
            }
        }
        
        else if (type2 == Type2.GETDOWN)
        {
            transform.Translate(new Vector3(0f, -1f, 0f) * Time.deltaTime * speed);
            if (transform.position.y <= downPosition)
            {
                type2 = Type2.CHANGETYPE;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Hits count only while the target rises or stays up, and switching to GETDOWN at once
        // stops a second hit on the same pass.
        if (type2 == Type2.STAY || type2 == Type2.GETUP)
        {
            Player player = other.gameObject.GetComponent<Player>();
            // Bad targets have points -15, so this adds 15 instead.
            player.lifeOtherPlayer -= points;
            GetComponent<Renderer>().material.shader = player.shader;
            type2 = Type2.GETDOWN;
        }
    }

    private void ChooseType()
    {
        // Undoes the shader that a hit copied from the player.
        GetComponent<Renderer>().material.shader = Shader.Find("Standard");
        // With p from 0 to 99, values 0–4 give gold (5%), 5–9 give bad (5%) and the rest give
        // basic (90%).
        int p = Random.Range(0, 100);
        if (p < 5)
        {
            points = 15;
            speed = 4;
            timeStay = 1;   
            GetComponent<Renderer>().material = matGold;
        }
         else if(p < 10){
            points = -15;
            speed = 2;
            timeStay = 3;
            GetComponent<Renderer>().material = matBad;
        }
        else
        {
            points = 5;
            speed = 2;
            timeStay = 3;
            GetComponent<Renderer>().material = matBasic;
        }
    }

}
