// The main menu's jobs, run as the example starts the game (Game.Start) and as a player taps.
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test rebuilds the menu through Fresh; they share static state such as PlayerPrefs,
/// Social.Active and Host, which is why the assembly attribute above runs them one after another.
/// </summary>
public class IntroTests
{
    /// <summary>
    /// Prefs are written before Game.Start so the menu reads them while it starts; a later
    /// Game.Start in the same test keeps the prefs set so far.
    /// </summary>
    static void Fresh(params (string key, int value)[] prefs)
    {
        PlayerPrefs.UseFile(null);
        foreach (var (k, v) in prefs) PlayerPrefs.SetInt(k, v);
        Game.Start("Intro");
    }

    static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Open counts as the panel being up when the named object is found; On fails with a null
    /// reference when it is not found.
    /// </summary>
    static bool Open(string name) => GameObject.Find(name) != null;

    [Fact]
    public void LevelMap_OpensTheReachedLevel_DimsLaterOnes_AndShowsCoins()
    {
        Fresh(("Coins", 37));
        // With lvlReached unset, level 1 is the open one: lvlReached is a 0-based index, so the 4
        // below opens Lvl5 and dims Lvl6 to half alpha.
        Assert.True(On<Image>("Lvl1").enabled);
        Assert.Equal(1f, On<Image>("Pic1").color.a);
        Assert.Equal(0.5f, On<Image>("Pic2").color.a);
        Assert.Equal("37", On<Text>("CoinsTxt").text);
        Assert.Equal(14, PlayerPrefs.GetInt("MaxLvls"));

        PlayerPrefs.SetInt("lvlReached", 4);
        Game.Start("Intro");
        Assert.True(On<Image>("Lvl5").enabled);
        Assert.Equal(1f, On<Image>("Pic5").color.a);
        Assert.Equal(0.5f, On<Image>("Pic6").color.a);
        Assert.Equal(0.72f, On<Scrollbar>("LvlScrlBar").value, 3);
    }

    [Fact]
    public void LockedLevel_SaysSo_WithTheCurrentLevel()
    {
        Fresh(("lvlReached", 1));
        Game.Tap("Lvl5");
        // The message shows lvlReached + 1, so a stored 1 reads as level 2, and the level dialog
        // stays shut.
        Assert.Equal("You haven't reached this level \n Your current level is 2", On<Text>("MssgTxt").text);
        Assert.False(Open("LvlMssg"));
    }

    [Fact]
    public void ReachedLevel_ShowsItsMessage_AndStartAsksForTheTutorialFirst()
    {
        Fresh(("lvlReached", 4));
        Game.Tap("Lvl3");
        Assert.Equal("Level 3", On<Text>("LvlMssgTxt").text);
        Assert.Equal("Level3", On<Image>("LvlMssgImg").sprite.name);
        Game.Tap("StartBtn");
        // Spesficlvl keeps the 0-based index, 2 for Lvl3; with TutInit not yet 2, Start asks for
        // the Tutorial scene instead of the level.
        Assert.Equal(2, PlayerPrefs.GetInt("Spesficlvl"));
        Assert.Equal("Tutorial", Host.LastLoadAsked);
    }

    [Theory]
    [InlineData("Lvl3", "Lvl3")]
    [InlineData("Lvl5", "Single")]
    public void AfterTheTutorial_StartLoadsTheLevelSceneOrSingle(string button, string scene)
    {
        // TutInit 2 marks the tutorial as done: Lvl3 has a scene of its own, while Lvl5 goes
        // through Single.
        Fresh(("lvlReached", 4), ("TutInit", 2));
        Game.Tap(button);
        Game.Tap("StartBtn");
        Assert.Equal(scene, Host.LastLoadAsked);
    }

