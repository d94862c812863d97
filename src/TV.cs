/*
 * Toggles a set whose screen shows windowCam's view. Turning on enables the camera and screen and
 * jumps to the current location and caption. While it is on, Update moves to the next location
 * every two seconds, wrapping around.
 */
using UnityEngine;

public class TV : MonoBehaviour, Interactable
{
    public bool isOn;
    public GameObject screen;
    float timer;
    public TextMesh textMesh;
    public Camera windowCam;
    public Transform[] cameraLocation;
    public string[] camText;
    public int counter;
    bool nextScene;
    

    // Start is called before the first frame update
    void Start()
    {
        windowCam.enabled = false;
    }

    public void Interact()
    {
        isOn = !isOn;
        windowCam.enabled = isOn;
        if (isOn)
        {
            AkSoundEngine.PostEvent("TV_On", this.gameObject);
            // counter keeps its value while the TV is off, so turning it back on resumes at the
            // last location.
            windowCam.transform.position = cameraLocation[counter].position;
            windowCam.transform.rotation = cameraLocation[counter].rotation;
            textMesh.text = camText[counter];
        }
        else
        {
            //  Stop TV sounds
            AkSoundEngine.PostEvent("TV_Off", this.gameObject);
        }
        screen.SetActive(isOn);

    }
    public void OnCollisionEnter(Collision collision)
    {
        AkSoundEngine.PostEvent("Hit_Soft", this.gameObject);
    }

    public void Update()
    {
        if (isOn)
        {
            // timer is not reset on toggling, so the first step after switching on may come sooner
            // than two seconds.
            timer += Time.deltaTime;
            if(timer > 2.0f)
            {
                timer = 0.0f;
                counter++;
                // Wrapping uses camText's length, so cameraLocation needs at least as many
                // entries.
                if (counter >= camText.Length)
                {
                    counter = 0;
                }
                windowCam.transform.position = cameraLocation[counter].position;
                windowCam.transform.rotation = cameraLocation[counter].rotation;
                textMesh.text = camText[counter];
            }
        }
    }

    public string ShowMessage()
    {
        if (isOn)
            return "Press E to turn off TV";
        else
            return "Press E to turn on TV";
    }
}
