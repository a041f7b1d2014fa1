/*
 * Configures the shared Manager3D for one level each time this component is enabled. It sets the
 * control mode, the maze set, the camera clip distance, the skybox and the player start, then may
 * resume from a saved checkpoint. A resume happens only when the chosen level equals the highest
 * level reached; it marks the earlier mazes as done and moves the player to that checkpoint's
 * transform. Afterwards it places the overhead solution camera, hides the block meshes and
 * registers with the manager so that coin totals can be read from CoinsP. Start can play a camera
 * animation, and Manager3D calls MazCompleted after each maze in single-player mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvlEnvSC : MonoBehaviour
{
    public DungenLvlSC Dungen;
    public bool FreeControl;
    public Manager3D manager;
    public Transform CoinsP;
    public Transform Blocks;
    public Transform MazesP;
    public Material SkyMat;

    public Vector3 PlayerStartPos;
    public Vector3 CamStartPos;
    public Vector3 CamStartAngl;
    public bool StartCaMlow;
    public string CamAnim;
    public float CamClippDist;
    public Vector3 CamLowPos;
    public Vector3 CamLowRot;

    public Vector3 SolCamLimitsPos;
    public Vector3 SolCamLimitsNeg;
    public Transform CheckPoints;

    [Tooltip("size, heigh(Y) from Mz")]
    public Vector3 SolCamSttng;
    public List<float> SolCamYRot;

    void OnEnable()
    {
        // The manager is found by tag, and everything below dereferences it, so a tagged Manager3D
        // must exist when this object is enabled.
        manager = GameObject.FindGameObjectWithTag("Manager3D").GetComponent<Manager3D>();
        manager.PlayerControl.FreeRt = FreeControl;
        manager.PlayerControl.FreeRtOrig = FreeControl;
        // MazesStt records the maze parent and count and positions the solution camera, using
        // whatever MazeCompletedI holds before the checkpoint is restored.
        manager.MazesStt(MazesP, this);
        manager.PlyerCam.farClipPlane = CamClippDist;
        Vector3 clipPos = manager.ClipShade.localPosition;
        // The shade sits 0.8 units inside the far clip plane along local z; for example,
        // CamClippDist 30 puts it at z 29.2.
        manager.ClipShade.localPosition = new Vector3(clipPos.x, clipPos.y, CamClippDist - .8f);
        if (SkyMat != null)
            RenderSettings.skybox = SkyMat;

        manager.Player.localPosition = PlayerStartPos;
        // "CheckPoint" holds the number of mazes finished, as saved by Manager3D.MazeCompleted; 0
        // means there is nothing to resume.
        int chckPNt = PlayerPrefs.GetInt("CheckPoint");
        if (CheckPoints)
        {
            // A resume needs a checkpoint from 1 up to the number of checkpoint children, on the
            // frontier level. Example: a saved 2 with 3 children sets MazeCompletedI to 2 and uses
            // child index 1.
            if (chckPNt <= CheckPoints.childCount && chckPNt != 0 && PlayerPrefs.GetInt("Spesficlvl") == PlayerPrefs.GetInt("lvlReached"))
            {
                manager.MazeCompletedI = chckPNt;
                StartCaMlow = true;
                manager.Player.GetComponent<RayCast>().lock4 = true; 
                // An x of 0 in CamStartAngl is read as unset, so the camera gets a 53-degree
                // downward pitch.
                if (CamStartAngl.x == 0)
                {
                    manager.PlyerCam.transform.eulerAngles = new Vector3(53, 0, 0);
                }
                else
                {
                    manager.PlyerCam.transform.eulerAngles = CamStartAngl;
                }

                manager.Player.transform.position = CheckPoints.GetChild(chckPNt-1).position;
                // Only the checkpoint's yaw is copied, so the player stays upright.
                manager.Player.transform.eulerAngles = new Vector3(0, CheckPoints.GetChild(chckPNt-1).eulerAngles.y,0);
                manager.ShowMssg("Check point " + chckPNt + " - Solve the maze ahead", 6, false, 0);
            }
            else if (CamStartPos != Vector3.zero)
            {
                manager.PlyerCam.transform.localPosition = CamStartPos;
                manager.PlyerCam.transform.eulerAngles = CamStartAngl;
                manager.Player.GetComponent<RayCast>().startPos = CamStartPos;
            }
        }
        else if (CamStartPos != Vector3.zero)
        {
            manager.PlyerCam.transform.localPosition = CamStartPos;
            manager.PlyerCam.transform.eulerAngles = CamStartAngl;
            manager.Player.GetComponent<RayCast>().startPos = CamStartPos;
        }
       

        // Called again because the checkpoint branch may have changed MazeCompletedI, so the
        // solution camera centres on the maze that is actually next.
        manager.SolCamPos();
        if (StartCaMlow)
            manager.camCtrl.ExitView();

        if (FreeControl && manager != null)
            manager.PlayerControl.FreeRt = FreeControl;

        // Every child of Blocks must carry a MeshRenderer; only the renderer is turned off, and
        // nothing else on the blocks is changed here.
        if (Blocks)
        {
            foreach (Transform child in Blocks)
            {
                child.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        manager.camCtrl.Startv(SolCamLimitsPos, SolCamLimitsNeg);
        // With LoadLvlBool set, Manager3D.Start instantiates this level and calls GetCoins itself,
        // so skipping here avoids counting coins twice.
        if (!manager.LoadLvlBool)
        {
            manager.lvlEnvSc = this;
            manager.GetCoins();
        }

    }

    void Start()
    {
        // An empty name means no intro animation; otherwise the player camera needs an Animation
        // component holding that clip.
        if (CamAnim != string.Empty)
            manager.PlyerCam.GetComponent<Animation>().Play(CamAnim);
    }
    public void MazCompleted()
    {
        // Dungen is optional, and levels without it do nothing on maze completion.
        if (Dungen)
            Dungen.diablePointers();
    }

}
