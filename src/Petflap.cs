using UnityEngine;

public class Petflap : MonoBehaviour, Interactable
{
    public void Interact()
    {
        FPCameraController cam = FindObjectOfType<FPCameraController>();
        // Applied once in default Force mode, so the push is scaled by the physics step and mass.
        GetComponent<Rigidbody>().AddForce(cam.transform.forward * 10000.0f);
        AkSoundEngine.PostEvent("PetFlap", this.gameObject);
    }

    public string ShowMessage()
    {
        return "Press E to push pet flap";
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
