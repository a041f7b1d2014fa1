/*
 * Shows a timed message. OnEnable copies MssgTxtS into the label, and Update hides the side
 * pictures and deactivates the object after MssgShowTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDis : MonoBehaviour
{
    bool showing;
    float timer;
    public float MssgShowTime;
    public Text MssgTxt;
    public string MssgTxtS;
    public Transform SidePics;

    void OnEnable()
    {
        MssgTxt.text = MssgTxtS;
        showing = true;
    }

    void Update()
    {
        if (showing)
        {
            timer += Time.deltaTime;
            if (timer > MssgShowTime)
            {
                // The timer resets so that the next activation counts from zero.
                timer = 0;
                showing = false;
                foreach (Transform child in SidePics)
                {
                    child.gameObject.SetActive(false);
                }
                gameObject.SetActive(false);
            }
        }
    }
}
