/*
 * Sets the shared factor that PlayerController multiplies input by: 1 while the player stays in
 * this trigger, 0.3 after leaving.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
    public static float allowMove;
    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            allowMove = 1f;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            allowMove = 0.3f;
        }
    }
}
