/*
 * Handles taps on map buttons. A character button stores CharS (1 for the boy, 2 for the girl) and
 * refreshes MazeMapManager at once. A level button records the press and acts on release. It opens
 * the start message for its sibling index, or a not-reached message when that index is above
 * lvlReached.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
 
public class MzMapBtn : MonoBehaviour {
	 public MazeMapManager manager;
     private Vector3 mousePos;
     public bool CharSelect;
     public bool girl;
     private Scrollbar scrollbar;
     private float ScrlBarinitV;
     private float TimSt;
     private float PixlSWp;

     void Awake()
     {
        scrollbar = manager.LvlScrlBar;
        // The allowed drag distance scales with screen height: 60 pixels at 800 high and 81 at
        // 1080.
        PixlSWp = Screen.height * (60f / 800);
     }
     public void OnMouseDown()
	 {
        if (CharSelect)
        {
            if (girl) { PlayerPrefs.SetInt("CharS", 2); }
            else { PlayerPrefs.SetInt("CharS", 1); }
            manager.CharSlect();
            manager.BtncLickFx.Play();
        }else{
            ScrlBarinitV = scrollbar.value; TimSt = Time.time;
            mousePos = Input.mousePosition;
        }
	 }
    public void OnMouseUp(){
        if (!CharSelect)
        {
            // A release counts as a tap only if the scrollbar moved by at most 0.05, it came
            // within 0.5 seconds and the pointer stayed within PixlSWp. Anything else is treated
            // as a scroll.
            if (Mathf.Abs(ScrlBarinitV - scrollbar.value) > 0.05f || Time.time - TimSt > 0.5f ||  Vector3.Distance(mousePos, Input.mousePosition) > PixlSWp) { return; }
            manager.BtncLickFx.Play();
            int LvlMaxReached = PlayerPrefs.GetInt("lvlReached");
            if (LvlMaxReached < transform.GetSiblingIndex())
            {
                manager.ShowMsg("You haven't reached this level \n Your current level is " + (LvlMaxReached+1));
            }
            else
            {
                int curLvl = transform.GetSiblingIndex() ;
                manager.LvlMssgTxt.text="Level " + (curLvl+1);
                manager.LvlMssgImg.sprite = transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite;
                manager.startMssgSC.LvlToLoad = curLvl;
                manager.LvlMssg.SetActive(true);
            }
        }
    }
}
