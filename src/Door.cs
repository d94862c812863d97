using UnityEngine;
using UnityEngine.UI;

public class Door : MonoBehaviour, Interactable
{
    public GameObject portal;
    public GameObject gameManager;

    [Header("Outside Portals")]
    public GameObject[] outSidePortals;
    public bool open;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInParent<Animator>();
        open = false;
    }

    public void Interact()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            open = !open;
            anim.SetBool("open", open);
            // The portal is spawned only after the key has been used and only on a press that
            // opens the door.
            if (gameManager.GetComponent<PlayerInfo>().keyUsed)
            {
                if (open == true)
                {
                    SpawnRandomInsideTeleport();
                }
            }
            if(open == false)
            {
                portal.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Links a random inside portal with its matching outside portal, so both sides lead to each
    /// other.
    /// </summary>
    void SpawnRandomInsideTeleport() //oh boy, this is not pretty :/
    {
        portal.SetActive(true);
        // targetTP, targetTexture and outSidePortals share this index, so each must have at least
        // targetTP.Length entries.
        int chosenRCNumber = Random.Range(0, portal.GetComponent<InsideTeleport>().targetTP.Length);
        //Get number for the chosen day camera, use it to assign tp and change the Texture
        portal.GetComponent<InsideTeleport>().num = chosenRCNumber;
        portal.GetComponent<InsideTeleport>().GetComponent<MeshRenderer>().material.mainTexture = portal.GetComponent<InsideTeleport>().targetTexture[chosenRCNumber];
        //make sure the outside portal is turned on
        outSidePortals[chosenRCNumber].SetActive(true);
        //assign outside tp and texture.
        outSidePortals[chosenRCNumber].GetComponent<OutsideTeleport>().targetTP = transform;
        outSidePortals[chosenRCNumber].GetComponent<MeshRenderer>().material.mainTexture = outSidePortals[chosenRCNumber].GetComponent<OutsideTeleport>().targetTexture;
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
