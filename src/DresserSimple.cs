/*
 * Dresser drawer that works like the bedside drawer: E toggles open, drives the Animator bool and
 * posts the matching drawer sound, and ShowMessage returns the prompt.
 */
using UnityEngine;


public class DresserSimple : MonoBehaviour, Interactable
{
    public bool open;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        open = false;
    }

    public void Interact()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            open = !open;
            anim.SetBool("open", open);

            // This is checked after the flip, so a true value means this press opened the drawer.
            if (open)
                AkSoundEngine.PostEvent("Drawer_Open", this.gameObject);
            else
                AkSoundEngine.PostEvent("Drawer_Close", this.gameObject);

        }
    }

    /// <summary>
    /// Every collision posts Hit_Medium, whatever hits the drawer and however softly.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        AkSoundEngine.PostEvent("Hit_Medium", this.gameObject);
    }

    public string ShowMessage()
    {
        if (!open)
            return "Press E to open";

        if (open)
            return "Press E to close";

        return " ";
    }
}
