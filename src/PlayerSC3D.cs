/*
 * Handles the player's hits: a "Block" plays the hit particles at the contact point, turned 90°
 * from the wall. An "Ex" either becomes passable when manager.KeyCollectedB is set or plays the
 * particles, then EnterExit(false) is called. A "Coin" trigger plays the coin sound, is counted
 * and is hidden.
 */
using UnityEngine;

public class PlayerSC3D : MonoBehaviour
{

    public ParticleSystem HitPartAnim;
    Transform HItPTrans;
    public Manager3D manager;
    void Start()
    {
        HItPTrans = HitPartAnim.transform;
    }

    void OnCollisionEnter(Collision col)
    {
        if(col.transform.tag== "Block")
        {
            HItPTrans.position = col.contacts[0].point;
            HItPTrans.eulerAngles = new Vector3(0, col.transform.eulerAngles.y + 90, 0);
            HitPartAnim.Play();
        }
        else if(col.transform.tag=="Ex")
        {
            if (manager.KeyCollectedB)
            {
                Collider colider = col.transform.GetComponent<Collider>();
                // Making the exit collider a trigger lets the player pass through it.
                colider.isTrigger = true;
            }
            else
            {
                HItPTrans.position = col.contacts[0].point;
                HItPTrans.eulerAngles = new Vector3(0, col.transform.eulerAngles.y + 0, 0);
                HitPartAnim.Play();
            }
            manager.EnterExit(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Coin")
        {
            manager.CoinSFX.Play();
            manager.CoinColected();
            other.gameObject.SetActive(false);
        }
    }
}
