using UnityEngine;
using UnityEngine.UI;
 
public class joystick : MonoBehaviour
{
    private Vector3 MsInitPos;        // mouse position relative to screen resolution
    public Transform BgGraphics;
    public Camera UiCAm;
    public Transform BtnCntr;
    public Text testTxt;
	private bool MousD;
	public Transform Player;
	private float perc = 1;
	private float TrnTmr;
	private float prevDist;
	private Vector3 PlyerAng;
	private float initAng;
	private float Dist;
	private float AbsDist;
	private Vector3 MousPos;      // actual mouse position relative to screen resolution  
	private float NwX;
	private float NwY;
	private float Ang;
	private float DifX;
	private float DifY;
	Vector2 cntP = Vector2.zero;
	float StickDist = 1;
	Vector3 cntPos = Vector3.zero;
	/// <summary>
	/// Records the player's facing and the touch point so later drags turn relative to where the
	/// touch began.
	/// </summary>
	public void OnMouseDownC () {
        PlyerAng = Player.eulerAngles;
        initAng = PlyerAng.y;
        MsInitPos = Input.mousePosition;
        BgGraphics.gameObject.SetActive( true );
        Vector2 pos = UiCAm.ScreenToWorldPoint( MsInitPos );
        BgGraphics.position = new Vector3( pos.x, pos.y, BgGraphics.position.z);
        print( MsInitPos );
        MousD = true;
	}
	public void OnMouseUpC(){
		BgGraphics.gameObject.SetActive( false );
		MousD = false;
	}
	// Update is called once per frame
	void Update () {
		if( MousD )
		{
			MousPos = Input.mousePosition;
			cntP = UiCAm.ScreenToWorldPoint( MousPos );
			cntPos.x = cntP.x; cntPos.y = cntP.y; cntPos.z = BgGraphics.position.z;
			DifX = (MsInitPos.x - MousPos.x);
			DifY = (MsInitPos.y - MousPos.y);
			BtnCntr.position = cntPos;
			// Ignores drags within 30 pixels of the start point so small jitters do not spin the
			// player.
			if ( Vector3.Distance( MousPos, MsInitPos ) > 30 ) {
				// Atan2(DifX, DifY) measures from the vertical axis; dividing by Mathf.Deg2Rad gives
				// degrees and adding 180 flips it, so dragging straight up gives 180 + 180, the
				// starting facing.
				Ang = Mathf.Atan2( DifX, DifY );
				testTxt.text = ((Ang / Mathf.Deg2Rad + 180) + "  " + DifX + "  " + DifY);
				PlyerAng.y = initAng + (Ang / Mathf.Deg2Rad + 180);
				Player.eulerAngles = PlyerAng;
			}
		}
	}
}
