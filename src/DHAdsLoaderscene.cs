/*
 * Calls Authenticate on the DHGlobal singleton, waits about one second of frames, then loads the
 * scene named by DHGlobal.m_LoadingSceneName asynchronously, while LateUpdate spins the
 * m_sprLoagding sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
public class DHAdsLoaderscene : MonoBehaviour
{
    public GameObject m_sprLoagding;
    AsyncOperation loader;


    float fLoadingCircle = 0.0f;
    // Use this for initialization
    void Start()
    {
        SingltonBase<DHGlobal>.Instance.Authenticate();
        StartCoroutine("OnLoadAds");

    }
    IEnumerator OnLoadAds()
    {
        // The wait lasts one second of scaled game time, checked once per frame.
        float fTime = Time.time + 1.0f;
        bool isShown = false;

        while (fTime - Time.time > 0 && !isShown)
        {

            if (!isShown)
            {

            }


            yield return new WaitForEndOfFrame();

        }

        StartCoroutine(LoadScene(DHGlobal.m_LoadingSceneName));

    }


    void OnInitialize()
    {
        Debug.Log("Time.timeScale:" + Time.timeScale);
        if (Time.timeScale < 1.0f)
        {
            Debug.LogWarning("TimeScale Zero");
            Time.timeScale = 1.0f;
        }

    }

    IEnumerator LoadScene(string sceneName)
    {
        loader = Application.LoadLevelAsync(sceneName);
        // Polls isDone every 0.1 seconds until the asynchronous load finishes.
        while (!loader.isDone)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;


        
    }

    void LateUpdate()
    {
        // The angle drops 450 degrees per second; at 60 fps each frame subtracts 7.5 degrees.
        fLoadingCircle -= 450f * Time.deltaTime;
        m_sprLoagding.transform.rotation = Quaternion.Euler(0, 0, fLoadingCircle);

        // Once the angle goes below zero it is reset to 360, keeping it within one turn.
        if(fLoadingCircle < 0.0f)
        {
            fLoadingCircle = 360f;
        }
    }
}
