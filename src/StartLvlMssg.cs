using UnityEngine;

/// <summary>
/// The start button of the level message: loads the level chosen on the map.
/// </summary>
public class StartLvlMssg : MonoBehaviour
{
    public int LvlToLoad;
    public MazeMapManager manager;

    void OnMouseDown()
    {
        PlayerPrefs.SetInt("Spesficlvl", LvlToLoad);
        manager.Loading.SetActive(true);
        manager.LoadLvlManager.LoadLvl();
    }
}
