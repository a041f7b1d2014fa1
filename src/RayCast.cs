using UnityEngine;

/// <summary>
/// The 3D player's rays: one down to find the ground (and start the maze timer on entering the
/// current maze), one back to the camera to keep a wall from hiding the player.
/// </summary>
public class RayCast : MonoBehaviour
{
    public Manager3D manager;
    public bool lock4;
    public Vector3 startPos;
    public bool CmRyB = true;
    public bool LvlSpc;
    public Vector3 LstGrnd;
    public float GroundDist = 5f;
    RaycastHit hit;
    bool onMaze;

    void FixedUpdate()
    {
        // Ignores the Ignore Raycast layer (2), where coins and triggers sit.
        int mask = Physics.DefaultRaycastLayers;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, GroundDist, mask))
        {
            LstGrnd = hit.point;
            // Layer 9 marks the current maze (Manager3D.ChangeMzlayers): stepping onto it starts the
            // timer, staying on it after the maze ends does not; level 11 starts its timer itself.
            bool maze = hit.transform.gameObject.layer == 9;
            if (maze && !onMaze && !manager.StTime && !LvlSpc)
                manager.EnterExit(true);
            onMaze = maze;
        }
        // While the overview panel is open, the camera is the panel's to move.
        if (CmRyB && !manager.camCtrl.gameObject.activeSelf)
        {
            Transform cam = manager.PlyerCam.transform;
            Vector3 camTarget = cam.parent ? cam.parent.TransformPoint(startPos) : startPos;
            Vector3 toCam = camTarget - transform.position;
            if (Physics.Raycast(transform.position, toCam, out hit, toCam.magnitude, mask))
                cam.position = hit.point - toCam.normalized * 0.2f;
            else
                cam.localPosition = startPos;
        }
    }

    public void CamStratPo()
    {
        startPos = manager.PlyerCam.transform.localPosition;
    }
}
