/*
 * Key pickup: any trigger contact plays the manager's key effect, reports the collection to the
 * manager, then hides this object's parent.
 */
using UnityEngine;

public class KeySc3D : MonoBehaviour
{
    public LvlEnvSC lvlEnvsc;
    public Manager3D manager;

    // Start is called before the first frame update
    void Start()
    {
        // Without an environment reference, the manager assigned in the Inspector stays in use.
        if (lvlEnvsc != null)
        {
            manager = lvlEnvsc.manager;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        manager.KeyFx.Play();
        manager.KeyCollected();
        transform.parent.gameObject.SetActive(false);
    }
}
