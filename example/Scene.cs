using System;
using UnityEngine;

// The game's scene and level prefabs as the Unity editor would hold them, built in code, and the host's input.
public static class Scene
{
    public static PlayerController Build()
    {
        Engine.Clear();
        var player = new GameObject("Player", typeof(CharacterController), typeof(PlayerController)) { tag = "Player" };
        Engine.toucher = player.GetComponent<Collider>();
        var game = player.GetComponent<PlayerController>();
        game.moveSpeed = 5;
        game.gravity = 1;
        game.laserMultiplier = 20;
        game.initialPlayerTransform = new Vector2(0, 1);
        game.emptyFirst = new GameObject("EmptyFirst");
        game.blackScreenObject = new GameObject("BlackScreen", typeof(Animator));
        game.endScreenPanel = new GameObject("EndScreen", typeof(Animator));
        game.controlsPanel = new GameObject("Controls", typeof(Animator));
        game.levelList = new[] { Level("Level1", 2, 1), Level("Level2", 1, 0), Level("Level3", 1, 0) };
        return game;
    }

    // Laid out relative to the spawn point (-4.73, 4.33): the anchor stands at (12, 17) in the world.
    static GameObject Level(string name, int open, int closed)
    {
        var root = Make(name, null, 0, 0, typeof(Level));
        root.SetActive(false);
        var level = root.GetComponent<Level>();
        level.socketCount = open;
        for (int i = 0; i < open + closed; i++)
            WithThirdChild(Make("Socket" + i, root, i, -4, typeof(Collider), typeof(Animator), typeof(Socket))).GetComponent<Socket>().openSocket = i < open;
        WithThirdChild(Make("Anchor", root, 16.73f, 12.67f, typeof(AnchorPoint)));
        Make("Ground", root, 0, -5, typeof(Collider), typeof(Ground));
        Make("Sas", root, 5, 8, typeof(Collider), typeof(Animator), typeof(Sas));
        level.doorBottom = Make("DoorBottom", root, 5, 7);
        level.doorTop = Make("DoorTop", root, 5, 9, typeof(Collider));
        level.doorTop.GetComponent<Collider>().enabled = false;
        level.doorParticle = Make("DoorParticle", root, 5, 9);
        level.doorParticle.SetActive(false);
        return root;
    }

    static GameObject Make(string name, GameObject parent, float x, float y, params Type[] components)
    {
        var made = new GameObject(name, components);
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    // A socket's plasma ball and an anchor's point VFX: the third child, hidden at first.
    static GameObject WithThirdChild(GameObject holder)
    {
        for (int i = 0; i < 3; i++) Make("Part" + i, holder, 0, 0).SetActive(i < 2);
        return holder;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Touch(string trigger)
    {
        Engine.touching.Add(GameObject.Find(trigger));
        Engine.Frame();
        Engine.touching.Clear();
        Engine.Frame();
    }

    // Holds the left button over the anchor until the player is out of the level (y >= 13).
    public static void Climb(Transform player)
    {
        Engine.mouseOver = GameObject.Find("Anchor");
        Input.held.Add(KeyCode.Mouse0);
        while (player.position.y < 13) Engine.Frame();
        Input.held.Clear();
        Engine.mouseOver = null;
    }
}
