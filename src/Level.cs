using UnityEngine;

public class Level : MonoBehaviour
{
    public int socketCount;
    public static int emptySocketCount;

    public GameObject doorBottom;
    public GameObject doorTop;
    public GameObject doorParticle;

    // Start is called before the first frame update
    void Start()
    {
        // Static, so only the most recently started Level's count is used by Socket.
        emptySocketCount = socketCount;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame once solved; keeps the door collider and particles on.
        if (Socket.success == true)
        {
            doorParticle.SetActive(true);
            doorTop.GetComponent<Collider>().enabled = true;
        }
    }
}
