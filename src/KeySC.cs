/*
 * Provides a public method that hides the key by deactivating its own GameObject.
 */
using UnityEngine;

public class KeySC : MonoBehaviour
{
    public void InactiveKey()
    {
        this.gameObject.SetActive(false);
    }
}
