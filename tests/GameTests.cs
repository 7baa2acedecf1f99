/*
 * Checks the game by playing the scene from Scene and asserting on positions, static fields, shown
 * objects and Animator flags. xUnit makes a new instance for each test, so the field initializer
 * rebuilds and clears the scene, and the constructor's frame runs every Start before the test
 * body. The engine's state is static, and the tests rely on xUnit not running the tests of one
 * class in parallel.
 */
using UnityEngine;
using Xunit;
using static Scene;

// Each test plays the example's scene, cleared, through the stand-in's frame loop.
public class GameTests
{
    readonly Transform player = Build().transform;

    public GameTests() => Engine.Frame();

    /// <summary>
    /// Child 2 is the part that Scene hides at first: the anchor's VFX or a socket's plasma ball.
    /// </summary>
    static bool ThirdChildShown(string name) => Find(name).transform.GetChild(2).gameObject.activeSelf;

    // A frame over the anchor with the button held; gives the unit vector toward it.
    Vector3 OverAnchor(KeyCode button)
    {
        Input.held.Add(button);
        // The direction is taken before the frame moves the player, with z dropped so only the
        // in-plane direction counts.
        var toward = ((Engine.mouseOver = Find("Anchor")).transform.position - player.position) with { z = 0 };
        Engine.Frame();
        return toward / toward.magnitude;
    }

    [Fact]
    public void StartShowsTheFirstLevel()
    {
        // Start is expected to place Level1 here and hide EmptyFirst.
        Assert.Equal(new Vector3(-4.73f, 4.33f, -4.64f), Find("Level1").transform.position);
        Assert.Null(Find("EmptyFirst"));
    }

    [Fact]
    public void MoveMirrorsHorizontalUnderGravity()
    {
        Input.axes["Horizontal"] = Input.axes["Vertical"] = 1;
        var from = player.position;
        Engine.Frame();
        // In one 0.02 s frame, horizontal input 1 at moveSpeed 5 moves x by −0.1, the mirrored
        // way, while y gets 5 up less 9.81 scaled by gravityScale.
        Assert.Equal(-5 * 0.02, player.position.x - from.x, 0.0001);
        Assert.Equal((5 - 9.81 * PlayerController.gravityScale) * 0.02, player.position.y - from.y, 0.0001);
    }

    [Fact]
    public void GroundGivesFullControlAndTheAirLess()
    {
        // One frame of touch gives only OnTriggerEnter before the exit frame, and the second touch
        // gets both enter and stay.
        Engine.touching.Add(Find("Ground"));
        Engine.Frame();
        Engine.touching.Clear();
        Engine.Frame();
        Assert.Equal(0.3f, Ground.allowMove);
        Engine.touching.Add(Find("Ground"));
        Frames(2);
        Assert.Equal(1, Ground.allowMove);
    }

    [Fact]
    public void PullDrawsThePlayerTowardTheAnchorWithGravityOffThenBack()
    {
        var y = player.position.y;
        // A pull is expected to set the beam to the unit vector toward the anchor.
        Assert.Equal(0, (OverAnchor(KeyCode.Mouse0) - AnchorPoint.laserDirection).magnitude, 0.001);
        Assert.True(ThirdChildShown("Anchor") && player.position.y > y);
        Assert.Equal(0.007, PlayerController.gravityScale, 0.0001);
        Input.held.Clear();
        Frames(10);
        Assert.Equal(0.077, PlayerController.gravityScale, 0.0001);
    }

    [Fact]
    public void PushIsWeakerBothButtonsPullAndLettingGoOrLeavingClearsTheBeam()
    {
        // A push is expected to aim the opposite way at 0.7 of the pull's length.
        Assert.Equal(0, (OverAnchor(KeyCode.Mouse1) * 0.7f + AnchorPoint.laserDirection).magnitude, 0.001);
        // With both buttons held, the beam is expected to point the pull's way.
        Assert.True(OverAnchor(KeyCode.Mouse0).y * AnchorPoint.laserDirection.y > 0);
        Input.held.Remove(KeyCode.Mouse0);
        // Releasing the left button makes GetKeyUp true for this frame, which is expected to clear
        // the beam, and the next frame pushes again since the right button is still held.
        Engine.Frame();
        Assert.Equal(new Vector3(), AnchorPoint.laserDirection);
        Engine.Frame();
        Assert.True(AnchorPoint.laserDirection.y < 0);
        Engine.mouseOver = null;
        // Leaving the anchor sends OnMouseExit, which is expected to clear the beam and hide the
        // VFX.
        Engine.Frame();
        Assert.Equal(new Vector3(), AnchorPoint.laserDirection);
        Assert.False(ThirdChildShown("Anchor"));
        // Leaving in the middle of a pull and holding nothing for two frames must not stop a later
        // push.
        OverAnchor(KeyCode.Mouse0);
        Engine.mouseOver = null;
        Input.held.Clear();
        Frames(2);
        OverAnchor(KeyCode.Mouse1);
        Assert.True(AnchorPoint.laserDirection.y < 0);
    }

    [Fact]
    public void SocketsCountOpenOnesOnceAndTheLastOneSolvesTheLevel()
    {
        // Level1 has two open sockets, Socket2 is closed, and the second touch of Socket0 must not
        // count again.
        Touch("Socket2");
        Touch("Socket0");
        Touch("Socket0");
        Assert.True(Socket.completeSocketCount == 1 && ThirdChildShown("Socket0") && !Socket.success);
        Touch("Socket1");
        Assert.True(Socket.success && !Param("Socket1", "OpenBool"));
    }

    [Fact]
    public void SolvedLevelOpensTheDoor()
    {
        Solve();
        Assert.True(Find("DoorParticle") != null && Find("DoorTop").GetComponent<Collider>().enabled);
    }

    [Fact]
    public void NextLevelWaitsForThePlayerOutAndTheFade()
    {
        Solve();
        // 30 frames without climbing must not start the fade.
        Frames(30);
        Assert.False(Param("BlackScreen", "FadeTrigger"));
        Climb();
        Assert.True(Param("BlackScreen", "FadeTrigger"));
        // 20 frames (0.4 s) is too soon, and after 26 (0.52 s) Level2 has replaced Level1 and the
        // player is back at y = 1 from initialPlayerTransform.
        Frames(20);
        Assert.NotNull(Find("Level1"));
        Frames(6);
        Assert.True(Find("Level1") == null && Find("Level2") != null && player.position == new Vector3(0, 1, 0));
    }

    [Fact]
    public void LastLevelShowsTheEndScreenAndNoLevelFollows()
    {
        var log = new StringWriter();
        // Output is captured to find the Endgame line, since Debug.Log writes to the console.
        Console.SetOut(log);
        for (int level = 1; level <= 3; level++)
        {
            Assert.False(Param("EndScreen", "EndScreenOn"));
            Solve();
            Climb();
            Frames(26);
        }
        Assert.True(Param("EndScreen", "EndScreenOn") && log.ToString().Contains("Endgame") && Find("Level3") != null);
    }

    [Fact]
    public void KeysAndTheAirlockSetTheirFlags()
    {
        // Space is held before Touch's first frame, so GetKeyDown fires on that frame.
        Input.held.Add("space");
        Touch("Sas");
        Assert.True(Param("Controls", "ControlOut") && Param("Sas", "SasBool"));
        Input.held.Add("escape");
        Engine.Frame();
        Assert.True(Application.quitRequested);
    }
}
