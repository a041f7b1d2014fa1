/*
 * Maps a UI slider to five difficulty levels stored under "Diffc". SliderChange turns the level
 * into grid dimensions saved as "Rw" and "Cl".
 */
using UnityEngine;
using UnityEngine.UI;

public class DiffcSlider : MonoBehaviour
{
    private Slider slider;
    public Text DiffTxt;
    private int lvl;
    private string[] Diff = new string[] { "Beginner", "Intermediate", "Advance", "Master", "Expert" };

    void Start()
    {

        // FRun reads 0 until it has been set (GetInt's default). On that first run, level 1 and
        // its 16x10 grid are stored before the slider is read.
        if (PlayerPrefs.GetInt("FRun") == 0)
        {
            PlayerPrefs.SetInt("Diffc", 1);
            PlayerPrefs.SetInt("FRun", 1);
            lvl = 1;
            SliderChange();

        }
        slider = GetComponent<Slider>();
        lvl = PlayerPrefs.GetInt("Diffc");
        slider.value = lvl * 25;
        DiffTxt.text = Diff[lvl];

    }

    public void CangeS()
    {
        float val = slider.value;
        // Truncating division by 20 then snapping to multiples of 25. For example, a value of 45
        // gives lvl 2, and the slider is set to 50. Clamping lvl happens only after the slider
        // value is written.
        lvl = (int)(val / 20);
        slider.value = lvl * 25;
        if (lvl >= Diff.Length)
        {
            lvl = Diff.Length - 1;
        }

        DiffTxt.text = Diff[lvl];
    }

    public void SliderChange()
    {
        PlayerPrefs.SetInt("Diffc", lvl);
        int row;
        int clmn;
        if (lvl == 0)
        {
            row = 13;
            clmn = 8;
        }
        else if (lvl == 1)
        {
            row = 16;
            clmn = 10;
        }
        else if (lvl == 2)
        {
            row = 22;
            clmn = 14;
        }
        else if (lvl == 3)
        {
            row = 26;
            clmn = 16;
        }
        else
        {
            row = 32;
            clmn = 20;

        }

        PlayerPrefs.SetInt("Rw", row);
        PlayerPrefs.SetInt("Cl", clmn);
        string lvlKey = "lvl_" + PlayerPrefs.GetInt("Diffc");
        // Writes back the current value, which is 0 when the key is absent, so the per-level key
        // is stored either way.
        PlayerPrefs.SetInt(lvlKey, PlayerPrefs.GetInt(lvlKey));
    }
}
