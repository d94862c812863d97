using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EffectTests : EngineTest
{
    readonly HouseScene scene;

    public EffectTests() => scene = HouseScene.Build(new Vector3(0, 1, 0));

    /// <summary>
    /// A one-unit box tagged Grabbable with gravity off, so it stays where it is placed while
    /// frames run.
    /// </summary>
    static GameObject Grabbable(string name, Vector3 at)
    {
        GameObject crate = HouseScene.Box(name, at, Vector3.one);
        crate.tag = "Grabbable";
        crate.AddComponent<Rigidbody>().useGravity = false;
        return crate;
    }

    /// <summary>
    /// Delivers a trigger entry with the other object's Collider at once, with no overlap needed;
    /// SendMessage reaches private handlers too.
    /// </summary>
    static void Enter(GameObject trigger, GameObject other) => trigger.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

    [Fact]
    public void BedPushesGrabbablesLaunchesThePlayerAndSquashes()
    {
        GameObject bedObject = HouseScene.Box("Bed", new Vector3(5, 0.5f, 5), Vector3.one);
        // Rolled 90° about z, the bed's up axis points along -x, the direction the crate is
        // expected to be pushed.
        bedObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
        Bed bed = bedObject.AddComponent<Bed>();
        bed.force = 100;
        bed.jumpForce = 8;
        bed.objectrender = new GameObject("BedMesh");
        GameObject crate = Grabbable("Crate", new Vector3(5, 1, 5));
        GameObject otherBed = Grabbable("OtherBed", new Vector3(5, 1, 6));
        otherBed.AddComponent<Bed>().objectrender = new GameObject("OtherMesh");

        Enter(bedObject, crate);
        Enter(bedObject, otherBed);
        Engine.Run(1);
        // The three-argument Assert.Equal rounds both values to that many decimal places before
        // comparing.
        Assert.Equal(-2f, crate.GetComponent<Rigidbody>().velocity.x, 3);
        // The second object also carries a Bed and is expected to get no push.
        Assert.Equal(Vector3.zero, otherBed.GetComponent<Rigidbody>().velocity);
        Vector3 squash = bed.objectrender.transform.localScale;
        // The bed's mesh is expected squashed wide and flat after one frame, about 1.2 by 0.667.
        Assert.Equal(1.2f, squash.x, 1);
        Assert.Equal(0.667f, squash.y, 1);
        // 60 frames is 1.2 s, by which the mesh is expected back at its normal size.
        Engine.Run(60);
        Assert.Equal(Vector3.one, bed.objectrender.transform.localScale);

        scene.player.transform.position = new Vector3(0, 3, 0);
        // One frame runs first so the height compared against is taken after that frame's own
        // movement.
        Engine.Run(1);
        float y = scene.player.transform.position.y;
        Enter(bedObject, scene.player);
        Engine.Run(5);
        Assert.True(scene.player.transform.position.y > y + 0.5f);
        bedObject.SendMessage("OnCollisionEnter", new Collision());
        // One Bed_Bounce per Enter, the other bed's included, then the collision sound.
        Assert.Equal(new[] { "Bed_Bounce", "Bed_Bounce", "Bed_Bounce", "Hit_Loud" }, Posted(bedObject));
    }

    [Fact]
    public void ScaleGrowsWhatIsInsideUpToItsCapAndKeepsTheSizeOnLeaving()
    {
        GameObject pad = new GameObject("ScalePad");
        pad.AddComponent<Scale>();
        GameObject stays = Grabbable("Stays", new Vector3(5, 0, 5));
        GameObject leaves = Grabbable("Leaves", new Vector3(5, 0, 6));
        GameObject wall = HouseScene.Box("Wall", new Vector3(5, 0, 7), Vector3.one);
        // The player starts at half size, so its growth is checked from a different start than the
        // crates.
        scene.player.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        // The wall is a plain box with no Grabbable tag and is expected to stay at scale one.
        foreach (GameObject o in new[] { stays, leaves, wall, scene.player }) Enter(pad, o);
        Engine.Run(50);
        // 50 frames is one second, in which a one-unit crate is expected to reach 1.5.
        Assert.Equal(1.5f, stays.transform.localScale.z, 3);
        // The crate that leaves is expected to keep the 1.5 it reached, not grow on or shrink
        // back.
        pad.SendMessage("OnTriggerExit", leaves.GetComponent<Collider>());
        Engine.Run(100);
        Assert.Equal(1.5f, leaves.transform.localScale.x, 3);
        // After three seconds the crate that stayed is expected to stop just above 2 and the
        // player near 0.9.
        Assert.InRange(stays.transform.localScale.x, 2f, 2.01f);
        Assert.InRange(scene.player.transform.localScale.y, 0.9f, 0.91f);
        Assert.Equal(Vector3.one, wall.transform.localScale);
        pad.SendMessage("OnCollisionEnter", new Collision());
        // The step sound, a grow start on entry, a grow stop, then the collision sound.
        Assert.Equal(new[] { "Scale_Step", "Object_Grow_Start", "Object_Grow_Stop", "Hit_Soft" }, Posted(pad));
    }

    [Fact]
    public void BeachMusicSwitchesOnceForThePlayerAndRearmsTheOtherTrigger()
    {
        BeachMusic NewTrigger(string name, string stop, string start, string start2)
        {
            BeachMusic music = HouseScene.Box(name, new Vector3(9, 0, 9), Vector3.one).AddComponent<BeachMusic>();
            music.stopMusicText = stop;
            music.startMusicText = start;
            music.startMusicText2 = start2;
            return music;
        }
        BeachMusic toBeach = NewTrigger("ToBeach", "Music_House_Stop", "Music_Beach_Start", "Ambience_Waves");
        BeachMusic toHouse = NewTrigger("ToHouse", "Music_Beach_Stop", "Music_House_Start", "Ambience_House");
        toBeach.otherTrigger = toHouse;
        toHouse.otherTrigger = toBeach;
        // With toHouse already marked triggered, the player entering it and a crate entering
        // toBeach are both expected to post nothing.
        toHouse.triggered = true;

        Enter(toHouse.gameObject, scene.player);
        Enter(toBeach.gameObject, Grabbable("Crate", Vector3.zero));
        Assert.Empty(Posted(scene.camera));
        Enter(toBeach.gameObject, scene.player);
        Enter(toBeach.gameObject, scene.player);
        // The two entries of the player into toBeach post its three events only once, on the
        // camera object.
        Assert.Equal(new[] { "Music_House_Stop", "Music_Beach_Start", "Ambience_Waves" }, Posted(scene.camera));
        // Firing toBeach rearms the other trigger.
        Assert.False(toHouse.triggered);
    }

    [Fact]
    public void EndingFadesItsTextsInOneAfterTheOtherThenOutOnce()
    {
        GameObject zone = HouseScene.Box("EndZone", new Vector3(9, 0, 9), Vector3.one);
        Ending ending = zone.AddComponent<Ending>();
        ending.endingScreen = new GameObject("EndingScreen");
        // The screen starts hidden, and Text.Update runs only for objects active in the hierarchy,
        // so the texts fade only once entry has shown it.
        ending.endingScreen.SetActive(false);
        Text NewText()
        {
            GameObject line = new GameObject("Line");
            line.transform.parent = ending.endingScreen.transform;
            return line.AddComponent<Text>();
        }
        ending.text1 = NewText();
        ending.text2 = NewText();
        float Alpha(Text t) => t.canvasRenderer.GetAlpha();

        Enter(zone, scene.player);
        Assert.True(ending.endingScreen.activeSelf);
        Engine.Run(50);
        // One second in, text1 is expected halfway and text2 still at 0, so text2's fade has not
        // yet begun.
        Assert.Equal(0.5f, Alpha(ending.text1), 1);
        Assert.Equal(0f, Alpha(ending.text2), 1);
        Engine.Run(100);
        Assert.Equal(1f, Alpha(ending.text1));
        Assert.Equal(1f, Alpha(ending.text2), 1);
        // Eight seconds in both texts are still fully shown; by eleven seconds both have faded
        // out.
        Engine.Run(400);
        Assert.Equal(1f, Alpha(ending.text2));
        Engine.Run(150);
        Assert.Equal(0f, Alpha(ending.text1));
        Assert.Equal(0f, Alpha(ending.text2));

        // A second entry is expected to start nothing: text1 stays at 0.
        Enter(zone, scene.player);
        Engine.Run(100);
        Assert.Equal(0f, Alpha(ending.text1));
    }

    [Fact]
    public void KillzoneReloadsTheSceneForThePlayerOnly()
    {
        // The build code stands in for scene 0; LoadScene only marks it, and at the end of the
        // frame the scene is emptied and this code runs.
        SceneManager.AddToBuild(0, () =>
        {
            HouseScene.Build(new Vector3(0, 1, 0));
            HouseScene.Box("Killzone", new Vector3(0, -20, 0), Vector3.one).AddComponent<Killzone>();
        });
        SceneManager.LoadScene(0);
        Engine.Run(1);
        // The constructor's player was destroyed with the rest of the old scene.
        Assert.False(scene.player);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject zone = FindKillzone();

        Enter(zone, Grabbable("Crate", Vector3.zero));
        Engine.Run(1);
        // A crate entering the killzone is expected to leave the scene alone.
        Assert.True(player);

        // Moving the player first shows that the player found after reload is a fresh one at the
        // build position, not the moved one.
        player.transform.position = new Vector3(0, 5, 0);
        Enter(zone, player);
        Engine.Run(1);
        Assert.False(player);
        Assert.Equal(new Vector3(0, 1, 0), GameObject.FindGameObjectWithTag("Player").transform.position);
        Assert.NotSame(zone, FindKillzone());
    }

    static GameObject FindKillzone() => Object.FindObjectOfType<Killzone>().gameObject;

    [Fact]
    public void PortalCameraMirrorsThePlayerCameraOntoItsPortal()
    {
        GameObject portal = new GameObject("Portal");
        portal.transform.position = new Vector3(20, 0, 0);
        portal.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        GameObject otherPortal = new GameObject("OtherPortal");
        otherPortal.transform.position = new Vector3(0, 0, 5);
        PortalCamera view = new GameObject("PortalView").AddComponent<PortalCamera>();
        view.playerCamera = scene.camera;
        view.portal = portal;
        view.otherPortal = otherPortal;
        Engine.Run(1);
        // Expected: the portal's position plus the player camera's offset from the other portal,
        // taken as is: (20, 0, 0) + ((0, 1.6, 0) - (0, 0, 5)).
        Assert.Equal(new Vector3(20, 1.6f, -5), view.transform.position);
        Vector3 forward = view.transform.forward;
        // The camera looks along +z, and the portal's 90° yaw turns that to +x.
        Assert.Equal(1f, forward.x, 3);
        Assert.Equal(0f, forward.z, 3);
    }

    [Fact]
    public void SenderTurnsAndMovesThePlayerOnceWhenItCrossesBehind()
    {
        GameObject sender = new GameObject("Sender");
        sender.transform.position = new Vector3(0, 1, 5);
        // Pitched 90° about x, the sender's up axis points along +z, so moving the player from z 6
        // to 4.9 crosses the sender's plane at z 5.
        sender.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
        GameObject receiver = new GameObject("Receiver");
        receiver.transform.position = new Vector3(10, 1, 5);
        receiver.transform.rotation = sender.transform.rotation * Quaternion.AngleAxis(30, Vector3.up);
        Sender send = sender.AddComponent<Sender>();
        send.player = scene.player;
        send.receiver = receiver;
        Transform player = scene.player.transform;

        player.position = new Vector3(0, 1, 6);
        sender.SendMessage("OnTriggerEnter", scene.player.GetComponent<Collider>());
        // Leaving before crossing means the crossing is expected to do nothing.
        sender.SendMessage("OnTriggerExit", scene.player.GetComponent<Collider>());
        player.position = new Vector3(0, 1, 4.9f);
        Engine.Run(1);
        Assert.Equal(new Vector3(0, 1, 4.9f), player.position);

        player.position = new Vector3(0, 1, 6);
        sender.SendMessage("OnTriggerEnter", scene.player.GetComponent<Collider>());
        // A frame runs while the player is still in front so the crossing is seen in the next
        // frame.
        Engine.Run(1);
        player.position = new Vector3(0, 1, 4.9f);
        Engine.Run(1);
        // The receiver is turned a further 30° about its own y; the player is expected to end up
        // turned 150° from where it started.
        Assert.Equal(150f, Quaternion.Angle(Quaternion.identity, player.rotation), 2);
        Vector3 offset = Quaternion.AngleAxis(150, Vector3.up) * new Vector3(0, 0, -0.1f);
        // The 0.1 the player had crossed past the sender is expected to reappear past the
        // receiver, turned by the same 150°.
        Assert.True(Vector3.Distance(receiver.transform.position + offset, player.position) < 0.001f);

        player.position = new Vector3(0, 1, 4.9f);
        Engine.Run(1);
        // Without a new entry, a second crossing is expected to move nothing.
        Assert.Equal(new Vector3(0, 1, 4.9f), player.position);
    }

    [Fact]
    public void SpawnPresentLeavesARandomPresentAndRises()
    {
        Shader standard = Shader.Register("Standard");
        GameObject prefabs = new GameObject("Prefabs");
        // The prefab sits under an inactive parent, and FindObjectOfType skips inactive objects,
        // so the renderer found afterwards is the spawned clone, which Instantiate leaves
        // unparented and active.
        prefabs.SetActive(false);
        GameObject present = new GameObject("Present");
        present.transform.parent = prefabs.transform;
        present.AddComponent<MeshRenderer>().materials = new[] { new Material(standard) { name = "Paper" } };
        SpawnPresent spawner = new GameObject("Spawner").AddComponent<SpawnPresent>();
        spawner.presentPrefab = present;
        spawner.choiceOfMaterial = new[] { new Material(standard) { name = "Red" }, new Material(standard) { name = "Gold" } };

        spawner.gameObject.SendMessage("OnBecameInvisible");
        // The spawner is expected to rise to y 0.3 and leave the present at its old position, the
        // origin.
        Assert.Equal(new Vector3(0, 0.3f, 0), spawner.transform.position);
        Renderer spawned = Object.FindObjectOfType<MeshRenderer>();
        Assert.Equal(Vector3.zero, spawned.transform.position);
        Assert.Equal("Paper", spawned.materials[0].name);
        // The spawned present keeps the prefab's paper material by name but not as the same
        // Material, and adds one of the two choices as its second material.
        Assert.NotSame(present.GetComponent<Renderer>().materials[0], spawned.materials[0]);
        Assert.Contains(spawned.materials[1].name, new[] { "Red", "Gold" });
        Vector3 size = spawned.transform.localScale;
        // The present's scale is expected to be random within these bounds on each axis.
        Assert.InRange(size.x, 19.8f, 34.65f);
        Assert.InRange(size.y, 7.42f, 24.75f);
        Assert.InRange(size.z, 19.8f, 34.65f);
    }

    [Fact]
    public void ChristmasLightsPulseFromTheirBaseColourOffsetByTwoOverN()
    {
        ChristmasLights lights = new GameObject("Lights").AddComponent<ChristmasLights>();
        Shader standard = Shader.Register("Standard");
        // Four bulbs, all with the same orange base colour.
        lights.bulb = Enumerable.Range(0, 4).Select(i => new Material(standard) { color = new Color(1, 0.5f, 0) }).ToArray();
        // 25 frames is half a second: bulb 1 is expected at full base colour, bulb 3 at 0, and
        // bulbs 0 and 2 level with each other somewhere between.
        Engine.Run(25);
        Color[] glow = lights.bulb.Select(b => b.GetColor("_EmissionColor")).ToArray();
        Assert.Equal(1f, glow[1].r, 2);
        Assert.Equal(0.5f, glow[1].g, 2);
        Assert.Equal(0f, glow[3].r, 2);
        Assert.Equal(glow[0].r, glow[2].r, 2);
        Assert.InRange(glow[0].r, 0.1f, 0.9f);
        // One second later bulbs 1 and 3 are expected to have swapped.
        Engine.Run(50);
        Assert.Equal(0f, lights.bulb[1].GetColor("_EmissionColor").r, 2);
        Assert.Equal(1f, lights.bulb[3].GetColor("_EmissionColor").r, 2);
    }

    [Fact]
    public void ColliderSoundPostsOnlyForImpactsAboveTwo()
    {
        GameObject pot = new GameObject("Pot");
        pot.AddComponent<ColliderSound>().hitType = "Hit_Metal";
        // An impulse of exactly 2 posts nothing; 2.1 posts the hit once.
        pot.SendMessage("OnCollisionEnter", new Collision { impulse = new Vector3(0, 2, 0) });
        Assert.Empty(Posted(pot));
        pot.SendMessage("OnCollisionEnter", new Collision { impulse = new Vector3(0, 2.1f, 0) });
        Assert.Equal(new[] { "Hit_Metal" }, Posted(pot));
    }

    [Fact]
    public void WheelArrowsSpinItAndSetItsOwnMotionAmount()
    {
        GameObject wheel = new GameObject("Wheel");
        wheel.AddComponent<Rigidbody>().useGravity = false;
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 500;
        Material shared = new Material(Shader.Register("Hidden/MotionVectors"));
        controller.motionVectorRenderer = new GameObject("Blur").AddComponent<MeshRenderer>();
        // One shared material is set on the renderer; reading Renderer.material swaps in the
        // renderer's own copy on first use.
        controller.motionVectorRenderer.materials = new[] { shared };
        float Motion() => controller.motionVectorRenderer.material.GetFloat("_MotionAmount");

        Input.SetKey(KeyCode.UpArrow, true);
        Engine.Run(2);
        // After 2 frames (0.04 s) the motion amount is expected at 0.1, and after 12 frames capped
        // at 0.25.
        Assert.Equal(0.1f, Motion(), 3);
        Engine.Run(10);
        Assert.Equal(0.25f, Motion());
        // The shared material keeps 0, as only the renderer's own copy was set.
        Assert.Equal(0f, shared.GetFloat("_MotionAmount"));

        Input.SetKey(KeyCode.UpArrow, false);
        // Releasing the key takes effect on the next frame; the spin is then zeroed by hand so the
        // down-arrow check starts from rest like the first.
        Engine.Run(1);
        wheel.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        Input.SetKey(KeyCode.DownArrow, true);
        Engine.Run(2);
        Assert.Equal(-0.1f, Motion(), 3);
    }

    [Fact]
    public void MaterialFactoryCachesOneNamedMaterialPerShaderAndDisposesThem()
    {
        Shader.Register("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        // The factory names the material from its shader and marks it DontSave.
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        // A shader name with nothing registered under it is expected to throw.
        Assert.Throws<System.ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

        factory.Dispose();
        // Object.Destroy takes effect only at the end of a frame, so one frame runs before the
        // material reads as missing and a fresh one is made.
        Engine.Run(1);
        Assert.False(bloom);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }
}
