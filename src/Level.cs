/*
 * Builds one round's board when enabled: a 3×3 grid of hole positions, holes and targets at the
 * indices the difficulty picks, a shared life-bar canvas, both players, a fixed object and the two
 * chosen character models. All of them are parented to this object, so Player can destroy them
 * with one loop. Player reads the grid and the chosen indices through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour
{
    public float ecart=2f;
    public List<Vector3> positionHoles = new List<Vector3>();
    public static Level instance;
    public int[] indiceHolesCreated;
    public GameObject holePrefab;

    public GameObject objectFixe;
    
    public Ennemi2 ennemiPrefab;

    public Player player1;
    public Player player2;

    public Canvas canvas;
    
    void OnEnable()
    {  
        instance = this;

        // Indices run x-major: 0–2 have x=-ecart, 3–5 have x=0 and 6–8 have x=ecart, and within
        // each group z goes -ecart, 0, ecart, so index 4 is the centre.
        positionHoles.Add(new Vector3(-ecart, 0f, -ecart));
        positionHoles.Add(new Vector3(-ecart, 0f, 0f));
        positionHoles.Add(new Vector3(-ecart, 0f, ecart));
        positionHoles.Add(new Vector3(0f, 0f, -ecart));
        positionHoles.Add(new Vector3(0f, 0f, 0f));
        positionHoles.Add(new Vector3(0f, 0f, ecart));
        positionHoles.Add(new Vector3(ecart, 0f, -ecart));
        positionHoles.Add(new Vector3(ecart, 0f, 0f));
        positionHoles.Add(new Vector3(ecart, 0f, ecart));
        indiceHolesCreated = ListeTrousACreer(StateMachine.instance.difficulty);
        CreateHole(indiceHolesCreated);  // création des trous

        // The screen is set on the prefabs before they are instantiated, so each clone's Awake
        // already has a canvas for its life bar.
        Canvas screen = Instantiate(canvas,transform);
        player1.screen = screen;
        player2.screen = screen;


        Instantiate(player1, player1.positionInitial, Quaternion.identity * Quaternion.Euler(new Vector3(90, -90, 0)),transform);
        Instantiate(player2, player2.positionInitial, Quaternion.identity * Quaternion.Euler(new Vector3(90, -90, 0)),transform);
        Instantiate(objectFixe, transform);
        CreateInHoles(ennemiPrefab);    // création ennemi
        // Character IDs run 1–8 with 0 meaning unchosen, hence the -1 to index the model array.
        Instantiate(StateMachine.instance.modeles3DPersos[StateMachine.instance.persoIDJ1-1], new Vector3(-6.4f,0f,3.9f), Quaternion.Euler(-90,180,0),transform);//Personnages joueurs 
        Instantiate(StateMachine.instance.modeles3DPersos[StateMachine.instance.persoIDJ2-1], new Vector3(6.4f,0f,3.9f), Quaternion.Euler(-90,180,0),transform);
    }
    
    public int[] ListeTrousACreer(int difficulty)
    {
        // Difficulty 1, 2 and 3 give 4, 6 and 9 holes; any other value gives none, so no holes or
        // targets appear.
        if (difficulty == 1)
        {
            return new int[] {1, 4, 5, 7};
        }
        if (difficulty == 2)
        {
            return new int[] {0, 1, 3, 4, 6, 7};
        }
        if (difficulty == 3)
        {
            return new int[] {0, 1, 2, 3, 4, 5, 6, 7, 8};
        }
        Debug.Log("Difficulté inconnue");
        return new int[] {};
    }

    private void CreateHole(int[] listeTrous)
    {
        for (int i = 0; i < listeTrous.Length; i++) 
        {
            Instantiate(holePrefab, positionHoles[listeTrous[i]], Quaternion.identity * Quaternion.Euler(new Vector3(-90, 180, 0)), transform);
            
        }
    }

    private void CreateInHoles(Ennemi2 enemy)
    {
        for (int i = 0; i < indiceHolesCreated.Length; i++) 
        {
            // Targets start 5 units below their hole and later rise until they reach upPosition.
            Instantiate(enemy, positionHoles[indiceHolesCreated[i]] - new Vector3(0f, 5f, 0f), Quaternion.Euler(new Vector3(0, -90, 0)), transform);
        }
    }
}
