/*
 * On start, a coroutine shows the Logo and Text children, waits a quarter second, then plays the
 * attached AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplashAnim : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(SetAnime());
    }

    private void Update()
    {

    }

    IEnumerator SetAnime()
    {
        // Even a zero wait holds the activation back until a later frame.
        yield return new WaitForSeconds(0);
        transform.Find("Logo").gameObject.SetActive(true);
        transform.Find("Text").gameObject.SetActive(true);


        yield return new WaitForSeconds(0.25f);

        GetComponent<AudioSource>().Play();
    }
}
