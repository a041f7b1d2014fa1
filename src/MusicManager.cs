/*
 * Keeps one music player alive across scenes and picks a track for each level. On each scene load
 * it registers itself with the object tagged Manager3D. If no such object exists, it calls
 * ChangeMusic(1000) itself. ChangeMusic loads a clip from Resources/Music and arms a fade. Update
 * then fades the current clip out, swaps in the new one and fades up to MaxSnd.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
public class MusicManager : MonoBehaviour
{
    public static bool IntroMusicB;
    AudioSource MyAudioSrc;
    AudioClip audioClip;
    public Manager3D manage3D;
    bool SwitchMusic;
    string IntroClipName;
    string MusicName;
    public float FootStpLvlFx = 1;
    bool Chang;
    float MaxSnd = 0.8f;
    float spd = 0.012f;
    float tmr;
    bool nxt;
    // Use this for initialization
    void Awake ()
    {
        IntroClipName = "tavern";
        MyAudioSrc = GetComponent<AudioSource> ();
        // IntroMusicB is static, so it survives scene loads and only the first instance to wake is
        // kept.
        if (!IntroMusicB)
        {
            IntroMusicB = true;
            //don't destroy this gameObject during scene switches
            DontDestroyOnLoad(this);
        }
        //else destroy this gameObject (it's a duplicate)
        else Destroy(gameObject);
    }
    void OnEnable()
    {
        //Start listening for a scene change as soon as this script is enabled.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Reset on every load. In ChangeMusic only levels 4, 5, 9 and 10 lower it.
        FootStpLvlFx = 1;
        GameObject manager3Dgo = GameObject.FindWithTag("Manager3D");
        if (manager3Dgo)
        {
            manage3D = manager3Dgo.GetComponent<Manager3D>();
            manage3D.musicManager = this;
        }else ChangeMusic(1000);
    }
    public void ChangeMusic(int lvl)
    {
        // A track that sets no volume of its own fades up to the default.
        MaxSnd = 0.8f;
        // Until TutInit is set, every scene except Intro plays Tutorial, whatever lvl is.
        if(PlayerPrefs.GetInt("TutInit")==0 & SceneManager.GetActiveScene().name != "Intro"){
            MusicName = "Tutorial";MaxSnd = 0.3f;
        }
        else if (lvl == 0) { MusicName = "tavern";MaxSnd = 0.7f; }
        else if (lvl == 1)  { MusicName = "Western";MaxSnd = 0.95f; }
        else if (lvl == 2) { MusicName = "Cambodian";}
        else if (lvl == 3) { MusicName = "SciFi";MaxSnd = 0.65f; }
        else if (lvl == 4) { MusicName = "Temple";FootStpLvlFx = 0.3f; }
        else if (lvl == 5) { MusicName = "Vanishing";FootStpLvlFx = 0.5f;}
        else if (lvl == 6) { MusicName = "Ascending";}
        else if (lvl == 7) { MusicName = "Snow";}
        else if (lvl == 8) { MusicName = "MoonlightHall";}
        else if (lvl == 9) { MusicName = "Dungeon";FootStpLvlFx = 0.5f;}
        else if (lvl == 10) { MusicName = "Beach";FootStpLvlFx = 0.5f;}
        else if (lvl == 11) { MusicName = "DesertB";MaxSnd = 0.6f;}
        else if (lvl == 12) { MusicName = "TinyFairy";MaxSnd = 0.65f;}
        else if (lvl == 13) { MusicName = "FolkRound";}
        else { MusicName = "tavern"; }
        if(SceneManager.GetActiveScene().name == "Intro" || SceneManager.GetActiveScene().name == "IntroMultiPlayer")
        {
            // In the intro scenes the fade is skipped only when the tavern clip is already
            // playing; otherwise the tavern clip fades in.
            if (MyAudioSrc.clip.name != IntroClipName) { MusicName = IntroClipName; }
            else { SwitchMusic = false; }
        }
        // SwitchMusic starts false, so the first call only loads audioClip and neither fades nor
        // swaps. The intro branch above also clears it while the tavern clip is already playing.
        // Every call leaves it true for the next call.
        audioClip = Resources.Load<AudioClip>("Music/" + MusicName);
        if (SwitchMusic){ Chang = true; }
        SwitchMusic = true;
    }
    private void Update() {
        // The fade has two phases. Volume falls by spd each frame until it reaches 0, then the new
        // clip plays and volume rises by spd until it reaches MaxSnd. From 0.8, fading out takes
        // about 67 frames.
        if(Chang){
            tmr += Time.deltaTime;
            if(!nxt){
                MyAudioSrc.volume -= spd;
                if(MyAudioSrc.volume<=0){
                    MyAudioSrc.clip = audioClip;
                    MyAudioSrc.Play();
                    nxt = true; tmr = 0;
                }
            }else{
                MyAudioSrc.volume += spd;
                if(MyAudioSrc.volume>=MaxSnd){
                    MyAudioSrc.volume = MaxSnd; nxt = false;
                    tmr = 0;
                    Chang = false;
                }
            }
        }
    }
}
