/*
 * Reveals the maze route as green cell centres, half per hint, after a cooldown of HintTime
 * seconds. While the maze's key is active (KeyB), the path to the key is shown. Otherwise the
 * solution path is shown, and any key-path markers are cleared first. ShowSolHint sets the range,
 * and Update paints one cell every 0.03 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hint : MonoBehaviour
{
    public managerSC manager;
    public Transform HintP;
    public float HintTime;
    public MazeGen mazeGenSc;
    private float Timer;
    private bool hintReady, animating;
    private int ShowCount;
    private List<int> MAzeSol = new List<int>();
    private List<Transform> AllCellsLi = new List<Transform>();
    private bool KeySolBl, SolShown, KeySolShown;
    private int AnmSolSt, AnmSolEnd;
    private float TimAnm;
    public AudioSource hintSFX;
    public GameObject AdsDialog;

    private void OnMouseDown()
    {
        if (!SolShown)
        {
            // ShowSolHint increments "Hints", so after the first hint later clicks open AdsDialog
            // unless the stored value returns to 0.
            if (PlayerPrefs.GetInt("Hints") == 0)
            {
                ShowHint();
            }
            else
            {
                AdsDialog.SetActive(true);

            }
        }
        else
        {
            manager.ShowMssg("Out of hints", 2);
        }
    }

    void ShowHint()
    {
        if (hintReady)
        {
            hintReady = false;
            ShowSolHint();
        }
        else
        {
            // Remaining cooldown split into minutes and seconds. For example, HintTime 120 with
            // Timer 45 leaves 75 seconds, shown as "1m : 15s".
            int min = (int)((HintTime - Timer) / 60);
            int sec = (int)((HintTime - Timer) % 60);
            manager.ShowMssg("Hint will be available in " + min + "m : " + sec + "s", 3);
        }

    }

    void PlayerPrefsFunc()
    {
        PlayerPrefs.SetInt("Hints", PlayerPrefs.GetInt("Hints") + 1);
    }
    public void ShowSolHint()
    {
        PlayerPrefsFunc();
        if (mazeGenSc.KeyB)
        {
            KeySolShown = true;
            // The key path can be shown in two halves. A third request is refused until the key is
            // collected.
            if (ShowCount < 2)
            {
                if (MAzeSol.Count == 0)
                {
                    KeySolBl = true;
                    ShowCount = 0;
                    MAzeSol = mazeGenSc.AllPaths[mazeGenSc.KeypathIdx];
                    AllCellsLi = mazeGenSc.AllCellsLi;
                }
            }
            else
            {
                manager.ShowMssg("Collect the key to show next hint", 2);
                return;
            }
        }
        else if (MAzeSol.Count == 0 || KeySolBl)
        {
            KeySolBl = false;
            ShowCount = 0;
            MAzeSol = mazeGenSc.SolutionIndx;
            AllCellsLi = mazeGenSc.AllCellsLi;
            if (KeySolShown)
            {
                KeySolShown = false;
                ClearSol();
            }
        }
        int endPos;
        int startPos = 0;
        // The two halves overlap by one cell. For example, with 9 cells the first hint paints 0..4
        // (end 9/2+1=5) and the second paints 4..8.
        if (ShowCount == 0)
        {
            endPos = MAzeSol.Count / 2 + 1;
        }
        else
        {
            startPos = MAzeSol.Count / 2;
            endPos = MAzeSol.Count;
        }
        hintSFX.Play();
        animating = true;
        AnmSolSt = startPos;
        AnmSolEnd = endPos;
        ShowCount++;
        // SolShown is set only for the solution path, so once both halves are shown, further
        // clicks report "Out of hints".
        if (ShowCount >= 2 & !KeySolBl)
        {
            SolShown = true;
        }
    }
    void ClearSol()
    {
        for (int i = 0; i < AllCellsLi.Count; i++)
        {
            AllCellsLi[i].GetComponent<CellSC>().CenterSP.GetComponent<SpriteRenderer>().enabled = false;
        }
    }


    void Update()
    {
        // The cooldown counts only while no hint is ready, and it restarts from 0 after a hint is
        // used.
        if (!hintReady)
        {
            Timer += Time.deltaTime;
            if (Timer >= HintTime)
            {
                Timer = 0;
                hintReady = true;
            }
        }
        if (animating)
        {
            TimAnm += Time.deltaTime;
            if (TimAnm >= 0.03)
            {
                SpriteRenderer cntr = AllCellsLi[MAzeSol[AnmSolSt]].GetComponent<CellSC>().CenterSP;
                cntr.color = Color.green;
                cntr.enabled = true;
                TimAnm = 0;
                // The cell at AnmSolSt is painted before the increment, so the last cell painted
                // is AnmSolEnd-1.
                if (AnmSolSt >= AnmSolEnd - 1)
                {
                    animating = false;
                }
                AnmSolSt++;
            }

        }

    }
}
