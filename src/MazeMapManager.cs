/*
 * Runs the level-map screen. On start it forces landscape rotation, keeps the screen awake and
 * opens the shop once if BuyStore3D.ShowStore asks. It then scrolls to the furthest reached level,
 * highlights it, dims every later level and shows the chosen character. MzMapBtn calls ShowMsg,
 * CharSlect and the level-message fields. ChangeStoreCurrency fills in the store prices and their
 * discount labels. Progress is kept in PlayerPrefs keys that other scripts also read.
 */
using UnityEngine;
using UnityEngine.UI;

public class MazeMapManager : MonoBehaviour
{
    public Transform LvlsP;

    public GameObject Gmssg;
    public Text MssgTxt;
    public Image BoyH;
    public Image GirlH;
    public Scrollbar LvlScrlBar;
    public GameObject Loading;
    public Text CoinsTxt;
    public Text ProdATxt;
    public Text ProdBTxt;
    public Text ProdCTxt;
    public Text ProdAdsTxt;
    public Text ProdBPerc;
    public Text ProdCPerc;

    public LoadLvlManager LoadLvlManager;

    public GameObject ShopObj;

    // sounds
    public AudioSource BtncLickFx;
        
    // level messsge
    public GameObject LvlMssg;
    public Image LvlMssgImg;
    public Text LvlMssgTxt;
    public StartLvlMssg startMssgSC;
    // Use this for initialization
    void Start () {
        SetScreenOrientation();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (BuyStore3D.ShowStore)
        {
            ShopObj.SetActive(true);
            BuyStore3D.ShowStore = false;
        }
        // One less than the child count, so 14 children store 13.
        PlayerPrefs.SetInt("MaxLvls", LvlsP.childCount - 1);
        int lvlI = PlayerPrefs.GetInt("lvlReached");
        // Levels scroll in groups of three. A lvlReached of 0–2 gives step 0 and value 1, and 3–5
        // gives step 1 and value 0.72.
        int SelBarV = Mathf.CeilToInt((lvlI+1)/3f)-1 ;
        LvlScrlBar.value = 1 - SelBarV*0.28f;
        Color ColVal = new Color(1,1,1,0.5f);
        // lvlReached must be below LvlsP.childCount, or GetChild throws.
        LvlsP.GetChild(lvlI).GetComponent<Image>().enabled = true;
        foreach (Transform child in LvlsP) {
            if(child.GetSiblingIndex()>lvlI)
            {
                child.GetChild(0).GetChild(0).GetComponent<Image>().color = ColVal;
            }
        }
        if(PlayerPrefs.GetInt("CharS")==1)
        {
            BoyH.enabled = true;
        }
        else
        {
            // Any other stored value, including the unset default 0, becomes 2, so the girl is the
            // default.
            PlayerPrefs.SetInt("CharS", 2);
            GirlH.enabled = true;
        }
        UpdateCoins();
    }
    void SetScreenOrientation ()
    {
        Screen.autorotateToPortrait = false;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }
    public void ChangeStoreCurrency(string prda, string prdb, string prdc, string prdads)
    {
        // ProdA 
        ProdATxt.text = "$" + prda;
        bool isNum = float.TryParse(prda, out float prdANum);
        // ProdB
        ProdBTxt.text = "$" + prdb;
        bool isBNum = float.TryParse(prdb, out float prdBNum);
        // ProdC 
        ProdCTxt.text = "$" + prdc;
        bool isCNum = float.TryParse(prdc, out float prdCNum);
        // OtherText
        ProdAdsTxt.text = "$" + prdads;
        // Discounts are worked out only when all three prices parse. prdads never enters the math.
        if (isNum & isBNum & isCNum)
        {
            // Prices are compared per coin against bundles of 400, 1000 and 1600. For example,
            // A=400 and B=750 give a pricePerCoin of 1 and (1-750/1000)*100, which is 25% off.
            float pricePerCoin = prdANum / 400;
            float perB = (1 - prdBNum / (pricePerCoin * 1000))*100;
            float perC = (1 - prdCNum / (pricePerCoin * 1600))*100;
            ProdBPerc.text = Mathf.CeilToInt(perB) + "% off";
            ProdCPerc.text = Mathf.CeilToInt(perC) + "% off";
        }
    }
    public void ShowMsg(string mssg)
    {
        Gmssg.SetActive(true);
        MssgTxt.text = mssg;
    }
    public void CharSlect()
    {
        BoyH.enabled = false;
        GirlH.enabled = false;
        // Both highlights are cleared first, so a CharS other than 1 or 2 leaves neither shown.
        if (PlayerPrefs.GetInt("CharS") == 1)
        {
            BoyH.enabled = true;
        }
        else if (PlayerPrefs.GetInt("CharS") == 2)
        {
            GirlH.enabled = true;
        }
    }
    public void UpdateCoins(){ CoinsTxt.text = PlayerPrefs.GetInt("Coins") + "";}
}
