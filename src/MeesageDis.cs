using UnityEngine;

/// <summary>
/// Hides its own object once MssgShowTime seconds have passed since it was enabled.
/// </summary>
public class MeesageDis : MonoBehaviour
{
    bool showing;float timer; public float MssgShowTime;
    private void OnEnable()
    {
        showing = true; timer = 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (showing)
        {
            timer += Time.deltaTime;
            // timer restarts at each enable, so a message turned off early shows for its full time
            // when it comes back.
            if (timer > MssgShowTime)
            {
                timer = 0;showing = false; gameObject.SetActive(false);
            }
        }
    }
}
