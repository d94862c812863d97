using System.Linq;
using UnityEngine;
using Xunit;

public class HouseObjectTests : EngineTest
{
    /// <summary>
    /// Rebuilt for every test by the constructor, after the base constructor has reset the world;
    /// tests read its Prompt, player, camera and gameManager.
    /// </summary>
    readonly HouseScene scene;

    public HouseObjectTests() => scene = HouseScene.Build(new Vector3(0, 1, 0));

    // An object that the camera looks at, within reach.
    static GameObject Ahead(string name) => HouseScene.Box(name, new Vector3(0, 1.6f, 2), Vector3.one);

    /// <summary>
    /// Bare marker at (x, 0, 0), used as a teleport or camera target; asserts compare positions
    /// against it, e.g. Spot(20) is expected at (20, 0, 0).
    /// </summary>
    internal static Transform Spot(float x)
    {
        Transform spot = new GameObject("Spot").transform;
        spot.position = new Vector3(x, 0, 0);
        return spot;
    }

    [Fact]
    public void DresserTogglesWithSoundsAndPromptAndSoundsOnImpact()
    {
        // The expected sound list fixes the order: opening, closing, then the impact from the
        // hand-sent collision.
        GameObject dresser = Ahead("Dresser");
        Animator anim = dresser.AddComponent<Animator>();
        dresser.AddComponent<DresserSimple>();
        Press(KeyCode.E);
        Assert.True(anim.GetBool("open"));
        Assert.Equal("Press E to close", scene.Prompt);
        Press(KeyCode.E);
        Assert.False(anim.GetBool("open"));
        Assert.Equal("Press E to open", scene.Prompt);
        // An empty Collision, with no impulse or other object set, is enough to post Hit_Medium.
        dresser.SendMessage("OnCollisionEnter", new Collision());
        Assert.Equal(new[] { "Drawer_Open", "Drawer_Close", "Hit_Medium" }, Posted(dresser));
    }

    [Fact]
    public void DeskDrawerTogglesSilently()
    {
        GameObject desk = Ahead("Desk");
        Animator anim = desk.AddComponent<Animator>();
        desk.AddComponent<Desk_DrawerSimple>();
        Press(KeyCode.E);
        Assert.True(anim.GetBool("open"));
        Assert.Equal("Press E to close", scene.Prompt);
        // Same toggle and prompts as the dresser, but Posted staying empty shows this drawer posts
        // no sound.
        Assert.Empty(Posted(desk));
    }

    [Theory]
    [InlineData(true, -0.2f, "Drawer_Open")]
    [InlineData(false, 200f, "PetFlap")]
    public void PushersPushAlongTheCameraForward(bool bathDrawer, float speed, string sound)
    {
        // Each row gives the component, the z velocity it sets after two frames with E held, and
        // the single sound it posts; the drawer moves back toward the player at -0.2, the pet flap
        // away at 200.
        GameObject pushed = Ahead("Pushed");
        Rigidbody rb = pushed.AddComponent<Rigidbody>();
        // Gravity is off so no other force adds to the velocity being checked.
        rb.useGravity = false;
        if (bathDrawer) pushed.AddComponent<BathCounterDrawer>();
        else pushed.AddComponent<Petflap>();
        // E stays down across both frames, yet the sound list holds one entry, so it is posted
        // once, not once a frame.
        Input.SetKey(KeyCode.E, true);
        Engine.Run(2);
        Assert.Equal(speed, rb.velocity.z, 3);
        Assert.Equal(new[] { sound }, Posted(pushed));
    }

