/*
 * Polls a web request every three seconds and shows or hides a no-connection object when the
 * result changes. Each poll runs checkInternetConnection as a coroutine, and a request that
 * returns an error counts as disconnected. ConnDis is called only on the first result or when the
 * result differs from the previous one, so it is not reapplied on every poll. Outside the intro
 * scene, the same flag is also passed to the manager and pauses all audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CheckInterenet : MonoBehaviour
{
    public GameObject NoIntObj;
    private bool Lock;
    public managerSC manager;
    public AudioListener maincam;
    public GameObject mainBtn;
    private bool Connected;
    private bool PrevConn;
    public bool IntroScene;
    private bool firstChecked;

    void Start()
    {
        AudioListener.pause = false;
        // Calls StartInt at once and then every 3 seconds. Each call starts its own coroutine
        // whether or not the previous one has finished.
        InvokeRepeating("StartInt", 0, 3);
    }

    IEnumerator checkInternetConnection()
    {

        using WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error == null)
        {
            Connected = true;
        }
        else
        {
            Connected = false;
        }

        // firstChecked forces the first result through even when it matches PrevConn's default of
        // false. For example, if the first poll fails, Connected=false equals PrevConn=false, yet
        // the panel is still updated.
        if (Connected != PrevConn || !firstChecked)
        {
            firstChecked = true;
            ConnDis(!Connected);
        }
        PrevConn = Connected;
    }

    /// <summary>
    /// conn is true when the request failed.
    /// </summary>
    void ConnDis(bool conn)
    {
        NoIntObj.SetActive(conn);
        if (!IntroScene)
        {
            manager.NoInternet = conn;
            AudioListener.pause = conn;
        }

    }

    private void StartInt()
    {
        StartCoroutine(checkInternetConnection());
        
    }

}
