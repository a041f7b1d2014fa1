using UnityEngine.SceneManagement;
using UnityEngine;

public class NextBtn3D : MonoBehaviour
{
    void OnMouseDown()
    {
        int cmInt = SceneManager.GetActiveScene().buildIndex + 1;
        // On the last scene in the build list, a click does nothing.
        if (cmInt < SceneManager.sceneCountInBuildSettings)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

        }
    }

}
