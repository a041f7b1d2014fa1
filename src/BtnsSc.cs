/*
 * Unity click handler: when Confrm1 is set, a click swaps panel P1 for Targ1, and CloseParent
 * hides P1.
 */
using UnityEngine;

public class BtnsSc : MonoBehaviour
{
    public bool Confrm1;
    public GameObject P1,Targ1;

    private void OnMouseDown()
    {
        if (Confrm1)
        {
            P1.SetActive(false);
            Targ1.SetActive(true);
        }
    }
    public void CloseParent()
    {
        P1.SetActive(false);
    }
}
