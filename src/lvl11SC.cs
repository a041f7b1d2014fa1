/*
 * A level-specific trigger that lifts the player back toward their last ground point. Start puts
 * RayCast into its special mode, enters the maze through EnterExit, and unless GroundColl is set,
 * lowers the speed and enlarges the capsule. On contact, physics and the buttons are suspended.
 * Update moves the player over one second to 1.5 units above LstGrnd, restores physics and shows
 * the buttons after one more second.
 */
using UnityEngine;

public class lvl11SC : MonoBehaviour
{
    public LvlEnvSC lvlManager; 
    public bool GroundColl;
    RayCast playerCmRy;
    Vector3 dropPos;
    Transform PlyrPos;
    Vector3 frmPos;
    bool moving;
    float tmr;
    bool waiting;

    void Start()
    {
        playerCmRy = lvlManager.manager.Player.GetComponent<RayCast>();
        PlyrPos = lvlManager.manager.Player;
        playerCmRy.LvlSpc = true;
        playerCmRy.CmRyB = false;
        lvlManager.manager.EnterExit(true);
        if (!GroundColl)
        {
            lvlManager.manager.ContrBtnSC.IncSpd = 0.9f;
            CapsuleCollider playerCol = lvlManager.manager.Player.GetComponent<CapsuleCollider>();
            playerCol.radius = 1;
            playerCol.center = new Vector3(0, 1.66f, 0); 
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // The target is 1.5 units above the last ground point that RayCast recorded.
            dropPos = lvlManager.manager.Player.GetComponent<RayCast>().LstGrnd;
            dropPos = new Vector3(dropPos.x, dropPos.y + 1.5f, dropPos.z);
            frmPos = PlyrPos.position;

            // Kinematic mode stops gravity and collisions from acting during the scripted move.
            PlyrPos.GetComponent<Rigidbody>().isKinematic = true; 
            lvlManager.manager.MainBtns.gameObject.SetActive(false);
            lvlManager.manager.ContrBtnSC.OnMouseUp();
            // A new move restarts the shared timer and drops the pending delay of the last one.
            moving = true; waiting = false; tmr = 0;
        }
    }

    void Update()
    {
        if (moving)
        {
            tmr += Time.deltaTime;
            // Slerp interpolates direction and length from the world origin, so the path curves
            // rather than running straight.
            PlyrPos.position = Vector3.Slerp(frmPos, dropPos, tmr);
            if(tmr>=1)
            {
                // Physics returns on arrival, and the buttons wait one more second in the waiting
                // phase.
                PlyrPos.GetComponent<Rigidbody>().isKinematic = false;
                tmr = 0;
                moving = false;
                waiting = true; 
            }
        }

        if(waiting)
        {
            tmr += Time.deltaTime;
            if (tmr >= 1)
            {
                tmr = 0;
                lvlManager.manager.MainBtns.gameObject.SetActive(true);
                waiting = false; 
            }
        }
    }
}
