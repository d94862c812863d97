using UnityEngine;
using UnityEngine.UI;

public class DoorSimple : MonoBehaviour, Interactable
{
    public bool locked;
    /// <summary>
    /// Becomes true on the first locked attempt, which switches the prompt from "Press E to open"
    /// to the hint.
    /// </summary>
    private bool testedDoor = false; //With this you can keep track if you've tested the door handle to show a hint! :3
    public DoorSimple otherSide;
    public Animator anim;
    public string hint;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Interact()
    {

            if (locked)
            {
                if (!testedDoor)
                    testedDoor = true;

                AkSoundEngine.PostEvent("Door_Knob", this.gameObject);
            }
            else
            {
                // The animator's bool is the only open state; ShowMessage reads it too.
                anim.SetBool("open", !anim.GetBool("open"));
                // Opening or closing an unlocked side also unlocks the paired side, so otherSide
                // must be assigned.
                otherSide.locked = false;
                if (anim.GetBool("open"))
                    AkSoundEngine.PostEvent("Door_Regular_Open", this.gameObject);                
                else
                    AkSoundEngine.PostEvent("Door_Creak", this.gameObject);
            }
    }

    //This returns how the message that shows on the Text.
    public string ShowMessage()
    {
        
            if (!anim.GetBool("open")) //If it's closed, give the hint!
            {
                if (locked)
                {
                    if (!testedDoor)
                        return "Press E to open";
                    else
                        return hint;
                }

                else
                    return "Press E to open";

            }

            if (anim.GetBool("open"))
                return "Press E to close";

        return " ";
    }
}
