/*
 * Teleports the player to receiver when, while inside this trigger, they cross behind the plane
 * facing this object's up vector. The player is turned by a yaw taken from the two objects'
 * rotations, and their offset is turned the same way.
 */
using UnityEngine;

public class Sender : MonoBehaviour
{
    public GameObject player;
    public GameObject receiver;

    private float prevDot;

    private bool playerOverlapping;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(playerOverlapping)
        {
            float dot = Vector3.Dot(transform.up, player.transform.position - transform.position);
            // A negative dot product means the player's position lies on the side opposite
            // transform.up.
            if (dot < 0)
            {
                // The turn is 180 minus the unsigned angle between rotations: matching rotations
                // give 180 degrees, opposite ones 0.
                float rotationDiff = -Quaternion.Angle(transform.rotation, receiver.transform.rotation);
                rotationDiff += 180;
                player.transform.Rotate(Vector3.up, rotationDiff);

                Vector3 positionOffset = player.transform.position - transform.position;
                positionOffset = Quaternion.Euler(0, rotationDiff, 0) * positionOffset;

                Vector3 newPosition = receiver.transform.position + positionOffset;
                player.transform.position = newPosition;
                playerOverlapping = false;
            }

            prevDot = dot;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            playerOverlapping = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            playerOverlapping = false;
        }
    }
}
