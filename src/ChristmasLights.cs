using UnityEngine;

public class ChristmasLights : MonoBehaviour
{
    public Material[] bulb;
    Color[] baseColor;

    // Start is called before the first frame update
    void Start()
    {
        baseColor = new Color[bulb.Length];

        for (int i = 0; i < bulb.Length; i++)
        {
            // Caches the starting colors. Later frames write only emission, so these stay fixed.
            baseColor[i] = bulb[i].color;
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < bulb.Length; i++)
        {
            // Each bulb is offset by 2/n seconds within a 2-second cycle: with 4 bulbs, 0, 0.5, 1
            // and 1.5.
            float progress = Mathf.LinearToGammaSpace(Mathf.PingPong(Time.time + i * 2f / bulb.Length, 1));
            Color emissionColor = baseColor[i] * (progress * progress);
            bulb[i].SetColor("_EmissionColor", emissionColor);
        }
    }
}
