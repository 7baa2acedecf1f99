/*
 * Counts player entries across a level's sockets in a shared counter and sets the static success
 * flag once it reaches Level.emptySocketCount, which opens the door and lets PlayerController
 * change levels.
 */
using UnityEngine;

public class Socket : MonoBehaviour
{
    public bool openSocket;
    GameObject plasmaBall;
    public static bool success;
    public static int completeSocketCount = 0;
    private Collider socketCollider;
    private Animator socketAnimator;

    // Start is called before the first frame update
    void Start()
    {
        socketCollider = GetComponent<Collider>();
        // Only sockets marked open start with a live trigger.
        socketCollider.enabled = openSocket;
        socketAnimator = GetComponent<Animator>();
        socketAnimator.SetBool("OpenBool", openSocket);
        success = false;
        plasmaBall = transform.GetChild(2).gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            completeSocketCount++;
            plasmaBall.SetActive(openSocket);
            // Disabling the trigger keeps a socket from being counted twice.
            socketCollider.enabled = false;

            if (completeSocketCount == Level.emptySocketCount)
            {
                success = true;
                socketAnimator.SetBool("OpenBool", false);
            }
        }
    }
}
