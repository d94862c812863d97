/*
 * Flags contact: collision entry or any frame inside a trigger sets IsColliding, and only
 * collision exit clears it.
 */
using UnityEngine;

public class GrabbableObject : MonoBehaviour
{
    public bool IsColliding { get; private set; }

    private void OnCollisionEnter(Collision collision)
    {
        IsColliding = true;
    }

    private void OnTriggerStay(Collider other)
    {
        IsColliding = true;
    }

    private void OnCollisionExit(Collision collision)
    {
        IsColliding = false;
    }
}
