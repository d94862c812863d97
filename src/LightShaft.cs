/*
 * Shrinks players and grabbable objects while they are inside the light shaft's trigger, down to a
 * floor of 0.15 on the x scale. A shrink sound starts and stops along with the shrinking.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightShaft : MonoBehaviour
{
    List<Transform> objectsInRange;
    bool startshrinking;
    float shrinkSpeed = 0.5f;
    float minimumSize = 0.15f;
    // Start is called before the first frame update
    void Awake()
    {
        objectsInRange = new List<Transform>();
    }


    // Update is called once per frame
    void Update()
    {
        bool shrink = false;

        foreach (Transform obj in objectsInRange)
        {
            // Only x is compared, but all axes shrink by 0.5 per second. A scale of 1 reaches the
            // floor in about 1.7 seconds and may end up to one frame's step below it.
            if (obj.localScale.x > minimumSize)
            {
                obj.localScale = new Vector3(obj.localScale.x - shrinkSpeed * Time.deltaTime, obj.localScale.y - shrinkSpeed * Time.deltaTime, obj.localScale.z - shrinkSpeed * Time.deltaTime);
                shrink = true;
            }
        }

        if (shrink && !startshrinking)
        {
            AkSoundEngine.PostEvent("Object_Shrink_Start", this.gameObject);
            startshrinking = true;
        }
        else if (!shrink && startshrinking)
        {
            AkSoundEngine.PostEvent("Object_Shrink_Stop", this.gameObject);
            startshrinking = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "Grabbable")
        {
            // The flashlight itself is never added, so it is not shrunk.
            if (!other.gameObject.GetComponent<Flashlight>())
            {
                objectsInRange.Add(other.transform);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (objectsInRange.Contains(other.transform))
        {
            objectsInRange.Remove(other.transform);
        }
    }
}
