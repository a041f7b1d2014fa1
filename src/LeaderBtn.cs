/*
 * Looks up the object tagged GPGS on wake and, if found, opens its leaderboard whenever this
 * object is clicked.
 */
using UnityEngine;
public class LeaderBtn : MonoBehaviour
{
    public GPGS googlePlay;
    private void Awake()
    {
        var gpgsObj = GameObject.FindWithTag("GPGS");
        if (gpgsObj)
        {
            googlePlay = gpgsObj.GetComponent<GPGS>();
        }
    }
    void OnMouseDown()
    {
        if (googlePlay) { googlePlay.ShowLeaderB(); }

    }
}
