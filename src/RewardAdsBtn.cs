using UnityEngine;

/// <summary>
/// A button of the 3D ad dialog: PayCoins spends the dialog's coin price, otherwise a rewarded
/// video is watched instead.
/// </summary>
public class RewardAdsBtn : MonoBehaviour
{
    public bool PayCoins;
    public AdDialog adDialog;
    public Manager3D manager;

    void OnMouseDown()
    {
        if (PayCoins)
        {
            int coins = PlayerPrefs.GetInt("Coins");
            if (coins < adDialog.coinRqd)
            {
                manager.ShowMssg("Not enough coins", 2, false, 0);
                return;
            }
            PlayerPrefs.SetInt("Coins", coins - adDialog.coinRqd);
            if (adDialog.ShowSolCam)
                manager.SolCam.gameObject.SetActive(true);
            else
                adDialog.showMzSC.ShowTopMAze();
        }
        else
        {
            // The reward opens the solution camera through Manager3D.RewAd.
            manager.ShowRewardAd();
        }
        adDialog.gameObject.SetActive(false);
    }
}
