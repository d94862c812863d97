/*
 * Swaps the music when the player enters this trigger by posting one stop event and two start
 * events. It then disarms itself and re-arms the linked trigger, so walking back and forth between
 * a pair of these triggers switches tracks each time.
 */
using UnityEngine;

public class BeachMusic : MonoBehaviour
{
    public BeachMusic otherTrigger;
    public bool triggered;
    public string stopMusicText;
    public string startMusicText;
    public string startMusicText2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !triggered)
        {
            // All three events go to the object holding FPCameraController.
            AkSoundEngine.PostEvent(stopMusicText, FindObjectOfType<FPCameraController>().gameObject);
            AkSoundEngine.PostEvent(startMusicText, FindObjectOfType<FPCameraController>().gameObject);
            AkSoundEngine.PostEvent(startMusicText2, FindObjectOfType<FPCameraController>().gameObject);
            triggered = true;
            otherTrigger.triggered = false;
        }
    }
}
