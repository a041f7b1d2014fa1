using UnityEngine;

/// <summary>
/// Hides its own object once MssgShowTime seconds have passed since it was enabled.
/// </summary>
public class MeesageDis : MonoBehaviour
{
    bool lock1;float timer; public float MssgShowTime;
    private void OnEnable()
    {
        lock1 = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (lock1)
        {
            timer += Time.deltaTime;
            // timer resets only on expiry, so turning the object off early keeps the time already
            // counted.
            if (timer > MssgShowTime)
            {
                timer = 0;lock1 = false; gameObject.SetActive(false);
            }
        }
    }
}
