/*
 * Hooks that show and hide the camera control; showing restarts it with zero limits.
 */
using UnityEngine;

public class PlayerCamSc3D : MonoBehaviour
{
    public Manager3D manger;

    public void ShowCamCTRl()
    {
        manger.camCtrl.gameObject.SetActive(true);
        manger.camCtrl.Startv(Vector3.zero, Vector3.zero);
    }
    public void HideCamCTRl()
    {
        manger.camCtrl.gameObject.SetActive(false);
    }
}