    [Fact]
    public void CharacterButtons_SaveTheChoice_AndMoveTheHighlight()
    {
        Fresh();
        // A fresh start stores 2, the girl; the boy is 1.
        Assert.Equal(2, PlayerPrefs.GetInt("CharS"));
        Game.Tap("BoyBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("CharS"));
        Assert.True(On<Image>("BoyH").enabled);
        Assert.False(On<Image>("GirlH").enabled);
        Game.Tap("GirlBtn");
        Assert.Equal(2, PlayerPrefs.GetInt("CharS"));
        Assert.True(On<Image>("GirlH").enabled);
        Assert.False(On<Image>("BoyH").enabled);
    }

    [Fact]
    public void Classic_StartsAtTheReachedLevel_AndMultiPlayerAsksForItsMenu()
    {
        Fresh(("lvlReached", 3), ("Spesficlvl", 1), ("TutInit", 2));
        Game.Tap("ClassicBtn");
        // Classic copies lvlReached 3 over the old Spesficlvl 1, and level 4 is already the active
        // scene after the tap.
        Assert.Equal(3, PlayerPrefs.GetInt("Spesficlvl"));
        Assert.Equal("Lvl4", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Fresh();
        Game.Tap("MultiPlayerBtn");
        Assert.Equal("IntroMultiPlayer", Host.LastLoadAsked);
    }

    [Fact]
    public void Shop_SignsIn_OpensTheShop_AndTheStoreShowsPrices()
    {
        // GPS 3 is past the launches that sign in by themselves, so here the shop button does the
        // signing in.
        Fresh(("GPS", 3));
        Assert.False(Social.localUser.authenticated);
        Game.Tap("ShopBtn");
        Assert.True(Social.localUser.authenticated);
        Assert.True(Open("ShopDialog"));
        Game.Tap("StoreBtn");
        Assert.True(Open("StoreDialog"));
        // The fourth price goes to the ads item as "$1", and ProdB and ProdC show their saving as
        // whole percents.
        Object.FindObjectOfType<MazeMapManager>().ChangeStoreCurrency("4", "8", "10", "1");
        Assert.Equal("$4", On<Text>("ProdATxt").text);
        Assert.Equal("$1", On<Text>("ProdAdsTxt").text);
        Assert.Equal("20% off", On<Text>("ProdBPerc").text);
        Assert.Equal("38% off", On<Text>("ProdCPerc").text);
        Game.Tap("CloseStore");
        Assert.False(Open("StoreDialog"));
    }

    [Fact]
    public void Leaderboard_SignsInByItselfThreeTimes_ThenTheButtonShowsTheBoardWithTheWins()
    {
        Fresh(("Twn", 5));
        // GPS counts the launches that signed in by themselves: 1, 2, 3 over the first three
        // starts; from the fourth it stays 3 and the player stays signed out until a button signs
        // in.
        Assert.Equal(1, PlayerPrefs.GetInt("GPS"));
        for (int launch = 2; launch <= 3; launch++)
        {
            Game.Start("Intro");
            Assert.Equal(launch, PlayerPrefs.GetInt("GPS"));
            Assert.True(Social.localUser.authenticated);
        }
        Game.Start("Intro");
        Assert.Equal(3, PlayerPrefs.GetInt("GPS"));
        Assert.False(Social.localUser.authenticated);
        Game.Tap("LeaderBtn");
        // The leader button reports the stored Twn, 5, to the board before showing it.
        Assert.Equal(5, PlayGamesPlatform.Instance.Best("YOUR_LEADERBOARD_ID"));
        Assert.Contains("local player 5", PlayGamesPlatform.Instance.Shown);
    }

    [Fact]
    public void SoundButton_MutesAndUnmutes_AndTheMusicOutlivesASceneLoad()
    {
        Fresh();
        var music = GameObject.FindWithTag("MusicManager").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Game.Tap("SoundBtn");
        Assert.False(music.isPlaying);
        // Sound 1 means muted and 0 means playing, and the button's sprite follows.
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("Mute", On<Image>("SoundBtn").sprite.name);
        Game.Tap("SoundBtn");
        Assert.True(music.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));

        UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");
        // After a reload, exactly one music manager and one ad object are left, and the music is
        // the same AudioSource, still playing.
        Host.Run(0.1f);
        Assert.Single(Host.Objects, g => g.tag == "MusicManager");
        Assert.True(music == GameObject.FindWithTag("MusicManager").GetComponent<AudioSource>());
        Assert.True(music.isPlaying);
        Assert.Single(Host.Objects, g => g.name == "AdmobSc");
    }

    [Fact]
    public void InternetCheck_ShowsTheOfflinePanel_AndHidesItWhenTheWebAnswers()
    {
        using var web = new LocalWeb();
        Fresh();
        Host.Run(0.5f);
        Assert.True(Open("NoInternet"));
        // Until the answer comes the check fails and the panel shows; after it, a later check
        // within 3.5 s closes the panel.
        web.Answer();
        Host.Run(3.5f);
        Assert.False(Open("NoInternet"));
    }

    [Theory]
    [InlineData(960, "Advance", 2, 22, 14)]
    [InlineData(600, "Beginner", 0, 13, 8)]
    [InlineData(1320, "Expert", 4, 32, 20)]
    public void DifficultySlider_ShowsTheLevel_AndSavesTheMazeSize(float x, string label, int diffc, int rows, int columns)
    {
        Fresh();
        Assert.Equal("Intermediate", On<Text>("DiffTxt").text);
        Game.Drag("DiffcSlider", 800, 300, x, 300);
        Assert.Equal(label, On<Text>("DiffTxt").text);
        Assert.Equal(diffc, PlayerPrefs.GetInt("Diffc"));
        Assert.Equal(rows, PlayerPrefs.GetInt("Rw"));
        Assert.Equal(columns, PlayerPrefs.GetInt("Cl"));
    }

    [Fact]
    public void RateEscapeAndNext_AskThePhone()
    {
        Fresh();
        Game.Tap("RateBtn");
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.OpenedURL);
        Game.Tap("NextBtn");
        Assert.Equal("Maze2D", Host.LastLoadAsked);

        Fresh();
        Game.Key("Escape");
        Assert.True(Application.QuitAsked);
    }
}
