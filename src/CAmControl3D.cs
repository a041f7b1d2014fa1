using UnityEngine;

/// <summary>
/// The overview camera panel: a drag on it pans the player camera between two corners, and
/// ExitView goes back to the level's low camera.
/// </summary>
public class CAmControl3D : MonoBehaviour
{
    public Manager3D manager;
    public float PanSpeed = 0.05f;
    Vector3 limitMin, limitMax;
    bool drag;
    Vector3 lastMouse;

    public void Startv(Vector3 limitA, Vector3 limitB)
    {
        limitMin = new Vector3(Mathf.Min(limitA.x, limitB.x), 0, Mathf.Min(limitA.z, limitB.z));
        limitMax = new Vector3(Mathf.Max(limitA.x, limitB.x), 0, Mathf.Max(limitA.z, limitB.z));
    }

    void OnMouseDown()
    {
        drag = true;
        lastMouse = Input.mousePosition;
    }

    void OnMouseUp()
    {
        drag = false;
    }

    void Update()
    {
        // Equal corners leave no room to pan.
        if (!drag || limitMin == limitMax)
            return;
        Vector3 delta = Input.mousePosition - lastMouse;
        lastMouse = Input.mousePosition;
        Transform cam = manager.PlyerCam.transform;
        Vector3 pos = cam.position;
        cam.position = new Vector3(Mathf.Clamp(pos.x - delta.x * PanSpeed, limitMin.x, limitMax.x), pos.y, Mathf.Clamp(pos.z - delta.y * PanSpeed, limitMin.z, limitMax.z));
    }

    public void ExitView()
    {
        drag = false;
        manager.PlyerCam.transform.localPosition = manager.lvlEnvSc.CamLowPos;
        manager.PlyerCam.transform.localEulerAngles = manager.lvlEnvSc.CamLowRot;
        manager.Player.GetComponent<RayCast>().CamStratPo();
        manager.MainBtns.SetActive(true);
        manager.Player.GetComponent<Rigidbody>().useGravity = true;
        gameObject.SetActive(false);
    }
}
