// The Intro scene as its scene file holds it: the main menu with the level map, characters,
// Classic / MultiPlayer / Shop, shop and store dialogs, leaderboard, sound, music, ads, internet
// check, difficulty slider, rate and Next buttons.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu scene. Most parts are wired straight onto MazeMapManager's fields, which
/// that script then drives.
/// </summary>
public static class IntroScene
{
    /// <summary>
    /// One level button per level, Lvl1 to Lvl15. Each button's Image starts disabled, so it shows
    /// in the "on" list only once a script enables it.
    /// </summary>
    public const int Levels = 15;

    public static void Build()
    {
        var cam = B.Obj("Main Camera", tag: "MainCamera");
        B.Add<Camera>(cam);
        B.Add<AudioListener>(cam);

        var music = B.Obj("MusicManager", tag: "MusicManager");
        // The same source is given to AudioControl below, so the sound button acts on the menu
        // music.
        var musicSrc = B.Sound(music, "tavern");
        music.AddComponent<MusicManager>();
        B.Add<AdmobSC>(B.Obj("AdmobSc"));
        var gpgs = B.Add<GPGS>(B.Obj("GPGS", tag: "GPGS"));
        B.Add<IntroManager>(B.Obj("IntroManager"));

        var canvas = B.Obj("Canvas").transform;
        var menu = B.Obj("MazeMapManager");
        var manager = B.Add<MazeMapManager>(menu);
        // The level loader sits on the same object as the manager.
        var loader = B.Add<LoadLvlManager>(menu);
        manager.LoadLvlManager = loader;
        manager.BtncLickFx = B.Sound(menu);
        gpgs.mStatusText = B.Txt("GPGSStatus", canvas, "");

        manager.CoinsTxt = B.Txt("CoinsTxt", canvas, "");
        manager.LvlScrlBar = B.Add<Scrollbar>(B.Obj("LvlScrlBar", canvas));
        manager.LvlsP = B.Obj("LvlsP", canvas).transform;
        for (int i = 1; i <= Levels; i++)
        {
            var lvl = B.Obj("Lvl" + i, manager.LvlsP);
            B.Add<Image>(lvl).enabled = false;
            lvl.AddComponent<Watched>();
            B.Add<MzMapBtn>(lvl).manager = manager;
            // Each level's picture is a child of a Frame child of its button, with the sprite
            // "Level" plus its number.
            B.Img("Pic" + i, B.Obj("Frame" + i, lvl.transform).transform, "Level" + i);
        }

        // The boy button sets girl to false and the girl button sets it to true. Each returns its
        // head image, hidden at start.
        manager.BoyH = CharButton("BoyBtn", "BoyH", canvas, manager, false);
        manager.GirlH = CharButton("GirlBtn", "GirlH", canvas, manager, true);

        manager.Gmssg = B.Dialog("Gmssg", canvas);
        manager.MssgTxt = B.Txt("MssgTxt", manager.Gmssg.transform, "");
        // The message dialog carries a MessageDis-style script with a show time of 3.
        B.Add<MeesageDis>(manager.Gmssg).MssgShowTime = 3;

        manager.LvlMssg = B.Dialog("LvlMssg", canvas);
        manager.LvlMssgImg = B.Img("LvlMssgImg", manager.LvlMssg.transform, null);
        manager.LvlMssgImg.gameObject.AddComponent<Watched>();
        manager.LvlMssgTxt = B.Txt("LvlMssgTxt", manager.LvlMssg.transform, "");
        manager.startMssgSC = B.Add<StartLvlMssg>(B.Obj("StartBtn", manager.LvlMssg.transform));
        manager.startMssgSC.manager = manager;
        B.CloseButton("CloseLvlMssg", manager.LvlMssg);

        manager.Loading = B.Dialog("Loading", canvas);
        B.Txt("LoadingTxt", manager.Loading.transform, "Loading...");

        // Shop (opened by the Shop button, or on return from a 3D level's store button) and store.
        manager.ShopObj = B.Dialog("ShopDialog", canvas);
        // The store is opened from inside the shop dialog. Its six texts come back in Store's
        // order: A, B, C, ads, B's savings, C's savings.
        var p = B.Store(canvas, manager.ShopObj.transform);
        (manager.ProdATxt, manager.ProdBTxt, manager.ProdCTxt, manager.ProdAdsTxt, manager.ProdBPerc, manager.ProdCPerc) = (p[0], p[1], p[2], p[3], p[4], p[5]);
        B.CloseButton("CloseShop", manager.ShopObj);

        // All three menu buttons share one setup; the flag set on each returned LoadLvl picks what
        // it does.
        MenuButton("ClassicBtn", "Classic", canvas, manager, gpgs).Classic = true;
        MenuButton("MultiPlayerBtn", "MultiPlayer", canvas, manager, gpgs).MultiPlayer = true;
        MenuButton("ShopBtn", "Shop", canvas, manager, gpgs).Shop = true;

        B.Add<LeaderBtn>(B.Obj("LeaderBtn", canvas));

        var sound = B.Obj("SoundBtn", canvas);
        B.Add<Image>(sound);
        sound.AddComponent<Watched>();
        var audio = B.Add<AudioControl>(sound);
        audio.Mute = B.Art("Mute");
        audio.SoundOn = B.Art("SoundOn");
        audio.Musicpl = musicSrc;

        B.InternetCheck(canvas, cam).IntroScene = true;

        var sliderObj = B.Obj("DiffcSlider", canvas);
        var slider = B.Add<Slider>(sliderObj);
        // The slider runs from 0 (the default minimum) to 100.
        slider.maxValue = 100;
        var span = B.Add<SliderSpan>(sliderObj);
        // Game.Drag maps x 600 to 1320 onto the slider's range, so a drag ending at x 960 sets 50.
        span.xMin = 600; span.xMax = 1320;
        var diffc = B.Add<DiffcSlider>(sliderObj);
        diffc.DiffTxt = B.Txt("DiffTxt", canvas, "");
        // CangeS runs on every value change during a drag. SliderChange runs once on release,
        // through the EventTrigger that Game.Up invokes.
        slider.onValueChanged.AddListener(diffc.CangeS);
        B.Add<EventTrigger>(sliderObj).onPointerUp.AddListener(diffc.SliderChange);

        B.Add<RateS>(B.Obj("RateBtn", canvas));
        B.Add<NextBtn3D>(B.Obj("NextBtn", canvas));
    }

    static Image CharButton(string name, string head, Transform canvas, MazeMapManager manager, bool girl)
    {
        var btn = B.Add<MzMapBtn>(B.Obj(name, canvas));
        btn.manager = manager;
        btn.CharSelect = true;
        btn.girl = girl;
        // The head image's sprite has the same name as the head, and it starts disabled.
        var h = B.Img(head, btn.transform, head, false);
        h.gameObject.AddComponent<Watched>();
        return h;
    }

    static LoadLvl MenuButton(string name, string label, Transform canvas, MazeMapManager manager, GPGS gpgs)
    {
        var g = B.Obj(name, canvas);
        B.Add<Image>(g).sprite = B.Art(name);
        var b = B.Add<LoadLvl>(g);
        // Each menu button also gets a pressed sprite named after the button plus "Pressed".
        b.ClSp2 = B.Art(name + "Pressed");
        b.TxtC = B.Txt(name + "Txt", g.transform, label).transform;
        b.click = B.Sound(g);
        b.loadLvlManager = manager.LoadLvlManager;
        b.manager = manager;
        b.GooglePlay = gpgs;
        b.ShopDialog = manager.ShopObj;
        return b;
    }
}
