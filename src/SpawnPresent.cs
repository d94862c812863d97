/*
 * Whenever its renderer stops being visible to every camera, the object rises 0.3 units. It leaves
 * a present at its old spot with a random second material and a random scale.
 */
using UnityEngine;

public class SpawnPresent : MonoBehaviour
{
    public GameObject presentPrefab;
    public Material[] choiceOfMaterial;
    void OnBecameInvisible()
    {
        transform.position = transform.position + new Vector3(0f, 0.3f, 0f);
        GameObject go = Instantiate(presentPrefab, transform.position - new Vector3(0f, 0.3f, 0f), Quaternion.identity);
        int random = Random.Range(0, choiceOfMaterial.Length);
        Material[] mats = new Material[2];
        mats[0] = new Material(go.GetComponent<Renderer>().materials[0]);
        mats[1] = new Material(choiceOfMaterial[random]);
        go.GetComponent<Renderer>().materials = mats;

        // Width and depth range from 19.8 to 34.65, height from 7.425 to 24.75.
        go.transform.localScale = new Vector3(24.75f * Random.Range(0.8f, 1.4f), 24.75f * Random.Range(0.3f, 1.0f), 24.75f * Random.Range(0.8f, 1.4f));


        Debug.Log("spawned");
    }
}
