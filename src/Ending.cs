/*
 * Plays the ending once, when anything enters its trigger. It shows the ending screen and runs a
 * coroutine that fades two texts in, holds them, and fades them out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ending : MonoBehaviour
{
    bool endingActivated;
    public GameObject endingScreen;
    public Text text1;
    public Text text2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    IEnumerator FadingText()
    {
        endingScreen.SetActive(true);

        // Both texts start invisible, and the fades ignore time scale.
        text1.canvasRenderer.SetAlpha(0);
        text2.canvasRenderer.SetAlpha(0);
        text1.CrossFadeAlpha(1, 2, true);
        yield return new WaitForSeconds(1);
        text2.CrossFadeAlpha(1, 2, true);
        // text2 reaches full alpha at 3 seconds, and both stay visible until second 11.
        yield return new WaitForSeconds(10);
        text1.CrossFadeAlpha(0, 2, true);
        text2.CrossFadeAlpha(0, 2, true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!endingActivated)
        {
            endingActivated = true;
            StartCoroutine(FadingText());
        }
    }
}
