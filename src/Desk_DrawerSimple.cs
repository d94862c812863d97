/*
 * Silent drawer: E toggles the open flag and the Animator's "open" bool, and ShowMessage returns
 * the matching prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class Desk_DrawerSimple : MonoBehaviour, Interactable
{
    private Animator anim;
    public bool open;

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
            // ShowMessage reads this flag, so the prompt changes along with the animation.
            open = !open;
            anim.SetBool("open", open);
        }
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
