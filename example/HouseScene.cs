using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of loading a scene: builds in code, with the game's real scripts, what
/// the scene file would hold. The example and the tests build from here.
/// </summary>
public class HouseScene
{
    public GameObject player, camera, interactionPanel, grabIndicator, gameManager;

    public FPCameraController Look => camera.GetComponent<FPCameraController>();

    // What the interaction panel shows, or null while it is hidden.
    public string Prompt => interactionPanel.activeSelf ? interactionPanel.GetComponentInChildren<Text>().text : null;

    // A floor, the game manager and the player standing at position, its camera looking along +z.
    public static HouseScene Build(Vector3 position)
    {
        var scene = new HouseScene();
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
        scene.gameManager = new GameObject("GameManager");
        scene.gameManager.AddComponent<PlayerInfo>();

        scene.player = new GameObject("Player") { tag = "Player", layer = LayerMask.NameToLayer("Player") };
        scene.player.transform.position = position;
        scene.player.AddComponent<CharacterController>();
        scene.player.AddComponent<PlayerController>();

        scene.camera = new GameObject("Camera") { tag = "MainCamera" };
        scene.camera.transform.parent = scene.player.transform;
        scene.camera.transform.position = position + new Vector3(0, 0.6f, 0);
        scene.camera.AddComponent<Camera>();
        scene.interactionPanel = new GameObject("InteractionPanel");
        var text = new GameObject("Text");
        text.transform.parent = scene.interactionPanel.transform;
        text.AddComponent<Text>();
        scene.grabIndicator = new GameObject("GrabIndicator");
        FPCameraController look = scene.camera.AddComponent<FPCameraController>();
        look.interactionPanel = scene.interactionPanel;
        look.grabIndicator = scene.grabIndicator;
        look.cursor = new GameObject("Cursor");
        look.player = scene.player;
        look.activated = true;
        return scene;
    }

    // An object with a box collider of the given size.
    public static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        var box = new GameObject(name);
        box.transform.position = position;
        box.transform.localScale = size;
        box.AddComponent<Collider>();
        return box;
    }
}
