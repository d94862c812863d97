/*
 * Turns an interaction into a delayed blast. Interact arms the object and Update counts two
 * seconds. It then nudges the object's own body, pushes every rigidbody within three units away
 * from it, disarms and posts a sound.
 */
using UnityEngine;

public class Mobile : MonoBehaviour, Interactable
{
    private float timer;
    private bool activate;
    private float radius = 3.0f;
    private float explosionForce = 500.0f;
    LayerMask layerMask;

    // Start is called before the first frame update
    void Start()
    {
        // Mask of every layer except Player and FloorSoundCollider, so the overlap query below
        // skips colliders on those two layers.
        layerMask = ~((1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("FloorSoundCollider")));
    }

    // Update is called once per frame
    void Update()
    {
        if (activate)
        {
            timer += Time.deltaTime;
            if(timer > 2.0f)
            {
                timer = 0.0f;
                GetComponent<Rigidbody>().AddExplosionForce(10.0f, transform.position, 2, 1.0f);
                // Moving onto the Player layer for the query keeps this object out of its own
                // overlap result; afterwards it is set to Default.
                gameObject.layer = LayerMask.NameToLayer("Player");
                Collider[] colliders = Physics.OverlapSphere(transform.position, radius, layerMask);
                foreach (Collider hit in colliders)
                {
                    if (hit.GetComponent<Rigidbody>())
                    {
                        hit.GetComponent<Rigidbody>().AddExplosionForce(explosionForce, transform.position, radius, 1.0f);
                    }
                }
                gameObject.layer = LayerMask.NameToLayer("Default");
                activate = false;
                AkSoundEngine.PostEvent("Explode_Mobile", this.gameObject);
            }
        }
    }

    public void Interact()
    {
        if(!activate)
            activate = true;
    }

    public string ShowMessage()
    {
        // While armed, the battery shown climbs with the timer, e.g. 1.5 s gives 1.5 * 50 + 100 =
        // 175%.
        if(!activate)
            return "Battery at 100%, no reception. Press E to run app";
        else
            return "Battery at " + (int) (timer * 50.0f + 100.0f) + "%, no reception.";
    }
}
