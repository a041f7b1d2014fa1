/*
 * When clicked, toggles the game-over object and, if assigned, the total-wins object. Bar is left
 * unchanged.
 */
using UnityEngine;

public class HideGameOver : MonoBehaviour
{
    public GameObject GameOver, Bar, TotWins;

    private void OnMouseDown()
    {
        GameOver.SetActive(!GameOver.activeSelf);
        if (TotWins != null)
            TotWins.SetActive(!TotWins.activeSelf);
    }
}
