/*
 * Toggles a flashlight on interact, keeping its animator's open flag, light shaft object and
 * on/off sounds in step. Its prompt is built from that animator flag.
 */
using UnityEngine;

public class Flashlight : MonoBehaviour, Interactable
{
    public Animator anim;
    bool isTurnedOn;
    public GameObject lightShaft;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any animator assigned in the inspector with the one on this object.
        anim = GetComponent<Animator>();
    }

    public void Interact()
    {
        isTurnedOn = !isTurnedOn;
        anim.SetBool("open", isTurnedOn);
        lightShaft.SetActive(isTurnedOn);
        if (isTurnedOn)
        {
            AkSoundEngine.PostEvent("Flashlight_On", this.gameObject);
        }
        else
        {
            AkSoundEngine.PostEvent("Flashlight_Off", this.gameObject);
            // Deactivating the shaft stops the Update of its scripts, so the shrink sound is
            // stopped on it from here.
            AkSoundEngine.PostEvent("Object_Shrink_Stop", lightShaft);
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        AkSoundEngine.PostEvent("Hit_Soft", this.gameObject);
    }

    public string ShowMessage()
    {
        if (!anim.GetBool("open"))
        {
            return "Press E to switch on Flashlight";
        }
        else if (anim.GetBool("open"))
        {
            return "Press E to switch off Flashlight";
        }
        else
        {
            return " ";
        }

    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
