/*
 * Builds the scene in code for the example and the tests: a player and three inactive level
 * prefabs, each with sockets, an anchor, ground, a Sas and a door. Build clears the engine first,
 * so each call starts with no objects, input or time. The other helpers drive the host's state by
 * setting touched triggers or the hovered object and stepping frames, so scripts see enter, stay
 * and exit in turn.
 */
using UnityEngine;

// The scene that the Unity editor would hold, built in code, and the host's input.
public static class Scene
{
    public static PlayerController Build()
    {
        Engine.Clear();
        var player = new GameObject("Player", typeof(CharacterController), typeof(PlayerController)) { tag = "Player" };
        // The player's CharacterController is its only Collider, so it is the collider passed with
        // every trigger message.
        Engine.toucher = player.GetComponent<Collider>();
        var game = player.GetComponent<PlayerController>();
        game.moveSpeed = 5;
        game.gravity = 1;
        game.laserMultiplier = 20;
        game.initialPlayerTransform.y = 1;
        game.emptyFirst = new GameObject("EmptyFirst");
        game.blackScreenObject = new GameObject("BlackScreen", typeof(Animator));
        game.endScreenPanel = new GameObject("EndScreen", typeof(Animator));
        game.controlsPanel = new GameObject("Controls", typeof(Animator));
        // These prefabs hold 2, 1 and 1 open sockets.
        game.levelList = [LevelPrefab("Level1", 2), LevelPrefab("Level2", 1), LevelPrefab("Level3", 1)];
        return game;
    }

    static GameObject LevelPrefab(string name, int open)
    {
        var root = new GameObject(name, typeof(Level));
        // While inactive, the prefab is skipped by Find and by the engine's Start and Update
        // calls.
        root.SetActive(false);
        var level = root.GetComponent<Level>();
        level.socketCount = open;
        // The last socket is a closed one.
        for (int i = 0; i <= open; i++)
            WithThirdChild(Make("Socket" + i, root, typeof(Collider), typeof(Animator), typeof(Socket))).GetComponent<Socket>().openSocket = i < open;
        // (12, 17) in the world.
        WithThirdChild(Make("Anchor", root, typeof(AnchorPoint))).transform.localPosition = new Vector3(16.73f, 12.67f, 0);
        Make("Ground", root, typeof(Collider), typeof(Ground));
        Make("Sas", root, typeof(Collider), typeof(Animator), typeof(Sas));
        level.doorBottom = Make("DoorBottom", root);
        level.doorTop = Make("DoorTop", root, typeof(Collider));
        // A disabled collider gets no trigger messages from the engine, so the door top can't be
        // touched until something enables it.
        level.doorTop.GetComponent<Collider>().enabled = false;
        level.doorParticle = Make("DoorParticle", root);
        // Find gives null for the particles until they are shown.
        level.doorParticle.SetActive(false);
        return root;
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var made = new GameObject(name, components);
        made.transform.SetParent(parent.transform);
        return made;
    }

    // A socket's plasma ball and an anchor's point VFX: the third child, hidden at first.
    static GameObject WithThirdChild(GameObject holder)
    {
        // Part0 and Part1 are shown and Part2 is hidden, so GetChild(2) reaches the hidden one.
        for (int i = 0; i < 3; i++) Make("Part" + i, holder).SetActive(i < 2);
        return holder;
    }

    public static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// The object must be shown and hold an Animator, or the null from Find or GetComponent makes
    /// this throw.
    /// </summary>
    public static bool Param(string name, string parameter) => Find(name).GetComponent<Animator>().GetBool(parameter);

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Touch(string trigger)
    {
        Engine.touching.Add(Find(trigger));
        Frames(2);
        Engine.touching.Clear();
        Engine.Frame();
    }

    public static void Solve()
    {
        // Open sockets are named first, from Socket0 up to one below the level's open count, so
        // when Level.emptySocketCount holds that count this touches each open one and not the
        // closed one.
        for (int i = 0; i < Level.emptySocketCount; i++) Touch("Socket" + i);
    }

    // Holds the left button over the anchor until the player is out of the level (y >= 13).
    public static void Climb()
    {
        Engine.mouseOver = Find("Anchor");
        Input.held.Add(KeyCode.Mouse0);
        while (Engine.toucher.transform.position.y < 13 && Time.time < 60) Engine.Frame();
        // This clears every held key, not only the left button.
        Input.held.Clear();
        Engine.mouseOver = null;
    }
}
