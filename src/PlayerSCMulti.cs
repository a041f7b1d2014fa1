/*
 * Links a networked player to the match. On Start, the local copy registers with MultiPManager,
 * attaches itself to the 3D manager or to the 2D PlayerSC, and starts the game. The remote copy
 * becomes the opponent and hands its sprite to the bar. The Send methods raise Photon RPCs whose
 * handlers pass the news to MultiPManager, and received positions are eased toward in Update.
 */
using UnityEngine;

/// <summary>
/// The networked player. Mine: it registers with the match and sends what this phone does. The
/// other phone's: it is the opponent's avatar, moved and turned by what that phone sends.
/// </summary>
public class PlayerSCMulti : Photon.MonoBehaviour
{
    MultiPManager multiManager;
    Vector3 target;
    bool moving;
    public float spd = 6f;

    void Start()
    {
        multiManager = FindObjectOfType<MultiPManager>();
        // A MultiPManager must already be in the scene, because both branches use the reference
        // found just above.
        if (photonView.isMine)
        {
            multiManager.MyPhotonplayerSC = this;
            if (multiManager.Mz3D)
            {
                multiManager.manager3d.MultiActiv(this);
            }
            else
            {
                PlayerSC playerSC = multiManager.Myplayer.GetComponent<PlayerSC>();
                playerSC.PlayerMult = this;
                playerSC.MultiPl = true;
            }
            multiManager.StartGame();
        }
        else
        {
            multiManager.EnmylPlyer = gameObject;
            SpriteRenderer avatar = GetComponent<SpriteRenderer>();
            if (avatar) { multiManager.SetToBar(avatar.sprite); }
        }
    }

    public void SendInfo(Transform playerTr, int code, int angle)
    {
        photonView.RPC("RecieveInfo", PhotonTargets.Others, playerTr.position, code, angle);
    }

    [PunRPC]
    void RecieveInfo(Vector3 pos, int code, int angle)
    {
        target = pos;
        moving = true;
        if (multiManager.Mz3D)
        {
            transform.eulerAngles = new Vector3(0, angle, 0);
        }
    }

    public void SendKeyCollected()
    {
        // The target is All, so the sender's own copy also runs KeyCollectedRPC, and isMine there
        // tells the manager whether this phone's player took the key.
        photonView.RPC("KeyCollectedRPC", PhotonTargets.All);
    }

    [PunRPC]
    void KeyCollectedRPC()
    {
        multiManager.KeyCOllectedRecieved(photonView.isMine);
    }

    public void SendStartMatch()
    {
        photonView.RPC("StartMatchRPC", PhotonTargets.All);
    }

    [PunRPC]
    void StartMatchRPC()
    {
        multiManager.StartGameRecieved();
    }

    public void SendGameOver()
    {
        photonView.RPC("GameOverRPC", PhotonTargets.Others);
    }

    [PunRPC]
    void GameOverRPC()
    {
        multiManager.RecievedGameoVer();
    }

    void Update()
    {
        if (moving)
        {
            // Each frame moves a share of the remaining gap: at 60 fps with spd 6, about a tenth.
            // The position snaps to target once it is within 0.01, so the easing ends.
            transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * spd);
            if (Vector3.Distance(transform.position, target) < 0.01f)
            {
                transform.position = target;
                moving = false;
            }
        }
    }
}
