/*
 * Turns a drag on this collider into one of four move codes for PlayerSC. The move fires as soon
 * as the pointer is 50 pixels from where the press began, and only once per press.
 */
using UnityEngine;

public class MainBtn : MonoBehaviour
{
    Vector3 MouseSt,MouseEnd;
    bool dragging;
    public PlayerSC PlayerSc;

    void OnMouseDown()
    {
        MouseSt = Input.mousePosition;
        dragging = true;
    }
    // The release position still counts; a release short of 50 pixels ends the drag with no move.
    void OnMouseUp()
    {
        Update();
        dragging = false;
    }
    // Update is called once per frame
    private void Update()
    {
        if (dragging)
        {
            Vector3 EdMouse = Input.mousePosition;
            if (Vector3.Distance(MouseSt, EdMouse) >= 50)
            {
                float diffY = EdMouse.y - MouseSt.y;
                float diffX = EdMouse.x - MouseSt.x;
                int CrrDir;
                // Vertical wins only when strictly larger, so a perfect diagonal counts as
                // horizontal; codes are 0 up, 1 down, 2 right, 3 left. E.g. from (100,100) to
                // (140,130) the distance is 50, and dx 40 beats dy 30, giving 2.
                if (Mathf.Abs(diffY) > Mathf.Abs(diffX))
                {
                    if (diffY > 0)
                    {
                        CrrDir = 0;
                    }
                    else
                    {
                        CrrDir = 1;
                    }
                }
                else if (diffX > 0)
                {
                    CrrDir = 2;
                }
                else
                {
                    CrrDir = 3;
                }

                PlayerSc.MoveP(CrrDir);
                dragging = false;
            }
        }
    }
}
