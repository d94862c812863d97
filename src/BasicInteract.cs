using UnityEngine;

/// <summary>
/// Inspect-only object: the prompt is the inspector text and interacting does nothing.
/// </summary>
public class BasicInteract : MonoBehaviour, Interactable
{
    public string text;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Interact()
    {

    }

    public string ShowMessage()
    {
        return text;
    }
}
