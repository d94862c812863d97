using UnityEngine;


//This is used to see if the player's got the key next to the door or not to show hints
public class KeyCollider : MonoBehaviour
{
    public GameObject gameManager;

    void OnTriggerEnter(Collider other)
    {
        // Reacts only to the key. The flag clears when the key leaves the trigger.
        if(other.gameObject.GetComponent<Key>() != null)
        {
            gameManager.GetComponent<PlayerInfo>().isKeyNearDoor = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<Key>() != null)
        {
            gameManager.GetComponent<PlayerInfo>().isKeyNearDoor = false;
        }
    }
}
