/*
 * Runs one Level through a fixed script of input and time, and prints what the game's scripts did
 * after each step. It holds arrow keys, presses and releases the left touch button, moves the
 * camera, then picks up four power-ups. Next it lets their effects run out, leaves one item lying
 * on the floor, and sends the level's messages to the player. Each step starts from the state the
 * previous ones left, so reordering them changes the printed numbers.
 */
using System;
using System.Linq;
using UnityEngine;

// Plays the level as the engine would, in frames of 0.1 s, and prints what the scripts did.
var level = new Level();
var player = level.player;
var pc = level.playerController;
var animator = player.GetComponent<Animator>();
var floor = level.floor.GetComponent<Collider2D>();
string Slots() => string.Join(", ", level.powersUIController.placeholders.Select(s => s.sprite.name));
// The first frame runs every script's Start before any input is given.
Engine.Frame(.1f);

Input.keys.Add(KeyCode.RightArrow);
// Ten frames of 0.1 s at 0.3 per frame, so x ends near 3.0.
Engine.Play(1);
Input.keys.Clear();
Console.WriteLine($"Right arrow held 1 s: player x = {player.transform.position.x:0.0}, moving = {animator.GetBool("moving")}");

Input.touchCount = 1;
pc.MoveLeft();
Engine.Frame(.1f);
Console.WriteLine($"Left button held: velocity x = {player.GetComponent<Rigidbody2D>().velocity.x}, moving = {animator.GetBool("moving")}");
pc.StopLeft();
Engine.Frame(.1f);
Console.WriteLine($"Left button let go: moving = {animator.GetBool("moving")}");

level.camera.transform.position = new Vector3(1, 0, 0);
Engine.Frame(.1f);
Console.WriteLine($"Camera moved to x = 1: background x = {level.background.transform.position.x}, foreground x = {level.foreground.transform.position.x}");

foreach (var (name, sprite) in new[] { ("SpeedUp", 1), ("SizeUp", 5), ("Ice", 7), ("Life", 9) })
{
    var item = level.DropPowerUp(name, sprite);
    Engine.Frame(.1f);
    // The one-frame gap before this call lets the item's Start run before it touches the player.
    Engine.Collide(item, player);
    Engine.Frame(.1f);
    Console.WriteLine($"{name} picked up: slots {Slots()}");
}
Console.WriteLine($"walkSpeed = {pc.walkSpeed}, scale = {player.transform.localScale.x}, floor friction = {floor.friction}, hp = {PlayerPrefs.GetInt("hp")}");
// Power-up effects last 10 s, so walkSpeed, scale and friction should be back to their start
// values here.
Engine.Play(10);
Console.WriteLine($"10 s later: walkSpeed = {pc.walkSpeed}, scale = {player.transform.localScale.x}, floor friction = {floor.friction}, slots {Slots()}");

var missed = level.DropPowerUp("SpeedDown", 2);
Engine.Frame(.1f);
Engine.Collide(missed, level.floor);
// A grounded item turns gray at 5 s, so r should read 0.5 at 5.1 s.
Engine.Play(5.1f);
Console.WriteLine($"SpeedDown on the ground 5.1 s: colour r = {missed.GetComponent<SpriteRenderer>().color.r}");
Engine.Play(2);
// At 7.1 s on the ground the item is gone. Blocks have kept falling from the sky throughout the
// run.
Console.WriteLine($"7 s: still in the scene = {Engine.scene.Contains(missed)}; blocks the sky dropped = {Engine.scene.Count(g => g.name == "Block(Clone)")}");

player.SendMessage("WithoutPowers");
Console.WriteLine($"Level won after power-ups: noPowers1 = {PlayerPrefs.GetInt("noPowers1")}");
player.SendMessage("destroyUmbrellaSound");
Console.WriteLine($"Umbrella broken: {player.GetComponent<AudioSource>().clip.name} plays");
// The material is zeroed directly, so the printed friction shows only what cleanTerrain writes
// back.
pc.floorMaterial.friction = 0;
player.SendMessage("cleanTerrain");
Console.WriteLine($"Terrain cleaned: floor friction = {floor.friction}");
