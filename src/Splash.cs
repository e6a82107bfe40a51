/*
 * LoadMainScene starts a coroutine that waits one second of scaled game time, then loads the scene
 * named MainScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    public void Start()
    {
    }

    public void LoadMainScene()
    {
        StartCoroutine(LoadMain());
    }

    IEnumerator LoadMain()
    {
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("MainScene");
    }
}
