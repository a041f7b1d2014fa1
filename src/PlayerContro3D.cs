/*
 * Drives the player in the 3D maze: a held walk button moves the rigidbody forward each physics
 * step, and buttons or horizontal swipes start turns. Snapped turns lerp yaw to the next multiple
 * of AglDeg; free turns spin by RtSpd per step until released or a swipe reverses. SendToMulti
 * reports walking (code 1, at most once per second) and stopping (code 2) in multiplayer, and a
 * finished snapped turn (code 3). OnEnable must run first, since it picks the animator and
 * rigidbody.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerContro3D : MonoBehaviour
{

    public Manager3D manager;
    public Transform Player;

    Animator PlayerAnimi;

    bool MousD;

    Vector3 MsInitPos;
    public Camera UiCAm;
    float dist;
    public Transform BgGraphics;
    bool turning;
    Vector3 toAng;
    float TrnTmr;
    Vector3 InitPAng;
    Rigidbody PlrRgdB;
    int Ri;

    public float IncSpd;
    public bool SwipAct = true;
    public bool FreeRt;
    public bool FreeRtOrig;
    public float RtSpd = 4f;
    float Mlttmr;
    public bool MutiP;
    bool sendPending;
    int AglDeg = 90;

    public GameObject MaleP, FemaleP;

    void OnEnable()
    {
        // Swipe threshold is 30 px on a 1280-wide screen, scaled by width; a 1920-wide screen
        // gives 45 px.
        pixlSWp = Screen.width * (30 / 1280f);

        ShadeColr = new Color(0.43f, .92f, 1f, 0.6f);
        ShadeRColr = new Color(1, 1, 1, .4f);

        // Value 2 picks the female model; any other value, including an unset key, picks the male
        // one.
        if (PlayerPrefs.GetInt("CharS") == 2)
        {
            FemaleP.SetActive(true);
            PlayerAnimi = FemaleP.GetComponent<Animator>();
        }
        else
        {
            MaleP.SetActive(true);
            PlayerAnimi = MaleP.GetComponent<Animator>();
        }


        // Forward speed becomes 5 * 1.5 = 7.5 units per second.
        IncSpd = 1.5f;
        PlrRgdB = Player.GetComponent<Rigidbody>();

    }
    public void MouseDown()
    {
        MousD = true;
        PlayerAnimi.ResetTrigger("Idle");
        PlayerAnimi.SetTrigger("Run");
    }
    /// <summary>
    /// Zeroing velocity stops the player at once. In multiplayer it also cancels the pending
    /// periodic send and reports the stop with the target yaw.
    /// </summary>
    public void OnMouseUp()
    {
        PlrRgdB.velocity = Vector3.zero;
        BgGraphics.gameObject.SetActive(false);
        MousD = false;
        PlayerAnimi.ResetTrigger("Run");
        PlayerAnimi.SetTrigger("Idle");


        if (MutiP)
        {
            sendPending = false;
            Mlttmr = 0;
            manager.SendToMulti(2, (int)toAng.y);
        }
    }

    public void TrnRi()
    {

        // A request made while a turn is running is ignored.
        if (turning == false)
        {
            shadeR.color = ShadeColr;

            IsfreeRot();

            InitPAng = new Vector3(0, (int)Player.eulerAngles.y, 0);
            // Integer division floors yaw to the grid, then one step is added: yaw 100 with AglDeg
            // 90 gives 1 * 90 + 90 = 180; yaw 90 gives 180.
            toAng = new Vector3(0, (((int)Player.transform.eulerAngles.y / AglDeg) * AglDeg) + AglDeg, 0);

            Ri = 1;
            turning = true;

        }

    }

    public void TrnLe()
    {
        if (turning == false)
        {
            shadeL.color = ShadeColr;

            IsfreeRot();

            InitPAng = new Vector3(0, (int)Player.eulerAngles.y, 0);
            // Ceil snaps an off-grid yaw to the grid line below: yaw 100 gives 2 * 90 - 90 = 90,
            // while yaw 90 gives 0.
            toAng = new Vector3(0, (Mathf.Ceil(InitPAng.y / AglDeg) * AglDeg) - AglDeg, 0);

            Ri = -1;
           
            turning = true;
        }
    }

    /// <summary>
    /// With manager.StTime the step is 90 and free rotation follows FreeRtOrig; otherwise the step
    /// is 45 and rotation is always free. Spin speed is 3 per step while SwipAct is set, else 4.
    /// </summary>
    void IsfreeRot()
    {
        if (manager.StTime)
        {
            AglDeg = 90;
            FreeRt = FreeRtOrig;
        }
        else
        {
            AglDeg = 45;
            FreeRt = true;

        }

        if (SwipAct)
        {
            RtSpd = 3f;
        }
        else
        {
            RtSpd = 4f;
        }
    }

    public Image shadeR, shadeL;
    Vector2 swipeS, swipeE;
    public void ClickRotUp()
    {

        shadeR.color = ShadeRColr;
        shadeL.color = ShadeRColr;
        // Only free turns stop on release; a snapped turn finishes its lerp.
        if (FreeRt)
        {
            turning = false;
            TrnTmr = 0;
        }
    }

    Color ShadeColr;
    Color ShadeRColr;
    float pixlSWp;
    bool Swip;
    int TouchId;
    public void SwipeD()
    {
        // The first touch in its Began phase becomes the tracked finger; if none began, the
        // earlier finger and start point are kept.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                TouchId = Input.GetTouch(i).fingerId;
                swipeS = Input.GetTouch(i).position;
                break;
            }
        }
        Swip = true;
    }
    public void SwipeUp()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).fingerId == TouchId)
            {
                SwipUp = true;
                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    // Lifting the tracked finger ends a free turn.
                    if (FreeRt)
                    {
                        turning = false;
                    }
                }
                break;
            }

        }
        Swip = false;
    }

    /// <summary>
    /// Keeps the widest horizontal distance from the swipe start; moving back more than pixlSWp
    /// from it ends the turn. With pixlSWp 30 and a peak of 200, a distance of 165 is below 170 and
    /// stops it.
    /// </summary>
    void ChangDir()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).fingerId == TouchId)
            {
                swipeE = Input.GetTouch(i).position;
                break;
            }

        }

        CrDist = Mathf.Abs(swipeS.x - swipeE.x);

        if (CrDist > lastTchDist)
        {
            lastTchDist = CrDist;
        }
        else if (CrDist < lastTchDist - pixlSWp)
        {
            turning = false;
            print("ChangeDir");
        }
    }
    public GameObject LeftBtn, RighBtn;
    public GameObject SwipeArea;
    public GameObject Walkbtn;
    int wlkId;
    bool SwipUp;
    private void Update()
    {
        if (SwipUp)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).fingerId == TouchId)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        SwipUp = false;
                    }
                    break;
                }

            }
        }
    }

    float lastTchDist;
    float CrDist;

    void FixedUpdate()
    {
         if (Swip)
        {

            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).fingerId == TouchId)
                {
                    swipeE = Input.GetTouch(i).position;
                    break;
                }

            }

            lastTchDist = Mathf.Abs(swipeS.x - swipeE.x);
            // One swipe starts at most one turn, since Swip is cleared even when a turn is already
            // running and the request is ignored.
            if (lastTchDist > pixlSWp)
            {
                if (swipeS.x < swipeE.x)
                {
                    TrnRi();
                }
                else
                {
                    TrnLe();
                }

                Swip = false;
            }

        }


        if (MousD)
        {
            // The step runs in FixedUpdate, so deltaTime here is the fixed step.
            PlrRgdB.MovePosition(Player.position + Player.forward * Time.deltaTime * 5f * IncSpd);
            if (MutiP)
            {
                sendPending = true;
            }
        }

        // sendPending is set again on every walking step, so code 1 goes out about once per
        // second, only if the button is still held.
        if (sendPending)
        {
            Mlttmr += Time.deltaTime;
            if (Mlttmr >= 1)
            {
                sendPending = false;
                Mlttmr = 0;
                if (MousD)
                {
                    manager.SendToMulti(1, (int)toAng.y);
                }

            }
        }

        if (turning)
        {
            if (FreeRt)
            {

                // In free mode TrnTmr does not end the turn. Yaw keeps changing by RtSpd per fixed
                // step until turning is cleared.
                TrnTmr += Time.deltaTime * .5f;

                Player.eulerAngles = new Vector3(0, Player.eulerAngles.y + RtSpd * Ri, 0);

                // In swipe mode, moving the finger back stops the spin.
                if (SwipAct)
                {
                    ChangDir();
                }

            }
            else
            {
                // At 3.5 per second the snapped turn takes about 0.29 s; Lerp clamps past 1.
                TrnTmr += Time.deltaTime * 3.5f;

                Player.eulerAngles = Vector2.Lerp(InitPAng, toAng, TrnTmr);


                if (TrnTmr >= 1)
                {

                    // Setting the exact target removes any lerp remainder before the turn is
                    // reported.
                    Player.eulerAngles = toAng;
                    TrnTmr = 0;
                    turning = false;

                    manager.SendToMulti(3, (int)toAng.y);

                }
            }
        }
    }

}
