/*
 * Shows Targ1 after 240 seconds in this scene, only when Spesficlvl is 0 and HntMssg is below 3,
 * and adds one to HntMssg each time it shows.
 */
using UnityEngine;
public class HIntMssg : MonoBehaviour
{
    public GameObject Targ1;
    bool St;
    float tmr;
    void Start()
    {
        if (PlayerPrefs.GetInt("Spesficlvl") == 0 && PlayerPrefs.GetInt("HntMssg")<3) { St = true; }
        else{ gameObject.SetActive(false); }
    }
 
    // Update is called once per frame
    void Update()
    {
        if (St) {
            tmr += Time.deltaTime;
            if (tmr > 240) {
                PlayerPrefs.SetInt("HntMssg", PlayerPrefs.GetInt("HntMssg") + 1);
                Targ1.SetActive(true);
                St = false; tmr = 0;
            }
        }
    }
}
