/*
 * Teleports anything entering its trigger to two units along world z from targetTP, using
 * targetTP's local rotation.
 */
using UnityEngine;

public class OutsideTeleport : MonoBehaviour
{
    public Transform targetTP;
    public Texture targetTexture;

    private void OnTriggerEnter(Collider other)
    {
        other.transform.position = targetTP.position + new Vector3(0,0,2);
        other.transform.rotation = targetTP.localRotation;
    }
}
