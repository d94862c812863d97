/*
 * Drawer that flips open on each E press, sets the Animator's "open" bool and posts a Drawer_Open
 * or Drawer_Close sound, with a hit sound on any collision; ShowMessage supplies the prompt for
 * the current state.
 */
using UnityEngine;


public class Bedside_DeskSimple : MonoBehaviour, Interactable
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
        // FPCameraController calls Interact only in a frame where E went down, so this check
        // passes in that same frame.
        if (Input.GetKeyDown(KeyCode.E))
        {
            open = !open;
            anim.SetBool("open", open);

            if (open)
                AkSoundEngine.PostEvent("Drawer_Open", this.gameObject);                
            else
                AkSoundEngine.PostEvent("Drawer_Close", this.gameObject);

        }
    }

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
