/*
 * Every 180 seconds, flashes one randomly picked scare image for half a second. It then restarts
 * the same coroutine to repeat the cycle.
 */
using System.Collections;
using UnityEngine;

public class Screamer : MonoBehaviour
{
    public GameObject[] screamerImages;
    private int randomImage;

    private float timer = 180.0f;

    private void Start()
    {
        StartCoroutine(ShowRandomImage());
    }

    IEnumerator ShowRandomImage()
    {
        // The integer overload of Random.Range excludes 7, so indexes 0 to 6 are picked.
        randomImage = Random.Range(0, 7);
        yield return new WaitForSeconds(timer);
        screamerImages[randomImage].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        screamerImages[randomImage].SetActive(false);
        StartCoroutine(ShowRandomImage());
    }
}