    [Fact]
    public void LockedDoorHintsAndUnlockedDoorTogglesAndUnlocksTheOtherSide()
    {
        GameObject front = Ahead("Door");
        DoorSimple door = front.AddComponent<DoorSimple>();
        door.anim = front.AddComponent<Animator>();
        // Locked with a hint: the first press shows the hint instead of the open prompt, posts
        // Door_Knob and leaves the animator closed.
        door.locked = true;
        door.hint = "Locked. Maybe a key?";
        // A second locked door linked as the other side; opening this door must unlock it.
        door.otherSide = new GameObject("Back").AddComponent<DoorSimple>();
        door.otherSide.locked = true;
        // One frame lets the look ray find the door, so the open prompt is set before any key goes
        // down.
        Engine.Run(1);
        Assert.Equal("Press E to open", scene.Prompt);
        Press(KeyCode.E);
        Assert.Equal("Locked. Maybe a key?", scene.Prompt);
        Assert.False(door.anim.GetBool("open"));

        // After unlocking by hand, the next press opens and posts Door_Regular_Open and the one
        // after closes and posts Door_Creak, giving the three-sound list below.
        door.locked = false;
        Press(KeyCode.E);
        Assert.True(door.anim.GetBool("open"));
        Assert.False(door.otherSide.locked);
        Press(KeyCode.E);
        Assert.False(door.anim.GetBool("open"));
        Assert.Equal(new[] { "Door_Knob", "Door_Regular_Open", "Door_Creak" }, Posted(front));
    }

    [Fact]
    public void KeyIsPickedUpByLookingSlidesIntoTheLockAndUnlocksTheDoor()
    {
        DoorSimple mainDoor = new GameObject("MainDoor").AddComponent<DoorSimple>();
        mainDoor.locked = true;
        // The trigger sits at (3, 1, 3), away from the camera's line toward the key; its
        // KeyCollider reports to the game manager's PlayerInfo.
        GameObject trigger = HouseScene.Box("MainDoorTrigger", new Vector3(3, 1, 3), Vector3.one);
        trigger.AddComponent<KeyCollider>().gameManager = scene.gameManager;
        GameObject hook = new GameObject("Hook");
        // The key starts on a hook and tagged Grabbable; one frame of looking at it shows its own
        // prompt and detaches it from the hook.
        GameObject keyObject = Ahead("Key");
        keyObject.tag = "Grabbable";
        keyObject.transform.parent = hook.transform;
        keyObject.AddComponent<Rigidbody>();
        Key key = keyObject.AddComponent<Key>();
        key.mainDoor = mainDoor;
        key.mainDoorTrigger = trigger;
        Engine.Run(1);
        Assert.Equal("This is the main door key!", scene.Prompt);
        Assert.Null(keyObject.transform.parent);
        // Holding the left mouse button grabs it onto the GrabbedObject layer; five more frames
        // show the pickup sound is posted only once.
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Run(1);
        Assert.Equal(LayerMask.NameToLayer("GrabbedObject"), keyObject.layer);
        Engine.Run(5);
        Assert.Equal(new[] { "Key_Pickup" }, Posted(keyObject));

        PlayerInfo info = scene.gameManager.GetComponent<PlayerInfo>();
        // The player's collider leaves isKeyNearDoor false; only the key's collider sets it.
        trigger.SendMessage("OnTriggerEnter", scene.player.GetComponent<Collider>());
        Assert.False(info.isKeyNearDoor);
        trigger.SendMessage("OnTriggerEnter", keyObject.GetComponent<Collider>());
        Assert.True(info.isKeyNearDoor);
        // The key's own trigger entry puts it back on layer 0; within 100 frames it slides to
        // within 0.1 of the trigger's centre while the door stays locked, and within 60 more the
        // door unlocks, keyUsed is set and the key is destroyed.
        keyObject.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
        Assert.Equal(0, keyObject.layer);
        Engine.Run(100);
        Assert.True(Vector3.Distance(keyObject.transform.position, trigger.transform.position) < 0.1f);
        Assert.True(mainDoor.locked);
        Engine.Run(60);
        Assert.False(mainDoor.locked);
        Assert.True(info.keyUsed);
        // UnityEngine.Object converts to false once destroyed, which is what this assert relies
        // on.
        Assert.False(keyObject);
        Assert.Equal(new[] { "Key_Pickup", "Door_Unlock_Open" }, Posted(keyObject));
        // Leaving the trigger clears the flag again.
        trigger.SendMessage("OnTriggerExit", keyObject.GetComponent<Collider>());
        Assert.False(info.isKeyNearDoor);
    }

