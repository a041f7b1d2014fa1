/*
 * Unpauses global audio on start, since CheckInterenet can leave it paused, and quits the
 * application when Escape is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
    void Start()
    {
        AudioListener.pause = false;

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
