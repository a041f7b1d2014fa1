using UnityEngine;

/// <summary>
/// Hides its own object once MssgShowTime seconds have passed since it was enabled.
/// </summary>
public class MeesageDis : MonoBehaviour
{
    bool lock1;float timer; public float MssgShowTime;
    private void OnEnable()
    {
        lock1 = true; timer = 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (lock1)
        {
            timer += Time.deltaTime;
            // timer restarts at each enable, so a message turned off early shows for its full time
            // when it comes back.
            if (timer > MssgShowTime)
            {
                timer = 0;lock1 = false; gameObject.SetActive(false);
            }
        }
    }
}