    [Fact]
    public void PortalOpensWithTheDoorOnceTheKeyIsUsedAndTeleports()
    {
        var look = Shader.Register("Standard");
        // Builds an inactive portal with a collider and one Standard material, so the test can see
        // when it is switched on and which texture it gets.
        GameObject NewPortal(string name)
        {
            GameObject p = new GameObject(name);
            p.AddComponent<MeshRenderer>().materials = new[] { new Material(look) };
            p.AddComponent<Collider>();
            p.SetActive(false);
            return p;
        }
        GameObject frame = Ahead("FrontDoor");
        frame.AddComponent<Animator>();
        Door door = frame.AddComponent<Door>();
        door.gameManager = scene.gameManager;
        door.portal = NewPortal("InsidePortal");
        InsideTeleport inside = door.portal.AddComponent<InsideTeleport>();
        inside.targetTP = new[] { Spot(10), Spot(20) };
        inside.targetTexture = new[] { new Texture(), new Texture() };
        door.outSidePortals = new[] { NewPortal("Outside0"), NewPortal("Outside1") };
        foreach (GameObject o in door.outSidePortals) o.AddComponent<OutsideTeleport>().targetTexture = new Texture();

        // Four presses open and close the door twice before keyUsed is set; the portal stays off
        // throughout.
        for (int i = 0; i < 4; i++) Press(KeyCode.E);
        Assert.False(door.portal.activeSelf);

        // With keyUsed set, the next opening also activates the portal.
        scene.gameManager.GetComponent<PlayerInfo>().keyUsed = true;
        Press(KeyCode.E);
        Assert.True(frame.GetComponent<Animator>().GetBool("open"));
        Assert.Equal("Press E to close", scene.Prompt);
        Assert.True(door.portal.activeSelf);
        // num is the index InsideTeleport picked: it selects the inside texture, the inside
        // teleport target and the one outside portal switched on, while 1 - num, the other of the
        // two, stays off.
        int num = inside.num;
        Assert.Same(inside.targetTexture[num], door.portal.GetComponent<MeshRenderer>().material.mainTexture);
        GameObject outside = door.outSidePortals[num];
        Assert.True(outside.activeSelf);
        Assert.False(door.outSidePortals[1 - num].activeSelf);
        // The active outside portal targets the door frame itself and shows its own texture.
        Assert.Same(frame.transform, outside.GetComponent<OutsideTeleport>().targetTP);
        Assert.Same(outside.GetComponent<OutsideTeleport>().targetTexture, outside.GetComponent<MeshRenderer>().material.mainTexture);

        // The inside portal moves the player to Spot num; the outside one to the frame's (0, 1.6,
        // 2) plus 2 in z, i.e. (0, 1.6, 4).
        door.portal.SendMessage("OnTriggerEnter", scene.player.GetComponent<Collider>());
        Assert.Equal(inside.targetTP[num].position, scene.player.transform.position);
        outside.SendMessage("OnTriggerEnter", scene.player.GetComponent<Collider>());
        Assert.Equal(frame.transform.position + new Vector3(0, 0, 2), scene.player.transform.position);

        // Putting the player back at the start makes the camera face the door again, so the
        // closing press reaches it and turns the portal off.
        scene.player.transform.position = new Vector3(0, 1, 0);
        Press(KeyCode.E);
        Assert.False(door.portal.activeSelf);
    }

