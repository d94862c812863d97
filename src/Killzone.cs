using UnityEngine;
using UnityEngine.SceneManagement;
public class Killzone : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            // Reloads the active scene by build index, which resets all state. The scene must be
            // in the build list.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
