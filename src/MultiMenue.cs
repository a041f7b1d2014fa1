/*
 * Drives the multiplayer lobby screen on Photon: Awake connects, OnConnectedToMaster joins the
 * lobby, and each room list update rebuilds the scrollable list under RoomLP from real rooms plus
 * randomly named bot rows. Create and list-join clicks go through the rewards dialog set up by
 * MultiMenueBtns, which sets CreatRoomClicked or ClickedRoomListBtnSC; ShowRewardAd, or the RewAd
 * flag checked in Update, then calls FuncAfterRewardAd to finish the action. Photon failures and
 * local checks report through Errormssg, which also hides the loading overlay. Update also
 * rebuilds the list on a random timer and handles Escape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiMenue : MonoBehaviour
{
    /// <summary>
    /// Prefab for displaying data in roomslist
    /// </summary>
    public GameObject RoomLPref;

    /// <summary>
    /// transform for rooms list
    /// </summary>
    public Transform RoomLP;

    /// <summary>
    /// loading object
    /// </summary>
    public GameObject loadingObj;

    /// <summary>
    /// client status
    /// </summary>
    public Text StatusTxt;

    /// <summary>
    /// option the show if client is disconnected
    /// </summary>
    public GameObject ConnectObj;

    /// <summary>
    /// name of the player
    /// </summary>
    public InputField PlayerNm;

    /// <summary>
    /// room name
    /// </summary>
    public InputField RoomNm;

    /// <summary>
    /// text shown when there are no rooms
    /// </summary>
    public GameObject NoroomsTxt;

    /// <summary>
    /// game message
    /// </summary>
    public Text GmssgTxt;

    /// <summary>
    /// tell when to destroy this game
    /// </summary>
    private bool LeaveReq;

    /// <summary>
    /// Found by name and filled in by ShowRewardAd; the Inspector value is replaced there.
    /// </summary>
    public AdmobSC admobsc;
    /// <summary>
    /// Set by MultiMenueBtns before the rewards dialog opens; FuncAfterRewardAd creates a room when
    /// true, otherwise it joins the list row in ClickedRoomListBtnSC.
    /// </summary>
    public bool CreatRoomClicked;
    private bool connectFailed;
    /// <summary>
    /// Polled in Update: setting it true runs FuncAfterRewardAd once on the next frame and clears
    /// it.
    /// </summary>
    public bool RewAd;
    /// <summary>
    /// The list row whose join waits on the rewards dialog; FuncAfterRewardAd only uses it when
    /// CreatRoomClicked is false.
    /// </summary>
    public MultiMenueBtns ClickedRoomListBtnSC;
    public GameObject RewardsDialog;
    /// <summary>
    /// Seconds since the last timed list rebuild, compared against timUInv in Update.
    /// </summary>
    private float Utimer;
    /// <summary>
    /// Scratch list used by ClearRoomList to hold the rows before they are destroyed.
    /// </summary>
    public List<GameObject> avrms = new List<GameObject>();

    /// <summary>
    /// name of scene containing the game
    /// </summary>
    public static readonly string SceneNameGame = "MultiPlayer3D";

    private Vector2 scrollPos = Vector2.zero;
    /// <summary>
    /// Seconds between timed list rebuilds: 20 for the first one, then redrawn by RandTimUpdate
    /// after each rebuild.
    /// </summary>
    private float timUInv = 20f;

    /// <summary>
    /// Pool of names for bot rows; CreateRoomsList picks one at random and passes it through
    /// CleanTxt, so case and spaces here do not matter.
    /// </summary>
    private string[] RoomBtName = new string[] {"BEEAMAZON22","FEELCLOOD1","HARDTO","MAGNET","MAZEZE","HELLO","PLAYWITHME","LOVEMAZE1","2018GG",
                                            "SAGANSUTE","BELIEVETRIFLE","GRISTFIRSTHAND","KKLHKLHNKL","FDG","ZXCVXCVB","PLENTYTIGER","GIGI","FLOCKBUTTRESS",
                                            "SPRITEFRAGILE","SIGNBEGIN","GOOD","BLOSESATELLITE","BESTMAZE","UNKEMPTPICKLED","4455","VEGBLOATED","SANFGI",
                                            "CRYSTALLINETIDING","POLLUTEDPANORAMIC","FDYR","SUNNYLOCK","KUYT88R","ERYER6","DISCOVERRICEPS","Mcclure","LAIDHUCH",
                                            "FOAMFEROCIOUS","ENVELOPEBISECT","LADYPOPA","YOUTUBEPEG","PASCALSCHEESEY","FACTORWIVES","Meadows","CHOTTYQUEASY",
                                            "DELLOWNED","Oliver","AGREESPURIOUS","HILLSAXIOM","BUNTCESSY","Morin","LIGHTSKEW","DEMANDINGREDSTONE","Peck",
                                            "OBLONGATATARP","SIMMER","PUMPKINSTACCATO","Moss","RIDGEMAD",
                                            "PIPEBUM","DISHABROAD","MENOD555RAHGUNS","SPICEDTWINNING","Stevens","GOLFANORAK",
                                            "ENGLANDBASE","UNIVERSITYIMPLORE","GARLICPEREGRINE","DESSERTSWITCH","Powell","DIVERGENTBAROQUE",
                                            "CAPRICORNSKANNED","DYY","PACKAGECOLLAR","WINWINMAZE","RIDEGOODY","FIRSTHANDNOISE","PANDERSFATAL",
                                            "MILKBONFIRE","GRADEWORLDCUP","GLUCOSETHOG","BROS","RETIREJELLIES","DISPATCHBOAT","FORCEPVEINS",
                                            "SALIENTOBSERVE","NECESSITYEARN","TASKSCARTIER","MOROSEUNDERAGE","CENTAURSSIBERIAN","TARTHAGGARD",
                                            "Wooten","PLAGUESTAY","SLIDEWET","FRONTALSCARED","DANGO","GEEKGREASY","BONFIRESPASHED","MORBIDITYFICK",
                                            "OPERABOILER","SAULTHAIRCUT","BASINMELLOW","PEPPERYBILLIARDS","NEANDERTHALWART","FUNCTIONMASKED",
                                            "Ward","PRESERVEHYDRATED","FEBRUARYSNOWMAN","SURPRISEDFINISHED","YOUNGERVENAL","HYDRUSFLASK","SAMIR",
                                            "SPLINTERMINER","MIMPINGHUGGING","LAILA","MAGNETICGIRTH","BONNYSEPTUM","BLAGOONARTLESS","CHRIS",
                                            "FUBBLESEEMS","CHROMEHEXES","FARIS","PORCELAINLOOPHOLE","DASHCUBEPOLAROID","NEUTERPOLAR","EXISTMOOR",
                                            "ASHAMEDINVENTIONS","Yaroslava","FEETYBLAGIC","VERSIONLOLLIPOP","vlad","BALSAMICPHOTON","tomc",
                                            "WOOLYSUCKLING","SAMsam","akira","GAZELLEITSELF","SHIFTHISTORICAL","EUPHORICNOW","WORMSGREGARIOUS",
                                            "EPEEDEFICIENT","SHODDYPARP","KNUCKLE500","FLATTEACHER","WESTAGONIZING","Tinashe","CUTTERSYOB","SKARKGALLOP",
                                            "ORALTREMOLO","GRAPESTEARFUL","LOFTYTIMELY","PEACEFULDIVISION","STORMYSTREETS","GRINSPEAUTY","WINTEDEXXON",
                                            "SWUNKSFORKED","COLLOQUIALID","GILDMILKYWAY","WINDOWSOUTH","BREGOTRIGGERS","STANDARDPOTION","BROCCOLICOATI",
                                            "FREEZERDEFIANT","CEEPEXCITABLE","PLUMBERMINNOW","Walls","JACKIEORDERS","WHOOSHBALM","SOGGYTAILORED","PINNEDLIPS",
                                            "ADJOININGPILCHARD","PULLEYTHEE","GISKYBORROW","Wade","VALUABLETRAINING","CHOCMYVIEW","LOLLYRASTA","RAPIDRAUSAGE",
                                            "FORCESSVELTE","EPILEPTICDUE","Schroeder","EMPTYSLEEPING","SKIOCTAVES","ORYXVENTURE","SEALPOTS","SLEATYBORY",
                                            "GLOBALEINSTEINIUM","GLAZIERZERO","DESCRIBEDAPATHETIC","SWAGBLARE","GOTOCEPS","EARSPICKLEBALL","Shepard","GREYMETAL",
                                            "UNTIEITEMS","FURRYASKED","INFLATEBARCODE","OBSTINACYLEO","BUCKINGBRIGHT","FAMOUSCAULDRON","WOODCHUCKINLINE",
                                            "Powell","Whitney","Whitney","Annabel\u00A0","Karol\u00A0","Asspo","poping","Jorge\u00A0","Ehtel\u00A0","Wade\u00A0","ioio",
                                            "Ligia\u00A0","Christina\u00A0","Julia\u00A0","Berry\u00A0","Solange\u00A0","yuiii","Robbin\u00A0","Candida\u00A0","Sadie\u00A0",
                                            "Babara\u00A0","Lo5ria\u00A0","Kendall\u00A0","uyioi","Laticia\u00A0","Douglass\u00A0","Arnetta\u00A0","Ebony\u00A0","Delta\u00A0",
                                            "Wes\u00A0","Salvatore\u00A0","Werner\u00A0","Launa\u00A0","Sharron\u00A0","Xiao\u00A0","Chance\u00A0","Vena\u00A0","Cory\u00A0",
                                            "Tiny\u00A0","Delena\u00A0","Arden\u00A0","Rochel\u00A0","ytu","Beatris\u00A0","hj","Irish\u00A0","Dolly\u00A0","Shellie\u00A0",
                                            "Adriane\u00A0","Noel\u00A0","Velva\u00A0","tyy","Bria657","Oralee\u00A0","Temple\u00A0","ghj","Lesia\u00A0","bghn","Cassey\u00A0",
                                            "Usha\u00A0","Nelia\u00A0","Claudette\u00A0","dtg","Raphael\u00A0","Frieda\u00A0","Charlott\u00A0","Paulina\u00A0","Mikaela\u00A0",
                                            "Celia\u00A0","Kelsie\u00A0","Brigid\u00A0","Phillip\u00A0","Nida\u00A0","Herlinda\u00A0","Suzanna\u00A0","Annette\u00A0",
                                            "Rh665onda\u00A0","xc","Rhea\u00A0","Teofila\u00A0","ytu7","Deanna\u00A0","Katharina\u00A0","Pura\u00A0","Ferne\u00A0","Reginia\u00A0",
                                            "Katlyn\u00A0","Karlyn\u00A0","Alesia\u00A0","Cherrie\u00A0","Pat\u00A0","dsgvg","Heidy\u00A0","Georgiann\u00A0","Marlen\u00A0",
                                            "Shery\u00A0","Von\u00A0","Mae\u00A0","Fernanda\u00A0","Hiedi\u00A0","Ulrike\u00A0","Jeannie\u00A0","Diego\u00A0",
                                            "down","markings","plumbing","surfeit","spust","permit","greasy","dfggfd545","rehreyh","cottage","sdgfr","processer",
                                            "thrash","shrug","hgjhg","founded","stigs","exclusive","bloke","smonkeys","lift","points","bohrium","ganymede","synonyms",
                                            "outfield","skein","zocket","tarte","porkchop","Hhsinus","surprised","somalian","peak","jump","sextans","203found",
                                            "bobsleigh","blanc","eridanus","456trf54","discovery","next","galette","watermelon","limb","jumprope","wrinkles","femur",
                                            "crater","hench","meen2020","advisor","varied","afocal","muneral","acidic","flick","grumble","strake","springs","samoan",
                                            "refresh","dimwitted","size","Yourass","surfer","pincers","memory","strong","glitch","lipid","custard","file","dermis",
                                            "pacific","mysterious","ideal","muddled","ftr54","beneficent","berserk","gross","mere","lyrical","decisive","cooked",
                                            "rewarding","two","befitting","worldly","numberless","sniveling","drafty","grizzled","shrill","putrid","delightful",
                                            "gaudy","restless","delicious","another","lowly","observant","clever","poor","psychotic","sweltering","unaffected",
                                            "glorious","voluminous","demonic","unbalanced","try65","able","pleasant","stunning","grave","unbiased","2quack",
                                            "zigzag","measly","whispering","tiresome","amazing","69elementary","our","balanced","steadfast","reclusive","impartial",
                                            "mighty","impulsive","honored","admired","worse","official","grotesque","fortunate","2001VW","wry","unnatural",
                                            "receptive","pumped","inventive","26561","grand","tattered","memorable","draconian","ancient","verifiable","thrifty",
                                            "harsh","righteous","insidious","steadlll","habitual","artistic","brilliant","hearty","hesitant","fdh65","amiable",
                                            "generous","touchy","focused","567dutiful","curvy","caus657","tasty","wonderful","live","neglected","h57gf","woeful",
                                            "untidy","definite","those","uncovered","labored","br567","befitting","glittering","victorious","dynamic","candid",
                                            "adhesive","medium","crazy","ultra","arctic","direct","crisp","naive","foolhardy","lfgkdf","petulant","scarce","fine",
                                            "sparse","improbable","equable","grey","putrid","ty","tasteful","ghrt6","extralarge","hv","irritating","dowdy","capital",
                                            "unarmed","bouncy","low","military","inactive","axiomatic","perky","vagabond","uiu","careful","unguarded","weird","ppp",
                                            "potable",
                                            "Jermaine\u00A0","Epifania\u00A0","Glenna\u00A0","Roslyn\u00A0","Gregory\u00A0","Jacqueline\u00A0","Shemeka\u00A0","Aundrea\u00A0",
                                            "Deshawn\u00A0","Mamie\u00A0","Anja\u00A0","Reda\u00A0","Beau\u00A0","Cathrine\u00A0","Lourie\u00A0","Pasquale\u00A0","Mayme\u00A0",
                                            "Verda\u00A0","Frida\u00A0","Milford\u00A0","Adele\u00A0","Andres\u00A0","Carylon\u00A0","Marinda\u00A0","Nakia\u00A0","Denna\u00A0",
                                            "Ileen\u00A0","Vena\u00A0","Barabara\u00A0","Callie\u00A0","Tyron\u00A0","Krysten\u00A0","Yolande\u00A0","Asa\u00A0","Margy\u00A0",
                                            "Gayla\u00A0","Jerica\u00A0","Jeni\u00A0","Weldon\u00A0","Agustin\u00A0","Reuben\u00A0","Dollie\u00A0","Chaya\u00A0","Dagmar\u00A0",
                                            "Mozelle\u00A0","Maribel\u00A0","Gaye\u00A0","Luetta\u00A0","Jetta\u00A0","Tinisha\u00A0","Neville\u00A0","Delmer\u00A0","Janis\u00A0",
                                            "Leora\u00A0","Mira\u00A0","Gladys\u00A0","Latia\u00A0","Chin\u00A0","Terresa\u00A0","Eryn\u00A0","Gerry\u00A0","Ladawn\u00A0",
                                            "Dominique\u00A0","Regan\u00A0","Cassidy\u00A0","Rina\u00A0","Matilde\u00A0","Ailene\u00A0","Librada\u00A0","Desirae\u00A0",
                                            "Anastacia\u00A0","Kandis\u00A0","Gearldine\u00A0","Lora\u00A0","Dixie\u00A0","Melvin\u00A0","Rufina\u00A0","Keitha\u00A0",
                                            "Kiersten\u00A0","Penni\u00A0","Vilma\u00A0","Cheryll\u00A0","Nam\u00A0","Barbera\u00A0","Hayden\u00A0","Pam\u00A0","Phoebe\u00A0",
                                            "Delena\u00A0","Patria\u00A0","Flora\u00A0","Casimira\u00A0","Eric\u00A0","Tracey\u00A0","Leanora\u00A0","Violeta\u00A0",
                                            "Richelle\u00A0","Nerissa\u00A0","Maire\u00A0","Dot\u00A0","Elfriede\u00A0"};

    /// <summary>
    /// Awake is called when the script instance is being loaded
    /// </summary>
    public void Awake()
    {
        // Stays visible until a room list update, or an error through Errormssg, hides it.
        this.loadingObj.SetActive(true);
        // With this set, the room's players follow the scene loaded by PhotonNetwork.LoadLevel in
        // OnCreatedRoom.
        PhotonNetwork.automaticallySyncScene = true;

        // Only a freshly created client starts a connection, so returning to this scene while
        // already connected does not connect again; the string is the game version, the same one
        // Reconnect passes.
        if (PhotonNetwork.connectionStateDetailed == ClientState.PeerCreated)
        {
            // Connect to the photon master-server. We use the settings saved in PhotonServerSettings (a .asset file in this project)
            PhotonNetwork.ConnectUsingSettings("0.0029");
        }
        // Keeps an existing name; otherwise picks a guest name with an integer from 1 to 9998,
        // since the integer Range excludes its upper bound.
        if (string.IsNullOrEmpty(PhotonNetwork.playerName))
        {
            PhotonNetwork.playerName = "Guest" + Random.Range(1, 9999);
        }
        // Only updates the status text; the connection result arrives later through the Photon
        // callbacks below.
        ConnectedToServer();
    }

    /// <summary>
    /// Writes the status line while not connected: the server address while connecting, otherwise
    /// the detailed client state. It leaves the text unchanged once connected.
    /// </summary>
    private void ConnectedToServer()
    {
        if (!PhotonNetwork.connected)
        {
            if (PhotonNetwork.connecting)
            {
                this.StatusTxt.text = "Connecting to: " + PhotonNetwork.ServerAddress;
            }
            else
            {
                this.StatusTxt.text = "Not connected. Check console output. Detailed connection state: " + PhotonNetwork.connectionStateDetailed + " Server: " + PhotonNetwork.ServerAddress;
            }
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Called from the reconnect button; connects again with the same version string as Awake and
    /// refreshes the status text.
    /// </summary>
    public void Reconnect()
    {
        PhotonNetwork.ConnectUsingSettings("0.0029");
        ConnectedToServer();
    }

    /// <summary>
    /// Shows the loading overlay, then either starts a Photon room creation or reports an error;
    /// OnCreatedRoom or OnPhotonCreateRoomFailed follows a creation.
    /// </summary>
    public void CreateRoom()
    {
        loadingObj.SetActive(true);

        // The name is cleaned first, so "my room" becomes "MYROOM" and an input of only spaces
        // becomes empty and is rejected below.
        string roomName = CleanTxt(this.RoomNm.text);
        bool nameExists = false;
        if (roomName != string.Empty)
        {
            // Checks the lobby's cached room list against the cleaned name; rooms missing from
            // that list can still make creation fail, which OnPhotonCreateRoomFailed reports.
            foreach (RoomInfo room in PhotonNetwork.GetRoomList())
            {
                if (room.Name == roomName)
                    nameExists = true;
            }
            if (!nameExists)
            {
                // Two players per room, and "D" is listed as a lobby property so CreateRoomsList
                // can read each room's difficulty without joining.
                RoomOptions roomOptions = new RoomOptions() { MaxPlayers = 2, CustomRoomPropertiesForLobby = new string[] { "D" } };
                // Difficulty comes from the saved "Diffc" preference, which is 0 when it was never
                // saved.
                roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "D", PlayerPrefs.GetInt("Diffc") } };
                PhotonNetwork.CreateRoom(roomName, roomOptions, null);
            }
            else
                Errormssg("Room name Exists, please try a diffrent name");
        }
        else
            Errormssg("Enter Room name");
    }

    /// <summary>
    /// Joins by the typed name after the same cleaning used at creation, so "my room" finds a room
    /// created as "MYROOM"; failure arrives in OnPhotonJoinRoomFailed.
    /// </summary>
    public void JoinRoom()
    {
        loadingObj.SetActive(true);
        PlayerPrefs.SetInt("ListJoin", 1);
        PlayerPrefs.SetInt("JoinedRmBt", 0);

        PhotonNetwork.JoinRoom(CleanTxt(this.RoomNm.text));
    }

    /// <summary>
    /// Failure, for example when no open room exists, arrives in OnPhotonRandomJoinFailed.
    /// </summary>
    public void JoinRandom()
    {
        loadingObj.SetActive(true);
        PlayerPrefs.SetInt("ListJoin", 1);
        PlayerPrefs.SetInt("JoinedRmBt", 0);

        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// The name comes from the row's text, which CleanTxt already produced, so it is passed on
    /// unchanged.
    /// </summary>
    public void JoinListRoom(string rnameL)
    {
        PhotonNetwork.JoinRoom(rnameL);
    }

    /// <summary>
    /// Rebuilds the rows under RoomLP. With no real rooms the list is changed a little at a time;
    /// with real rooms it is rebuilt from scratch, with one or two bot rows added after them.
    /// </summary>
    public void CreateRoomsList()
    {
        if (PhotonNetwork.GetRoomList().Length == 0)
        {
            // With more than one row, only one change happens per call: Range(0, 3) gives 0, 1 or
            // 2, so a random row is removed two times in three and a bot row is added one time in
            // three.
            if (RoomLP.childCount > 1)//destroy room randomly
            {
                int desroom = UnityEngine.Random.Range(0, 3);
                if (desroom != 0)
                    Destroy(RoomLP.GetChild(UnityEngine.Random.Range(0, RoomLP.childCount)).gameObject);
                else
                {
                    GameObject newob = Instantiate(this.RoomLPref, this.RoomLP);
                    newob.transform.Find("JoinB").GetComponent<MultiMenueBtns>().BotRoom(CleanTxt(RoomBtName[UnityEngine.Random.Range(0, RoomBtName.Length)]));
                }

            }
            else
            {
                // With one row or none, the list is cleared and refilled with one to three bot
                // rows, since Range(1, 4) yields 1, 2 or 3.
                ClearRoomList();
                for (int i = UnityEngine.Random.Range(1, 4); i > 0; i--)
                {
                    GameObject newob2 = Instantiate(this.RoomLPref, this.RoomLP);
                    newob2.transform.Find("JoinB").GetComponent<MultiMenueBtns>().BotRoom(CleanTxt(RoomBtName[UnityEngine.Random.Range(0, RoomBtName.Length)]));
                }
            }
        }
        else
        {
            // Every real room gets a row; then Range(1, 3) adds one or two bot rows after them.
            ClearRoomList();
            NoroomsTxt.SetActive(false);
            foreach (RoomInfo room in PhotonNetwork.GetRoomList())
            {
                GameObject newob = Instantiate(this.RoomLPref, this.RoomLP);
                // The "D" value is cast straight to int, so each listed room needs the integer "D"
                // property that CreateRoom sets.
                newob.transform.Find("JoinB").GetComponent<MultiMenueBtns>().RoomListStart(CleanTxt(room.Name), (int)room.CustomProperties["D"]);
            }
            for (int i = UnityEngine.Random.Range(1, 3); i > 0; i--)
            {
                GameObject newob2 = Instantiate(this.RoomLPref, this.RoomLP);
                newob2.transform.Find("JoinB").GetComponent<MultiMenueBtns>().BotRoom(CleanTxt(RoomBtName[UnityEngine.Random.Range(0, RoomBtName.Length)]));
            }
        }
    }

    /// <summary>
    /// clear the rooms UI
    /// </summary>
    private void ClearRoomList()
    {
        // Children are first copied into avrms, so removing them does not shift the indexes being
        // walked.
        avrms.Clear();
        for (int i = 0; i < RoomLP.childCount; i++)
            avrms.Add(RoomLP.GetChild(i).gameObject);
        for (int i = 0; i < avrms.Count; i++)
        {
            // Detaching takes the row out of RoomLP at once; Destroy only takes effect at the end
            // of the frame, and rows added in the same call would otherwise sit next to the old
            // ones in childCount and GetChild.
            avrms[i].transform.SetParent(null);
            Destroy(avrms[i]);
        }
    }

    /// <summary>
    /// upper case, no spaces, at most 15 characters
    /// </summary>
    private string CleanTxt(string txtclean)
    {
        // Upper-cases and strips spaces, then cuts anything longer than 15 characters to 15 and
        // appends "...": a 17-letter name becomes its first 15 letters plus "...", 18 characters
        // in all.
        txtclean = txtclean.ToUpper().Replace(" ", string.Empty);
        if (txtclean.Length > 15)
        {
            txtclean = txtclean.Remove(15);
            txtclean += "...";
        }
        return txtclean;
    }

    /// <summary>
    /// Hides the loading overlay and shows the message in the panel that holds GmssgTxt; every
    /// failure path here ends in this call.
    /// </summary>
    public void Errormssg(string errormssg)
    {
        loadingObj.SetActive(false);
        this.GmssgTxt.transform.parent.gameObject.SetActive(true);
        this.GmssgTxt.text = errormssg;
    }

    public void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom");
    }

    /// <summary>
    /// The message tells the player to try another name, since a room with that name can exist
    /// without showing in the cached list.
    /// </summary>
    public void OnPhotonCreateRoomFailed()
    {
        this.Errormssg("Can't create room. try a diffrent name");
        Debug.Log("OnPhotonCreateRoomFailed got called. This can happen if the room exists (even if not visible). Try another room name.");
    }

    /// <summary>
    /// Shows cause[1] from the failure details in both the on-screen message and the log.
    /// </summary>
    public void OnPhotonJoinRoomFailed(object[] cause)
    {
        this.Errormssg("Can't join room (full or unknown room name). " + cause[1]);
        Debug.Log("OnPhotonJoinRoomFailed got called. This can happen if the room is not existing or full or closed." + cause[1]);
    }

    public void OnPhotonRandomJoinFailed()
    {
        this.Errormssg("Error: Can't join random room (none found)");
        Debug.Log("OnPhotonRandomJoinFailed got called. Happens if no room is available (or all full or invisible or closed). JoinrRandom filter-options can limit available rooms.");
    }

    /// <summary>
    /// Runs only on the client that created the room; LoadLevel switches it to the game scene.
    /// </summary>
    public void OnCreatedRoom()
    {
        Debug.Log("OnCreatedRoom");
        PhotonNetwork.LoadLevel(SceneNameGame);
    }
    /// <summary>
    /// After a disconnect that LeaveSce requested, the flag is cleared and scene 0 is loaded; the
    /// error message is shown in either case.
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        if (LeaveReq)
        {
            LeaveReq = false;
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }
        this.Errormssg("Disconnected");
        Debug.Log("Disconnected from Photon.");
    }

    /// <summary>
    /// Besides the error message, shows the status code and address and turns on the reconnect
    /// option.
    /// </summary>
    public void OnFailedToConnectToPhoton(object parameters)
    {
        this.Errormssg("Can't connect, check your internet connection");
        this.StatusTxt.text = "OnFailedToConnectToPhoton. StatusCode: " + parameters + " ServerAddress: " + PhotonNetwork.ServerAddress;
        this.ConnectObj.SetActive(true);
        Debug.Log("OnFailedToConnectToPhoton. StatusCode: " + parameters + " ServerAddress: " + PhotonNetwork.ServerAddress);
    }

    /// <summary>
    /// Photon calls this by name when the lobby's room list changes; the first call hides the
    /// loading overlay that Awake turned on.
    /// </summary>
    private void OnReceivedRoomListUpdate()
    {
        this.loadingObj.SetActive(false);
        this.CreateRoomsList();
    }

    public virtual void OnJoinedLobby()
    {
        Debug.Log("Joined lobby");
    }

    /// <summary>
    /// join the lobby to get all rooms
    /// </summary>
    public void OnConnectedToMaster()
    {
        // Joining the lobby is what starts the room list updates handled by
        // OnReceivedRoomListUpdate.
        PhotonNetwork.JoinLobby();
    }
    /// <summary>
    /// exit the server and scene
    /// </summary>
    public void LeaveSce()
    {
        // While connected, leaving waits for OnDisconnectedFromPhoton to load scene 0 through
        // LeaveReq; without a connection it loads the "Intro" scene at once.
        if (PhotonNetwork.connected)
        {
            LeaveReq = true;
            PhotonNetwork.Disconnect();
        }
        else
            UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");

    }

    private void RandTimUpdate()
    {
        // The integer Range gives 15 to 44 seconds, stored as a float for the comparison in
        // Update.
        timUInv = UnityEngine.Random.Range(15, 45);
    }

    /// <summary>
    /// show a reward video, or go on directly when no ad object exists
    /// </summary>
    public void ShowRewardAd()
    {
        // Looks the ad object up by name; when it is absent, the pending create or join goes ahead
        // at once.
        GameObject adObj = GameObject.Find("AdmobSc");
        if (adObj != null)
        {
            print("Show reward///");
            admobsc = adObj.GetComponent<AdmobSC>();
            // Gives the ad object a reference back to this menu before the video starts.
            admobsc.MultimenuM = this;
            admobsc.ShowRewardsVid();
        }
        else
            FuncAfterRewardAd();
    }

    public void FuncAfterRewardAd()
    {
        // Resets both join preferences to 0 before creating, so a room creation never keeps values
        // left over from an earlier list join.
        if (CreatRoomClicked)
        {
            PlayerPrefs.SetInt("ListJoin", 0);
            PlayerPrefs.SetInt("JoinedRmBt", 0);
            CreateRoom();
        }
        else if (ClickedRoomListBtnSC)
        {
            ClickedRoomListBtnSC.JoinListRoomFunc();
        }
    }

    private void Update()
    {
        // Clearing the flag before the call makes each request run only once.
        if (RewAd)
        {
            RewAd = false;
            FuncAfterRewardAd();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            LeaveSce();
        }
        // Counts up every frame; once it reaches timUInv the list is rebuilt, a new interval is
        // drawn and the count restarts at zero.
        Utimer += Time.deltaTime;
        if (Utimer >= timUInv)
        {
            RandTimUpdate();
            Utimer = 0f;
            CreateRoomsList();
        }
    }
}
