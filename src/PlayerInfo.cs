using UnityEngine;

/// <summary>
/// The player's progress, on the game manager object.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    // Set when the key has unlocked the main door; Door opens its portal only after that.
    public bool keyUsed;
    // Set while the key is in the main door's KeyCollider trigger.
    public bool isKeyNearDoor;
}
