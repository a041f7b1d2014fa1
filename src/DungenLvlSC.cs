using UnityEngine;

/// <summary>
/// The guide pointers of a level; they go off once a maze is completed.
/// </summary>
public class DungenLvlSC : MonoBehaviour
{
    public GameObject[] Pointers;

    public void diablePointers()
    {
        foreach (GameObject pointer in Pointers)
        {
            pointer.SetActive(false);
        }
    }
}
