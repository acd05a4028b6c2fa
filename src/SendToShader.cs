using UnityEngine;

public class SendToShader : MonoBehaviour
{
    private Material material;
    private Collider col;
    // Start is called before the first frame update
    void Start()
    {
        // Getting .material gives this renderer its own material instance.
        material = GetComponent<Renderer>().material;
        col = GetComponent<Collider>();
    }

    void OnTriggerEnter(Collider other)
    {
    }
}