    [Fact]
    public void DryerDialTurnsGravityAfterThreeSeconds()
    {
        GameObject dryerObject = Ahead("Dryer");
        dryerObject.AddComponent<Dryer>().dial = new GameObject("Dial");
        // Press spends two frames, so 148 more make 150 frames after E went down with no start
        // sound and 10 more make 160 with it; the start lies in that gap.
        Press(KeyCode.E);
        Engine.Run(148);
        Assert.DoesNotContain("Dryer_Start", Posted(dryerObject));
        Engine.Run(10);
        Assert.Contains("Dryer_Start", Posted(dryerObject));
        // While running the prompt is a single space. After the second press, 50 frames leave
        // gravity part way round, pointing down and more than 5 toward -x yet still 9.81 long; 100
        // frames later it points fully along -x.
        Assert.Equal(" ", scene.Prompt);
        Press(KeyCode.E);
        Engine.Run(50);
        Vector3 g = Physics.gravity;
        Assert.True(g.x < -5 && g.y < 0 && g.z == 0);
        Assert.Equal(9.81f, g.magnitude, 3);

        Engine.Run(100);
        Assert.Equal(-9.81f, Physics.gravity.x, 3);
        Assert.Equal(0f, Physics.gravity.y, 3);
        // The stop sound and the dial prompt return once the run is over.
        Assert.Equal(new[] { "Washer_Dial", "Dryer_Start", "Dryer_Stop" }, Posted(dryerObject));
        Assert.Equal("Press E to turn dial on Dryer", scene.Prompt);
    }

    [Fact]
    public void DryerDialWrapsPastAFullTurn()
    {
        GameObject dryerObject = Ahead("Dryer");
        dryerObject.AddComponent<Dryer>().dial = new GameObject("Dial");
        // Five quick presses and 400 frames end at the same gravity as the other dryer test: -9.81
        // in x, 0 in y.
        for (int i = 0; i < 5; i++) Press(KeyCode.E);
        Engine.Run(400);
        Assert.Equal(-9.81f, Physics.gravity.x, 3);
        Assert.Equal(0f, Physics.gravity.y, 3);
    }

    [Fact]
    public void FlashlightTogglesItsShaftSoundAndPrompt()
    {
        GameObject torch = Ahead("Flashlight");
        torch.AddComponent<Animator>();
        Flashlight flashlight = torch.AddComponent<Flashlight>();
        flashlight.lightShaft = new GameObject("LightShaft");
        flashlight.lightShaft.SetActive(false);
        // One frame of looking sets the switch-on prompt before any press.
        Engine.Run(1);
        Assert.Equal("Press E to switch on Flashlight", scene.Prompt);
        Press(KeyCode.E);
        Assert.True(flashlight.lightShaft.activeSelf);
        Assert.Equal("Press E to switch off Flashlight", scene.Prompt);
        Press(KeyCode.E);
        Assert.False(flashlight.lightShaft.activeSelf);
        Assert.Equal("Press E to switch on Flashlight", scene.Prompt);
        Assert.Equal(new[] { "Flashlight_On", "Flashlight_Off" }, Posted(torch));
        // The shaft's own list holds only Object_Shrink_Stop, from switching off; switching on
        // posts nothing there.
        Assert.Equal(new[] { "Object_Shrink_Stop" }, Posted(flashlight.lightShaft));
    }

    [Fact]
    public void LightShaftShrinksWhatIsInsideButTheFlashlight()
    {
        GameObject shaft = new GameObject("LightShaft");
        shaft.AddComponent<LightShaft>();
        GameObject crate = HouseScene.Box("Crate", new Vector3(5, 0, 5), Vector3.one);
        crate.tag = "Grabbable";
        GameObject torch = HouseScene.Box("Flashlight", new Vector3(5, 0, 6), Vector3.one);
        torch.tag = "Grabbable";
        torch.AddComponent<Flashlight>();
        GameObject wall = HouseScene.Box("Wall", new Vector3(5, 0, 7), Vector3.one);
        // Four colliders enter by hand: a Grabbable crate, the Grabbable flashlight, an untagged
        // wall and the player; only the crate and the player shrink.
        foreach (GameObject o in new[] { crate, torch, wall, scene.player })
            shaft.SendMessage("OnTriggerEnter", o.GetComponent<Collider>());
        // After 50 frames the crate and player are at half scale; the crate keeps shrinking, to
        // about 0.14 after 100 more, with start and stop sounds on the shaft.
        Engine.Run(50);
        Assert.Equal(0.5f, crate.transform.localScale.x, 3);
        Assert.Equal(0.5f, scene.player.transform.localScale.y, 3);
        Assert.Equal(Vector3.one, torch.transform.localScale);
        Assert.Equal(Vector3.one, wall.transform.localScale);
        Engine.Run(100);
        Assert.InRange(crate.transform.localScale.x, 0.13f, 0.15f);
        Assert.Equal(new[] { "Object_Shrink_Start", "Object_Shrink_Stop" }, Posted(shaft));
    }

