using System.Linq;
using UnityEngine;

// The start: builds a small scene as the engine would load it, then runs frames with the player's
// input, walking up to a bedside drawer and opening it.
HouseScene scene = HouseScene.Build(new Vector3(0, 1, 0));
GameObject drawer = HouseScene.Box("BedsideDrawer", new Vector3(0, 1.6f, 5), new Vector3(1, 1, 1));
drawer.AddComponent<Animator>();
drawer.AddComponent<Bedside_DeskSimple>();

Engine.Run(10);
System.Console.WriteLine($"Standing at z = {scene.player.transform.position.z:F2}, the panel shows: {scene.Prompt ?? "(nothing)"}");

Input.SetAxis("Vertical", 1);
Engine.Run(10);
Input.SetAxis("Vertical", 0);
Engine.Run(1);
System.Console.WriteLine($"Walked to z = {scene.player.transform.position.z:F2}, the panel shows: {scene.Prompt ?? "(nothing)"}");

Input.SetKey(KeyCode.E, true);
Engine.Run(1);
Input.SetKey(KeyCode.E, false);
Engine.Run(1);
System.Console.WriteLine($"Pressed E: the drawer is {(drawer.GetComponent<Animator>().GetBool("open") ? "open" : "closed")}, the panel shows: {scene.Prompt}");

System.Console.WriteLine("Sound events posted:");
foreach (var group in AkSoundEngine.posted.GroupBy(p => (p.eventName, p.gameObject.name)))
    System.Console.WriteLine($"  {group.Key.eventName} on {group.Key.name} x{group.Count()}");
