/*
 * Plays one run of the game from the built scene, acting as the host: it sets input, touched
 * triggers and the hovered object, steps frames, and prints the player's position and the beam
 * after each step. Most steps clear the input they set before the next one, so their keys and
 * touches don't carry over.
 */
using UnityEngine;
using static Scene;

// Plays each job, doing the engine's part: the frames, the input, what the player touches.
var player = Build().transform;
void Say(string step) => Console.WriteLine($"{step}; player at {player.position}, beam {AnchorPoint.laserDirection}");

Engine.Frame();
Say($"Start: Level1 at {Find("Level1").transform.position}, EmptyFirst shown {Find("EmptyFirst") != null}");
// The axes stay set for exactly one frame, so the print shows one frame of movement.
Input.axes["Horizontal"] = Input.axes["Vertical"] = 1;
Engine.Frame();
Input.axes.Clear();
Say("Move: axes (1, 1)");
Engine.touching.Add(Find("Ground"));
// Two frames send OnTriggerEnter then OnTriggerStay, and the value is read before the clearing
// frame below sends OnTriggerExit.
Frames(2);
var onGround = Ground.allowMove;
Engine.touching.Clear();
Engine.Frame();
Say($"Ground: control on it {onGround}, after leaving {Ground.allowMove}");
// The assignment yields the anchor, whose child 2 is the VFX part that Scene hides at first.
var vfx = (Engine.mouseOver = Find("Anchor")).transform.GetChild(2).gameObject;
Input.held.Add(KeyCode.Mouse0);
Engine.Frame();
Say($"Pull: VFX shown {vfx.activeSelf}, gravity {PlayerController.gravityScale}");
Input.held.Clear();
// Ten frames with no button pass 0.2 s of game time.
Frames(10);
Say($"Pull: released, gravity {PlayerController.gravityScale}");
Input.held.Add(KeyCode.Mouse1);
Engine.Frame();
Say($"Push: right button, beam length {AnchorPoint.laserDirection.magnitude}");
Input.held.Add(KeyCode.Mouse0);
Engine.Frame();
Say("Push: both buttons");
// Releasing the left button makes GetKeyUp true for this one frame while the right one is still
// held.
Input.held.Remove(KeyCode.Mouse0);
Engine.Frame();
Say("Push: left released");
Engine.Frame();
// With nothing hovered, the next frame sends OnMouseExit to the anchor.
Engine.mouseOver = null;
Engine.Frame();
Say($"Push: anchor left, VFX shown {vfx.activeSelf}");
Input.held.Clear();
// Level1 has two open sockets and Socket2 is its closed one, and Socket0 is touched twice to show
// it counts once.
Touch("Socket2");
Touch("Socket0");
Touch("Socket0");
Say($"Sockets: closed, open twice: filled {Socket.completeSocketCount} of {Level.emptySocketCount}, solved {Socket.success}");
Touch("Socket1");
Say($"Sockets: last: solved {Socket.success}, OpenBool {Param("Socket1", "OpenBool")}");
Say($"Door: particles shown {Find("DoorParticle") != null}, top collider {Find("DoorTop").GetComponent<Collider>().enabled}");
// The first two passes climb into Level2 and Level3, and the third climbs out of Level3, the last
// prefab, so its Level4 check prints false.
for (int level = 2; level <= 4; level++)
{
    Climb();
    Say($"Next level: FadeTrigger {Param("BlackScreen", "FadeTrigger")}");
    // 26 frames of 0.02 s make 0.52 s.
    Frames(26);
    Say($"Next level: 0.5 s later, Level{level} shown {Find("Level" + level) != null}");
    Solve();
}
Say($"End: EndScreenOn {Param("EndScreen", "EndScreenOn")}");
// Space is held before the Sas touch, so only that touch's first frame sees GetKeyDown.
Input.held.Add("space");
Touch("Sas");
Say($"Controls: ControlOut {Param("Controls", "ControlOut")}; Airlock: SasBool {Param("Sas", "SasBool")}");
Input.held.Add("escape");
Engine.Frame();
Say($"Quit: escape, quit requested {Application.quitRequested}");