    [Fact]
    public void MobileChargesThenBlastsNearbyBodiesAndCanBeArmedAgain()
    {
        GameObject phone = Ahead("Mobile");
        phone.AddComponent<Rigidbody>().isKinematic = true;
        phone.AddComponent<Mobile>();
        Rigidbody Body(string name, Vector3 at, string layer)
        {
            // Small boxes with gravity off, so any velocity comes only from the blast.
            GameObject o = HouseScene.Box(name, at, new Vector3(0.2f, 0.2f, 0.2f));
            o.layer = LayerMask.NameToLayer(layer);
            Rigidbody rb = o.AddComponent<Rigidbody>();
            rb.useGravity = false;
            return rb;
        }
        // Near is 2 to one side of the phone, Far 5, and FloorSound 2 on the other side but on the
        // FloorSoundCollider layer; only Near is pushed, along +x.
        Rigidbody near = Body("Near", new Vector3(2, 1.6f, 2), "Default");
        Rigidbody far = Body("Far", new Vector3(5, 1.6f, 2), "Default");
        Rigidbody floorSound = Body("FloorSound", new Vector3(-2, 1.6f, 2), "FloorSoundCollider");
        Engine.Run(1);
        Assert.Equal("Battery at 100%, no reception. Press E to run app", scene.Prompt);

        // Counting from E going down, 51 frames show the battery at about 150%; at 99 frames
        // nothing is posted and by 104 the blast has been, so it falls between.
        Press(KeyCode.E);
        Engine.Run(49);
        Assert.Matches(@"^Battery at 1(49|50|51)%, no reception\.$", scene.Prompt);
        Engine.Run(48);
        Assert.Empty(Posted(phone));
        Engine.Run(5);
        Assert.Equal(new[] { "Explode_Mobile" }, Posted(phone));
        Assert.True(near.velocity.x > 0);
        Assert.Equal(Vector3.zero, far.velocity);
        Assert.Equal(Vector3.zero, floorSound.velocity);
        // After the blast the phone is on layer 0 with the idle prompt, and a new press starts
        // charging again, its prompt beginning "Battery at 10" instead of the idle text.
        Assert.Equal(0, phone.layer);
        Assert.Equal("Battery at 100%, no reception. Press E to run app", scene.Prompt);
        Press(KeyCode.E);
        Assert.StartsWith("Battery at 10", scene.Prompt);
        Assert.NotEqual("Battery at 100%, no reception. Press E to run app", scene.Prompt);
    }

    [Fact]
    public void CushionSpinsThenShootsAtThePlayerAndRestartsOnceAtRest()
    {
        GameObject cushionObject = Ahead("Cushion");
        Rigidbody rb = cushionObject.AddComponent<Rigidbody>();
        cushionObject.AddComponent<SofaCushion>();
        // Two frames in, the prompt is empty and gravity is off for the spin.
        Engine.Run(2);
        Assert.Equal("", scene.Prompt);
        Assert.False(rb.useGravity);
        // 140 more frames lift it about 0.981 above its start height of 1.6, checked to one
        // decimal.
        Engine.Run(140);
        Assert.Equal(1.6f + 0.981f, rb.position.y, 1);
        Assert.Equal(new[] { "Pillow_Spin_Start" }, Posted(cushionObject));

        // Within 10 frames gravity is back on, the spin sounds end with a whoosh, and it flies at
        // -2 in z, back toward the player at z = 0.
        Engine.Run(10);
        Assert.True(rb.useGravity);
        Assert.Equal(new[] { "Pillow_Spin_Start", "Pillow_Spin_Stop", "Pillow_Whoosh" }, Posted(cushionObject));
        Assert.Equal(-2f, rb.velocity.z, 1);

        // Putting it back at rest at its start without gravity starts a second spin within two
        // frames.
        rb.position = new Vector3(0, 1.6f, 2);
        rb.useGravity = false;
        rb.velocity = rb.angularVelocity = Vector3.zero;
        Engine.Run(2);
        Assert.Equal(2, Posted(cushionObject).Count(e => e == "Pillow_Spin_Start"));
    }

