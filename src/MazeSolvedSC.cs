/*
 * Drives the coin tally animation in the maze-solved dialog. StartAnimi resets the labels and
 * stores the earned and maximum counts. Update then waits one second and adds one coin per tick of
 * over 0.1 s, updating the text, the slider and the percentage and playing the coin sound. A click
 * pops the dialog out when MazeSoved is set, and shows the checkpoint message while mazes remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class MazeSolvedSC : MonoBehaviour
{
    public bool MazeSoved;
    public Slider CoinSld;
    float CoinTmr;
    public Text CoinTxt;
    public Text CoinPercentTxt;
    float DlTmr;
    public Manager3D manager;
    bool counting;
    int CoinCount;
    int MaxCoinCnt;
    int cnt;
    AudioSource CoinSfx;
    public GameObject CheckPontMssg;

    void OnMouseDown()
    {
        if (MazeSoved)
        {
            manager.BtnClick.Play();
            GetComponent<Animator>().Play("Popout");
        }
        // MazeCompletedI below MazeCount means there are mazes left in this level.
        if(manager.MazeCompletedI<manager.MazeCount && CheckPontMssg)
            CheckPontMssg.SetActive(true);
    }

    public void StartAnimi(int CoinCountx, int MaxCoinCountx)
    {
        CoinTxt.text = "0 COIN(S)";
        CoinPercentTxt.text = "0%";
        Perc = 0;
        CoinSld.value = 0;
        CoinCount = CoinCountx;
        MaxCoinCnt = MaxCoinCountx;
        CoinSfx = manager.CoinSFX;
        counting = true;
    }

    public void DeActiv()
    {
        gameObject.SetActive(false);
    }
    float Perc;

    void Update()
    {
        if (counting)
        {
            // DlTmr holds the one-second lead-in and resets only when the count ends.
            DlTmr += Time.deltaTime;
            if (DlTmr > 1)
            {
                CoinTmr += Time.deltaTime;
                if (CoinTmr > 0.1f)
                {
                    CoinTmr = 0;
                    cnt++;
                    // The count runs one tick past CoinCount to stop. Example: 3 of 5 coins shows
                    // 20%, 40% and 60%, and the fourth tick ends the tally; with 0 coins, the
                    // first tick ends it.
                    if (cnt > CoinCount)
                    {
                        cnt = 0;
                        CoinTmr = 0;
                        counting = false;
                        DlTmr = 0;
                    }
                    else
                    {
                        CoinTxt.text = cnt + " COIN(S)";
                        Perc = (float)cnt / MaxCoinCnt;
                        CoinSld.value = Perc;
                        CoinPercentTxt.text = (int)(Perc * 100) + "%";
                        CoinSfx.Play();
                    }
                }
            }
        }
    }
}
