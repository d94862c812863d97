/*
 * Grows tagged objects standing in its trigger. Entering Player or Grabbable transforms are
 * listed, Update enlarges each listed one until its x scale reaches a cap, and exiting removes it.
 * Grow start and stop sounds fire only when the frame's growing state differs from the last one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scale : MonoBehaviour
{
    private List<Transform> objectsInRange;

    private bool startgrowing = false;

    private float growSpeed = 0.5f;
    private float maximumSize = 2.0f;
    private float maximumSizeForPlayer = 0.9f;

    private void Awake()
    {
        objectsInRange = new List<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        bool grown = false;
        
        foreach(Transform obj in objectsInRange)
        {
            // Only x scale is tested; ordinary objects stop at 2.0 and the player at 0.9.
            if ((obj.localScale.x < maximumSize && obj.tag != "Player") ||
                (obj.localScale.x < maximumSizeForPlayer && obj.tag == "Player"))
            {
                // Each axis gains 0.5 per second, so an object at scale 1 reaches 2 after about
                // two seconds.
                obj.localScale = new Vector3(obj.localScale.x + growSpeed * Time.deltaTime,
                                              obj.localScale.y + growSpeed * Time.deltaTime,
                                              obj.localScale.z + growSpeed * Time.deltaTime);
                grown = true;
            }  
        }

        if (grown && !startgrowing)
        {
            AkSoundEngine.PostEvent("Object_Grow_Start", this.gameObject);
            startgrowing = true;
        }
        else if (!grown && startgrowing)
        {
            AkSoundEngine.PostEvent("Object_Grow_Stop", this.gameObject);
            startgrowing = false;
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        AkSoundEngine.PostEvent("Hit_Soft", this.gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        // The step sound plays for any collider entering while the list is empty, before the tag
        // filter runs.
        if(objectsInRange.Count == 0)
        {
            AkSoundEngine.PostEvent("Scale_Step", this.gameObject);
        }

        if (other.gameObject.tag == "Player" || other.gameObject.tag == "Grabbable")
        {
            objectsInRange.Add(other.transform);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(objectsInRange.Contains(other.transform))
            objectsInRange.Remove(other.transform);
    }
}