    [Fact]
    public void CushionImpactSoundsOnlyWhenHardAndNotAgainstACushion()
    {
        GameObject cushionObject = HouseScene.Box("Cushion", new Vector3(5, 0, 5), Vector3.one);
        cushionObject.AddComponent<Rigidbody>();
        cushionObject.AddComponent<SofaCushion>();
        GameObject other = new GameObject("OtherCushion");
        other.AddComponent<Rigidbody>();
        other.AddComponent<SofaCushion>();
        // An impulse of 0.9 from the player and one of 3 from another cushion stay silent while
        // 1.1 from the player posts, so the cutoff lies above 0.9 and at most 1.1.
        cushionObject.SendMessage("OnCollisionEnter", new Collision { impulse = new Vector3(0, 0.9f, 0), gameObject = scene.player });
        cushionObject.SendMessage("OnCollisionEnter", new Collision { impulse = new Vector3(0, 3, 0), gameObject = other });
        Assert.Empty(Posted(cushionObject));
        cushionObject.SendMessage("OnCollisionEnter", new Collision { impulse = new Vector3(0, 1.1f, 0), gameObject = scene.player });
        Assert.Equal(new[] { "Pillow_Impact" }, Posted(cushionObject));
    }

    [Fact]
    public void TvCyclesItsCamerasEveryTwoSecondsAndResumesWhereItWas()
    {
        GameObject set = Ahead("TV");
        TV tv = set.AddComponent<TV>();
        tv.screen = new GameObject("Screen");
        tv.screen.SetActive(false);
        tv.textMesh = new GameObject("Caption").AddComponent<TextMesh>();
        tv.windowCam = new GameObject("WindowCam").AddComponent<Camera>();
        tv.cameraLocation = new[] { Spot(10), Spot(20), Spot(30) };
        tv.camText = new[] { "Garden", "Street", "Beach" };
        // The window camera is off after one frame, before any press.
        Engine.Run(1);
        Assert.False(tv.windowCam.enabled);

        Press(KeyCode.E);
        Assert.True(tv.windowCam.enabled && tv.screen.activeSelf);
        Assert.Equal(new Vector3(10, 0, 0), tv.windowCam.transform.position);
        Assert.Equal("Garden", tv.textMesh.text);
        Assert.Equal("Press E to turn off TV", scene.Prompt);
        // 100 frames move the camera to the second spot and caption.
        Engine.Run(100);
        Assert.Equal(new Vector3(20, 0, 0), tv.windowCam.transform.position);
        Assert.Equal("Street", tv.textMesh.text);

        Press(KeyCode.E);
        Assert.False(tv.windowCam.enabled || tv.screen.activeSelf);
        // 300 frames while off don't advance it: turning on again shows Street, and 200 frames
        // later it has passed Beach and wrapped to Garden at the first spot.
        Engine.Run(300);
        Press(KeyCode.E);
        Assert.Equal("Street", tv.textMesh.text);
        Engine.Run(200);
        Assert.Equal("Garden", tv.textMesh.text);
        Assert.Equal(new Vector3(10, 0, 0), tv.windowCam.transform.position);
        Assert.Equal(new[] { "TV_On", "TV_Off", "TV_On" }, Posted(set));
    }
}
