/*
 * Places a fire hazard on a random maze cell each time it is enabled and rotates it according to
 * the first active wall child of that cell. Update replays the fire animation every ActInterv
 * seconds and re-enables the collider. DisableColl switches the collider off until the next cycle.
 * Bfire selects the "BlFire" animation and a rotation 90 degrees beyond the normal one for each
 * wall.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireSC : MonoBehaviour
{
    public MazeGen MazeGenSc;
    public Transform PostTrans;
    private float ActInterv;
    private List<Transform> AllClls = new List<Transform>();
    private float timer;
    private Animator myAnim;
    private BoxCollider2D myColl;
    public bool Bfire;

    void Start()
    {
        // Each instance gets its own interval between 2.1 and 2.7 seconds, set once in Start.
        ActInterv = Random.Range(2.1f, 2.7f);
        myAnim = GetComponent<Animator>();
        myColl = GetComponent<BoxCollider2D>();

    }

    void OnEnable()
    {
        // OnEnable can run before Start, so MazeGenSc.AllCellsLi must already be filled when this
        // object is enabled.
        AllClls = MazeGenSc.AllCellsLi;
        // The integer Random.Range excludes the maximum, so the index falls in [Clmns, Count-1].
        // The first Clmns entries are never chosen.
        PostTrans = AllClls[Random.Range(MazeGenSc.Clmns, AllClls.Count)].GetComponent<CellSC>().CenterSP.transform;
        transform.position = PostTrans.position;
        int childNum = PostTrans.parent.childCount;
        Transform cell = PostTrans.parent;

        // Only the first active child not named "Cntr" decides the rotation. The loop breaks on it
        // even if its name is not U, D, L or R.
        for (int i = 0; i < childNum; i++)
        {
            GameObject g = cell.GetChild(i).gameObject;
            if (g.name != "Cntr" && g.activeSelf)
            {
                if (g.name == "U")
                {
                    if (Bfire)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 270);
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 180);
                    }
                }
                else if (g.name == "D")
                {
                    if (Bfire)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 90);
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                }
                else if (g.name == "L")
                {
                    if (Bfire)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(0, 0, -90);
                    }
                }
                else if (g.name == "R")
                {
                    if (Bfire)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 180);
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 90);
                    }
                }

                break;
            }
        }
    }

    public void DisableColl()
    {
        myColl.enabled = false;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > ActInterv)
        {
            timer = 0;
            if (Bfire)
            {
                myAnim.Play("BlFire");
            }
            else
            {
                myAnim.Play("Fire");
            }
            myColl.enabled = true;
        }
    }
}
