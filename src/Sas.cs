/*
 * Sets the attached Animator's SasBool to true while any collider stays in its trigger.
 */
using UnityEngine;

public class Sas : MonoBehaviour
{
    private void OnTriggerStay(Collider other)
    {
        gameObject.GetComponent<Animator>().SetBool("SasBool", true);
    }
}
