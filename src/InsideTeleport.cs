/*
 * Teleports anything entering its trigger to targetTP[num], using that point's local rotation;
 * Door picks num when it spawns the portal.
 */
using UnityEngine;

public class InsideTeleport : MonoBehaviour
{
    public Transform[] targetTP;
    public Texture[] targetTexture;

    [HideInInspector]
    public int num;

    private void OnTriggerEnter(Collider other)
    {
        other.transform.position = targetTP[num].position;
        other.transform.rotation = targetTP[num].localRotation;
    }
}
