/*
 * Runs the level sequence and player motion. SpawnLevel hides the previous level, instantiates
 * levelList entries in order at a fixed position, and resets the player and the statics other
 * scripts share. Update adds input scaled by Ground.allowMove, the anchor's laserDirection times
 * laserMultiplier, and gravity weighted by gravityScale, then moves the CharacterController. Once
 * Socket.success is set and the player reaches y 13, it fades and spawns the next level half a
 * second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GameObject[] levelList;
    public GameObject emptyFirst;
    public GameObject blackScreenObject;
    public GameObject endScreenPanel;
    public GameObject controlsPanel;

    public static float gravityScale;

    private int levelToSpawn;
    public float moveSpeed;
    public float gravity;

    public float laserMultiplier;
    public Vector2 initialPlayerTransform;
    private bool endGame;

    private GameObject currentLevel;
    GameObject oldLevel;
    Animator blackFadeController;
    Animator endScreenController;
    Animator controlFadeController;

    // Start is called before the first frame update
    void Start()
    {
        levelToSpawn = 0;
        oldLevel = emptyFirst;
        SpawnLevel();
        blackFadeController = blackScreenObject.GetComponent<Animator>();
        controlFadeController = controlsPanel.GetComponent<Animator>();
        endScreenController = endScreenPanel.GetComponent<Animator>();
        endGame = false;
    }

    void SpawnLevel()
    {
        oldLevel.SetActive(false);
        currentLevel = Instantiate(levelList[levelToSpawn], new Vector3(-4.73f, 4.33f, -4.64f), Quaternion.identity);
        currentLevel.SetActive(true);
        oldLevel = currentLevel;

        if (levelToSpawn <= levelList.Length)
        {
        // After the increment, levelToSpawn counts the levels spawned, so it equals
        // levelList.Length once the last one is in play, which the end-game check in Update relies
        // on.
        levelToSpawn++;
        }

        this.gameObject.transform.position = new Vector3(initialPlayerTransform.x, initialPlayerTransform.y, 0);
        AnchorPoint.character = this.gameObject;
        controller = GetComponent<CharacterController>();
        gravityScale = 0.7f;
        Ground.allowMove = 1f;
        Socket.completeSocketCount = 0;
        moveDirection = new Vector3(0,0,0);
    }

    IEnumerator LevelChangeCoroutine(){
        yield return new WaitForSeconds(0.5f);
        SpawnLevel();
    }

    CharacterController controller;
    Vector3 moveDirection;
    static int count = 0;
    void Update()
    {
        if (Input.GetKeyDown("escape")){
            Application.Quit();
        }
        if (Input.GetKeyDown("space")){
            controlFadeController.SetBool("ControlOut", true);
        }

        // Horizontal input is negated, so a positive axis value moves the player toward negative
        // x.
        moveDirection = new Vector3(-1 * Input.GetAxis("Horizontal") * moveSpeed, Input.GetAxis("Vertical") * moveSpeed, 0) * Ground.allowMove;
        moveDirection += (AnchorPoint.laserDirection)*laserMultiplier;
        if (gravityScale < gravity)
        {
            // Ramps gravityScale back up after an anchor zeroed it; with gravity 2, accelarator
            // takes 0.35 then 1.7 before passing 2, adding 2.05 times deltaTime this frame.
            for (float accelarator = 0; accelarator <= gravity; accelarator++)
            {
                accelarator += 0.35f;
                gravityScale += accelarator * Time.deltaTime;
            }
        }
        moveDirection.y += Physics.gravity.y * gravityScale;
        controller.Move(moveDirection * Time.deltaTime);

        if (levelToSpawn == levelList.Length && Socket.success == true)
        {
            endScreenController.SetBool("EndScreenOn", true);
            endGame = true;
            Debug.Log("Endgame");
        }

        //Level change
        if(Socket.success == true && this.gameObject.transform.position.y >= 13f && levelToSpawn <= levelList.Length && endGame == false)
        {
            blackFadeController.SetTrigger("FadeTrigger");
            StartCoroutine(LevelChangeCoroutine());
            // Cleared at once so the fade and coroutine start only one time per completed level.
            Socket.success = false;
        }
    }
}
