using UnityEngine;

/// <summary>
/// Sets the player up at the start of a generated 3D maze.
/// </summary>
public class AutoMzManager : MonoBehaviour
{
    public Transform Player;
    public Camera PlayerCam;

    /// <summary>
    /// Faces the player into the maze (+z) and puts the camera at its start pose.
    /// </summary>
    public void AdjustPlayerCam()
    {
        Player.eulerAngles = Vector3.zero;
        PlayerCam.transform.localPosition = Player.GetComponent<RayCast>().startPos;
    }
}
