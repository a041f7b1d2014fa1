/*
 * A click loads the next scene in build order; on the last scene it does nothing.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class NextBtn3D : MonoBehaviour
{
    void OnMouseDown()
    {
        int nextIndex = SceneManager.GetActiveScene().buildIndex + 1;
        if (nextIndex < SceneManager.sceneCountInBuildSettings)
        {
            SceneManager.LoadScene(nextIndex);

        }
    }

}
