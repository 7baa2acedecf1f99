using System;
using UnityEngine;

// Plays each job of the game frame by frame, doing the engine's part: the input, and what the player touches.
var game = Scene.Build();
var player = game.transform;
GameObject Find(string name) => GameObject.Find(name);
bool Bool(string panel, string parameter) => Find(panel).GetComponent<Animator>().GetBool(parameter);
void Say(string job, string what) => Console.WriteLine($"{job,-12}{what}");

Engine.Frame();
Say("Start", $"Level1 at {Find("Level1").transform.position}, EmptyFirst shown: {Find("EmptyFirst") != null}, player at {player.position}");

Input.axes["Horizontal"] = Input.axes["Vertical"] = 1;
var from = player.position;
Engine.Frame();
Input.axes.Clear();
Say("Move", $"axes (1, 1): player {from} -> {player.position}");

Engine.touching.Add(Find("Ground"));
Engine.Frame();
Say("Ground", $"on the ground: control {Ground.allowMove}");
Engine.touching.Clear();
Engine.Frame();
Say("Ground", $"left the ground: control {Ground.allowMove}");

var anchor = Find("Anchor");
Engine.mouseOver = anchor;
Input.held.Add(KeyCode.Mouse0);
from = player.position;
Engine.Frame();
Say("Pull", $"VFX shown: {anchor.transform.GetChild(2).gameObject.activeSelf}, beam {AnchorPoint.laserDirection}, gravity {PlayerController.gravityScale:0.000}, player {from} -> {player.position}");
Input.held.Clear();
Scene.Frames(10);
Say("Pull", $"released: beam {AnchorPoint.laserDirection}, gravity ramped back to {PlayerController.gravityScale:0.000}");

Input.held.Add(KeyCode.Mouse1);
Engine.Frame();
Say("Push", $"right button: beam {AnchorPoint.laserDirection}, length {AnchorPoint.laserDirection.magnitude:0.00}");
Input.held.Add(KeyCode.Mouse0);
Engine.Frame();
Say("Push", $"both buttons: beam {AnchorPoint.laserDirection} (pull wins)");
Input.held.Remove(KeyCode.Mouse0);
Engine.Frame();
Say("Push", $"left released: beam {AnchorPoint.laserDirection}");
Engine.Frame();
Engine.mouseOver = null;
Engine.Frame();
Say("Push", $"anchor left: beam {AnchorPoint.laserDirection}, VFX shown: {anchor.transform.GetChild(2).gameObject.activeSelf}");
Input.held.Clear();

Scene.Touch("Socket2");
Say("Sockets", $"closed socket touched: {Socket.completeSocketCount} of {Level.emptySocketCount} filled");
Scene.Touch("Socket0");
Scene.Touch("Socket0");
Say("Sockets", $"open socket touched twice: {Socket.completeSocketCount} filled, plasma shown: {Find("Socket0").transform.GetChild(2).gameObject.activeSelf}, solved: {Socket.success}");
Scene.Touch("Socket1");
Say("Sockets", $"last socket filled: {Socket.completeSocketCount} filled, solved: {Socket.success}, OpenBool: {Bool("Socket1", "OpenBool")}");
Say("Door", $"particles shown: {Find("DoorParticle") != null}, door top collider: {Find("DoorTop").GetComponent<Collider>().enabled}");

for (int level = 2; level <= 3; level++)
{
    Scene.Climb(player);
    Say("Next level", $"player at {player.position}: FadeTrigger {Bool("BlackScreen", "FadeTrigger")}, solved: {Socket.success}");
    Scene.Frames(26);
    Say("Next level", $"0.5 s later: Level{level} shown: {Find("Level" + level) != null}, Level{level - 1} shown: {Find("Level" + (level - 1)) != null}, player at {player.position}, filled {Socket.completeSocketCount}");
    Scene.Touch("Socket0");
}

Say("End", $"last level solved: EndScreenOn {Bool("EndScreen", "EndScreenOn")}");
player.position = new Vector3(0, 14, 0);
Scene.Frames(26);
Say("End", $"raised above y 13, 0.5 s later: Level3 still shown: {Find("Level3") != null}");

Input.held.Add("space");
Engine.Frame();
Say("Controls", $"space: ControlOut {Bool("Controls", "ControlOut")}");

Input.held.Clear();
Scene.Touch("Sas");
Say("Airlock", $"SasBool {Bool("Sas", "SasBool")}");

Input.held.Add("escape");
Engine.Frame();
Say("Quit", $"escape: quit requested {Application.quitRequested}");
