using UnityEngine;

public class keypress : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Home))
        {
            // The Home key sets weak gravity along -Z, outside the dryer's XY rotation.
            Physics.gravity = new Vector3(0, 0, -1);
        }
    }
}
