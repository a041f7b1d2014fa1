/*
 * Handles clicks on the lobby's buttons and room list rows, each set up by its bool flags, and
 * passes the actions to the MultiMenue component in MultiMenu. Create and list-join clicks only
 * record the pending action and open the rewards dialog; MultiMenue later calls JoinListRoomFunc.
 * Rows are filled either by RoomListStart for real rooms or by BotRoom, which also marks the row
 * as a bot. Refresh clicks are limited by a five-second timer kept in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiMenueBtns : MonoBehaviour
{
    /// <summary>
    /// multimenue component
    /// </summary>
    public MultiMenue MultiMenu;
    public Text RoomNameList;
    public Text DifficultyTxt;

    /// <summary>
    /// lets decide what this button menue will do
    /// </summary>
    public bool CreateRoom;
    public bool JoinRoom;
    public bool JoinRandom;
    public bool JoinListRoom;
    public bool Reconnect;
    public bool bot;
    public bool Refresh;

    /// <summary>
    /// room name input field
    /// </summary>
    public InputField RoomNm;
    private int BotLvldiff;

    public AudioSource ClickFX;

    private float RefTmr;
    private bool RefOk;

    /// <summary>
    /// Needs a collider on the object. Flags are checked in order and only the first true one acts;
    /// the click sound plays even when an error is shown.
    /// </summary>
    private void OnMouseDown()
    {
        if (this.CreateRoom)
        {
            // A name of only spaces counts as empty, matching the space removal in
            // MultiMenue.CleanTxt.
            if (this.RoomNm.text.Trim(' ').Length == 0)
            {
                this.MultiMenu.Errormssg("Enter Room name");
                return;
            }
            this.MultiMenu.CreatRoomClicked = true;
            this.MultiMenu.RewardsDialog.SetActive(true);
        }
        else if (this.JoinRoom)
        {
            this.MultiMenu.JoinRoom();
        }
        else if (this.JoinRandom)
        {
            this.MultiMenu.JoinRandom();
        }
        else if (this.Reconnect)
        {
            this.MultiMenu.Reconnect();
        }
        else if (this.JoinListRoom)
        {
            this.MultiMenu.CreatRoomClicked = false;
            this.MultiMenu.ClickedRoomListBtnSC = this;
            this.MultiMenu.RewardsDialog.SetActive(true);
        }
        else if (this.Refresh)
        {
            // RefOk starts false, so refresh only works once five seconds have passed; with RefTmr
            // at 1.2 the message reads "You can refresh in 4 sec.".
            if (RefOk)
            {
                RefOk = false;
                this.MultiMenu.CreateRoomsList();
            }
            else
                this.MultiMenu.Errormssg("You can refresh in " + Mathf.CeilToInt(5f - RefTmr) + " sec.");
        }

        if (ClickFX != null)
            ClickFX.Play();
    }

    /// <summary>
    /// A real room row joins by its displayed name through Photon; a bot row saves its difficulty
    /// in "DiffcBt" and loads the game scene directly, without Photon.
    /// </summary>
    public void JoinListRoomFunc()
    {
        PlayerPrefs.SetInt("ListJoin", 1);
        if (!bot)
        {
            PlayerPrefs.SetInt("JoinedRmBt", 0);
            this.MultiMenu.JoinListRoom(RoomNameList.text);
        }
        else
        {
            PlayerPrefs.SetInt("JoinedRmBt", 1);
            PlayerPrefs.SetInt("DiffcBt", BotLvldiff);
            UnityEngine.SceneManagement.SceneManager.LoadScene("MultiPlayer3D");
        }
    }

    public void RoomListStart(string Roomnamx, int Diffclx)
    {
        RoomNameList.text = Roomnamx;
        DifficultyTxt.text = DiffString(Diffclx);
    }

    /// <summary>
    /// 0 to 3 map to named levels; any other value, such as the 4 BotRoom can draw, shows "EXPERT".
    /// </summary>
    private string DiffString(int Diffclx)
    {
        if (Diffclx == 0)
            return "BEGIN.";
        else if (Diffclx == 1)
            return "INTERM.";
        else if (Diffclx == 2)
            return "ADVANCE";
        else if (Diffclx == 3)
            return "MASTER";
        else
            return "EXPERT";
    }

    public void BotRoom(string rmname)
    {
        // Range(0, 5) yields 0 to 4, the same values a real room's difficulty label covers.
        BotLvldiff = UnityEngine.Random.Range(0, 5);
        RoomNameList.text = rmname;
        DifficultyTxt.text = DiffString(BotLvldiff);
        bot = true;
    }

    private void Update()
    {
        // Counts only while refresh is locked; after five seconds it unlocks and resets, and stays
        // unlocked until the next refresh click.
        if (!RefOk)
        {
            RefTmr += Time.deltaTime;
            if (RefTmr >= 5f)
            {
                RefTmr = 0f;
                RefOk = true;
            }
        }
    }
}
