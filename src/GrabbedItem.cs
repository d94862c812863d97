using UnityEngine;

public class GrabbedItem : MonoBehaviour
{
    private GameObject FpCamera;
    // Start is called before the first frame update
    void Start()
    {
        FpCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    /// <summary>
    /// Any trigger contact sets the flag, and nothing in this class ever clears it.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        FpCamera.GetComponent<FPCameraController>().grabbedTouched = true;
    }
}
