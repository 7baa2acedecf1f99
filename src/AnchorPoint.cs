/*
 * Turns mouse hover over an anchor into a pull or push on the player: while hovered it shows a
 * child effect, and holding a mouse button writes a direction into the static laserDirection,
 * which PlayerController adds to its movement each frame. Holding either button also zeroes
 * PlayerController.gravityScale, and releasing a button or leaving the anchor clears the vectors.
 */
using UnityEngine;

public class AnchorPoint : MonoBehaviour
{
    public static GameObject character;
    public static Vector3 laser;
    public static Vector3 laserDirection;
    GameObject pointVFX;

    bool priorityMouse;
    float angleVector;

    void Start()
    {
        laser = new Vector3(0, 0, 0);
        laserDirection = new Vector3(0, 0, 0);
        priorityMouse = false;
        pointVFX = gameObject.transform.GetChild(2).gameObject;
    }

    void OnMouseOver()
    {
        pointVFX.SetActive(true);
        //Pulling Player with Left rift & Right rift in both directions.
        if (Input.GetKey(KeyCode.Mouse0) && Input.GetKey(KeyCode.Mouse1))
        {
            // Once both buttons are held, this flag blocks the push branch until a release or
            // exit, so the left-button pull wins.
            priorityMouse = true;
        }
        if (Input.GetKey(KeyCode.Mouse0))
        {
            laser = new Vector3(gameObject.GetComponent<Transform>().position.x - character.gameObject.GetComponent<Transform>().position.x, gameObject.GetComponent<Transform>().position.y - character.gameObject.GetComponent<Transform>().position.y, 0);
            laserDirection = laser / laser.magnitude;
            PlayerController.gravityScale = 0f;
        }
        if (Input.GetKey(KeyCode.Mouse1) && !priorityMouse)
        {
            laser = new Vector3(gameObject.GetComponent<Transform>().position.x - character.gameObject.GetComponent<Transform>().position.x, gameObject.GetComponent<Transform>().position.y - character.gameObject.GetComponent<Transform>().position.y, 0);
            // The right button gives the reverse unit vector scaled to 0.7, pushing the player
            // away from the anchor.
            laserDirection = (laser / laser.magnitude)*-1*0.7f;
            PlayerController.gravityScale = 0f;
        }

        //Reseting Attack Vectors values.
        if (Input.GetKeyUp(KeyCode.Mouse0) || Input.GetKeyUp(KeyCode.Mouse1))
        {
            laser = new Vector3(0, 0, 0);
            laserDirection = new Vector3(0, 0, 0);
            priorityMouse = false;
        }
    }

    void OnMouseExit()
    {
        pointVFX.SetActive(false);
        laser = new Vector3(0, 0, 0);
        laserDirection = new Vector3(0, 0, 0);
        priorityMouse = false;
    }
}
