/*
 * A menu button that shows its pressed sprite and nudges its label down 0.1 on press (skipped when
 * RemoveAd is set), puts both back on release, then acts on the first of Classic, MultiPlayer or
 * Shop that is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LoadLvl : MonoBehaviour
{
    public bool Classic;
    public Sprite ClSp2; Sprite Cls;
    public bool MultiPlayer;
    public bool Shop;
    public GameObject ShopDialog;
    public GPGS GooglePlay; public bool RemoveAd;
    Image spr; public Transform TxtC; private Vector3 TxtinitPos;
    public AudioSource click;
    public LoadLvlManager loadLvlManager;
    public MazeMapManager manager;
    // Start is called before the first frame update
    void Start()
    {
        // The scene sprite is kept so OnMouseUp can restore it after the pressed sprite.
        spr = GetComponent<Image>(); Cls = spr.sprite;
        TxtinitPos = TxtC.transform.position;
    }

    void OnMouseDown()
    {
        click.Play();
        if (!RemoveAd)
        {
            spr.sprite = ClSp2;
            TxtC.position = new Vector3(TxtC.position.x, TxtC.position.y - 0.1f, 0);
        }
    }
    void OnMouseUp()
    {
        TxtC.position = TxtinitPos;
        spr.sprite = Cls;
        if (Classic)
        {
            // Classic play resumes at the highest level reached by copying lvlReached into
            // Spesficlvl before the loader runs.
            PlayerPrefs.SetInt("Spesficlvl", PlayerPrefs.GetInt("lvlReached")); manager.Loading.SetActive(true); loadLvlManager.LoadLvl();
        }
        else if (MultiPlayer)
        {
            SceneManager.LoadScene("IntroMultiPlayer");
        }
        else if (Shop)
        {
            GooglePlay.LoginGPG();
            ShopDialog.SetActive(true);
        }
    }
}
