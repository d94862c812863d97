using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : EngineTest
{
    readonly HouseScene scene;

    public PlayerTests() => scene = HouseScene.Build(new Vector3(0, 1, 0));

    /// <summary>
    /// Whole rotation angle from identity; for a body turned only about up this is its yaw in
    /// degrees.
    /// </summary>
    static float Yaw(Transform t) => Quaternion.Angle(Quaternion.identity, t.rotation);

    [Fact]
    public void MouseLookYawsTheBodyAndPitchesTheCameraWithSmoothing()
    {
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 100);
        // One look step a frame, whatever the frame's length.
        Engine.Run(1, 0.01f);
        // Mouse X at 1 turns 1° in the first frame and 1.5° more in the second, to 2.5°, although
        // the axis is unchanged.
        Assert.Equal(1f, Yaw(scene.player.transform), 3);
        Engine.Run(1, 0.04f);
        Assert.Equal(2.5f, Yaw(scene.player.transform), 3);
        Assert.Equal(Vector3.up, scene.player.transform.up);
        Assert.True(scene.player.transform.forward.x > 0);

        // Mouse Y at 100 over 22 frames stops the camera's pitch at 80° upward, while the body
        // stays upright.
        Engine.Run(20);
        Assert.Equal(80f, Quaternion.Angle(Quaternion.identity, scene.camera.transform.localRotation), 3);
        Assert.True(scene.camera.transform.forward.y > 0.98f);
        Assert.Equal(new[] { "Music_House_Start" }, Posted(scene.camera));
    }

    [Fact]
    public void NothingTurnsWhileNotActivated()
    {
        // With activated off, five frames of Mouse X leave the yaw at exactly 0.
        scene.Look.activated = false;
        Input.SetAxis("Mouse X", 1);
        Engine.Run(5);
        Assert.Equal(0f, Yaw(scene.player.transform));
    }

    [Fact]
    public void RayLooksThroughPlayerLayersAndHidesThePanelPastReachOrWithoutInteractable()
    {
        GameObject inspect = HouseScene.Box("Painting", new Vector3(0, 1.6f, 2.5f), Vector3.one);
        inspect.AddComponent<BasicInteract>().text = "A painting";
        // Boxes on the three player-side layers sit between camera and painting; the ray passes
        // them and still finds the painting.
        foreach (string layer in new[] { "Player", "GrabbedObject", "FloorSoundCollider" })
            HouseScene.Box(layer, new Vector3(0, 1.6f, 1.2f), new Vector3(1, 1, 0.1f)).layer = LayerMask.NameToLayer(layer);
        Engine.Run(1);
        Assert.Equal("A painting", scene.Prompt);
        // E on a BasicInteract keeps its text and posts nothing; the only sound anywhere is the
        // music start.
        Press(KeyCode.E);
        Assert.Equal("A painting", scene.Prompt);
        Assert.Equal(new[] { "Music_House_Start" }, Posted());

        // At z = 4 the painting is past reach and the prompt is null; a Default-layer wall in
        // front clears it the same way.
        inspect.transform.position = new Vector3(0, 1.6f, 4);
        Engine.Run(1);
        Assert.Null(scene.Prompt);

        inspect.transform.position = new Vector3(0, 1.6f, 2.5f);
        HouseScene.Box("Wall", new Vector3(0, 1.6f, 1.5f), new Vector3(1, 1, 0.1f));
        Engine.Run(1);
        Assert.Null(scene.Prompt);
    }

    [Fact]
    public void GrabCarriesTheObjectToTheCarryPointAndReleaseDropsIt()
    {
        GameObject box = HouseScene.Box("Crate", new Vector3(0, 1.6f, 2.5f), new Vector3(0.2f, 0.2f, 0.2f));
        box.tag = "Grabbable";
        Rigidbody rb = box.AddComponent<Rigidbody>();
        rb.mass = 2;
        rb.isKinematic = true;
        Engine.Run(1);
        // The grab indicator shows while the Grabbable box is within reach and hides once it is
        // moved to z = 4.
        Assert.True(scene.grabIndicator.activeSelf);
        box.transform.position = new Vector3(0, 1.6f, 4);
        Engine.Run(1);
        Assert.False(scene.grabIndicator.activeSelf);
        box.transform.position = new Vector3(0, 1.6f, 2.5f);

        // Holding the mouse button grabs it: GrabbedObject layer, gravity off, and a first pull of
        // -3 in z toward the player.
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Run(1);
        Assert.Equal(LayerMask.NameToLayer("GrabbedObject"), box.layer);
        Assert.False(rb.useGravity);
        Assert.Equal(-3f, rb.velocity.z, 3);

        // Made non-kinematic so the pull moves it; it settles at z = 1.5 and camera height 1.6.
        rb.isKinematic = false;
        Engine.Run(300);
        Assert.Equal(1.5f, rb.position.z, 3);
        Assert.Equal(1.6f, rb.position.y, 3);

        // A shelf spanning z 1.0 to 1.1 in the way moves the resting point to its near face at
        // 1.0.
        HouseScene.Box("Shelf", new Vector3(0, 1.6f, 1.05f), new Vector3(1, 1, 0.1f));
        Engine.Run(300);
        Assert.Equal(1f, rb.position.z, 3);

        // Release restores layer 0 and gravity and leaves it moving away from the player in +z.
        Input.SetKey(KeyCode.Mouse0, false);
        Engine.Run(2);
        Assert.Equal(0, box.layer);
        Assert.True(rb.useGravity);
        Assert.True(rb.velocity.z > 0);
    }

    [Fact]
    public void ContactsSetTheGrabFlags()
    {
        GameObject box = HouseScene.Box("Crate", new Vector3(0, 1, 5), Vector3.one);
        box.AddComponent<GrabbedItem>();
        GrabbableObject grabbable = box.AddComponent<GrabbableObject>();
        Engine.Run(1);

        // The player's trigger entry sets the look's grabbedTouched; collision enter and exit set
        // and clear IsColliding, and a trigger stay sets it again.
        box.SendMessage("OnTriggerEnter", scene.player.GetComponent<Collider>());
        Assert.True(scene.Look.grabbedTouched);

        box.SendMessage("OnCollisionEnter", new Collision());
        Assert.True(grabbable.IsColliding);
        box.SendMessage("OnCollisionExit", new Collision());
        Assert.False(grabbable.IsColliding);
        box.SendMessage("OnTriggerStay", scene.player.GetComponent<Collider>());
        Assert.True(grabbable.IsColliding);
    }

    [Fact]
    public void WalkingFollowsFacingSpeedAndScale()
    {
        PlayerController walker = scene.player.GetComponent<PlayerController>();
        scene.Look.activated = false;
        // Turned 90° about up and at half scale, 10 frames of Vertical move 0.8 along x and none
        // along z, so the step follows the facing and shrinks with the scale.
        scene.player.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        scene.player.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        Input.SetAxis("Vertical", 1);
        Engine.Run(10);
        Assert.Equal(0.8f, scene.player.transform.position.x, 3);
        Assert.Equal(0f, scene.player.transform.position.z, 3);

        // Shift gives walkSpeed and adding Control keeps walkSpeed at full height; only Control
        // alone crouches, and releasing both restores speed 8 and height 2.
        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Run(1);
        Assert.Equal(walker.walkSpeed, walker.speed);
        Input.SetKey(KeyCode.LeftControl, true);
        Engine.Run(1);
        Assert.Equal(walker.walkSpeed, walker.speed);
        Assert.Equal(2f, scene.player.GetComponent<CharacterController>().height);

        Input.SetKey(KeyCode.LeftShift, false);
        Engine.Run(1);
        Assert.Equal(walker.crouchHeight, scene.player.GetComponent<CharacterController>().height);
        Input.SetKey(KeyCode.LeftControl, false);
        Engine.Run(1);
        Assert.Equal(8f, walker.speed);
        Assert.Equal(2f, scene.player.GetComponent<CharacterController>().height);
    }

    [Fact]
    public void FootstepsPostAtMostEveryThirdOfASecondWhileMoving()
    {
        // Five idle frames first; 50 frames of strafing then 50 still give 3 or 4 footsteps in
        // total.
        Engine.Run(5);
        Input.SetAxis("Horizontal", 1);
        Engine.Run(50);
        Input.SetAxis("Horizontal", 0);
        Engine.Run(50);
        Assert.InRange(Posted(scene.player).Count(e => e == "Player_Footstep"), 3, 4);
    }

    [Fact]
    public void JumpRisesAndGravityBringsThePlayerBack()
    {
        // Two frames settle the player; five frames of Space lift it above 1.3, and 100 frames
        // bring it back to 1 and grounded.
        Engine.Run(2);
        Input.SetKey(KeyCode.Space, true);
        Engine.Run(5);
        Input.SetKey(KeyCode.Space, false);
        Assert.True(scene.player.transform.position.y > 1.3f);
        Engine.Run(100);
        Assert.Equal(1f, scene.player.transform.position.y, 3);
        Assert.True(scene.player.GetComponent<CharacterController>().isGrounded);

        // At y = 3 it is airborne; applyVerticalSpeed(5) still lifts it more than 0.4 within five
        // frames.
        scene.player.transform.position = new Vector3(0, 3, 0);
        Engine.Run(1);
        float airborne = scene.player.transform.position.y;
        scene.player.GetComponent<PlayerController>().applyVerticalSpeed(5);
        Engine.Run(5);
        Assert.True(scene.player.transform.position.y > airborne + 0.4f);
    }

    [Fact]
    public void SettingsSetTheVolumesAndTheMouseSensitivity()
    {
        // Levels go to the BGM_Volume and SFX_Volume RTPCs with no game object; sensitivity 3
        // makes one frame of Mouse X at 1 yaw 3° instead of the look test's 1°.
        SetAudioLevels settings = new GameObject("Menu").AddComponent<SetAudioLevels>();
        settings.SetMusicLevel(40);
        settings.SetSfxLevel(70);
        Assert.Equal(40f, AkSoundEngine.rtpcValues[("BGM_Volume", null)]);
        Assert.Equal(70f, AkSoundEngine.rtpcValues[("SFX_Volume", null)]);

        settings.SetMouseSensi(3);
        Input.SetAxis("Mouse X", 1);
        Engine.Run(1);
        Assert.Equal(3f, Yaw(scene.player.transform), 3);
    }

    [Fact]
    public void HomeKeySetsWeakGravityAlongMinusZ()
    {
        // A keypress on a bare object listens for Home, which sets gravity to (0, 0, -1).
        new GameObject("Keys").AddComponent<keypress>();
        Press(KeyCode.Home);
        Assert.Equal(new Vector3(0, 0, -1), Physics.gravity);
    }
}
