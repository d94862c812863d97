using UnityEngine;

public class BathCounterDrawer : MonoBehaviour, Interactable
{
    public void Interact()
    {

        FPCameraController cam = FindObjectOfType<FPCameraController>();
        // Pushes toward the player, against camera forward. Needs a Rigidbody here and an
        // FPCameraController in the scene.
        GetComponent<Rigidbody>().AddForce(-cam.transform.forward * 10.0f);
        AkSoundEngine.PostEvent("Drawer_Open", this.gameObject);
    }
    
    public string ShowMessage()
    {
        return "Press E to open drawer";
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
