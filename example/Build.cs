// The host's scene-building helpers: plain objects, UI parts, blank placeholder art, and the
// markers the host reads (dialogs, watched images, slider spans). No game logic lives here.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Marks an object that `show` lists as an open dialog when it is active.</summary>
public class Dialog : MonoBehaviour { }

/// <summary>Marks an image that `show` lists when it is on, with its sprite.</summary>
public class Watched : MonoBehaviour { }

/// <summary>Where a slider lies on the screen, in pixels: a drag along it sets its value.</summary>
public class SliderSpan : MonoBehaviour
{
    public float xMin, xMax;
}

public static class B
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        if (tag != null) g.tag = tag;
        if (!active) g.SetActive(false);
        return g;
    }

    public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    public static Sprite Art(string name) => new Sprite { name = name };
    public static AudioClip Clip(string name) => new AudioClip { name = name };

    public static Text Txt(string name, Transform parent, string text, bool active = true)
    {
        var t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, string sprite, bool enabled = true)
    {
        var i = Obj(name, parent).AddComponent<Image>();
        i.sprite = sprite == null ? null : Art(sprite);
        i.enabled = enabled;
        return i;
    }

    /// <summary>A dialog, closed at start unless open is set.</summary>
    public static GameObject Dialog(string name, Transform parent, bool open = false)
    {
        var g = Obj(name, parent, open);
        g.AddComponent<Dialog>();
        return g;
    }

    /// <summary>A UI button whose click the scene wires to a script's public method.</summary>
    public static GameObject Button(string name, Transform parent, System.Action onClick, bool active = true)
    {
        var g = Obj(name, parent, active);
        g.AddComponent<Button>().onClick.AddListener(onClick);
        return g;
    }

    /// <summary>A button in a dialog that closes it (BtnsSc.CloseParent).</summary>
    public static void CloseButton(string name, GameObject dialog)
    {
        var close = Add<BtnsSc>(Obj(name, dialog.transform));
        close.P1 = dialog;
        close.gameObject.AddComponent<Button>().onClick.AddListener(close.CloseParent);
    }

    /// <summary>The store dialog, opened by a StoreBtn under `opener`, with its price texts: A, B, C, ads, and B's and C's savings.</summary>
    public static Text[] Store(Transform canvas, Transform opener)
    {
        var store = Dialog("StoreDialog", canvas);
        var toStore = Add<BuyStore3D>(Obj("StoreBtn", opener));
        toStore.TostoreBtn = true;
        toStore.StoreDialog = store;
        var prices = new[] { "ProdATxt", "ProdBTxt", "ProdCTxt", "ProdAdsTxt", "ProdBPerc", "ProdCPerc" }.Select(n => Txt(n, store.transform, "")).ToArray();
        CloseButton("CloseStore", store);
        return prices;
    }

    /// <summary>The internet check with its offline panel.</summary>
    public static CheckInterenet InternetCheck(Transform canvas, GameObject cam)
    {
        var noInternet = Dialog("NoInternet", canvas);
        Txt("NoInternetTxt", noInternet.transform, "No internet connection");
        var check = Add<CheckInterenet>(Obj("InternetCheck"));
        check.NoIntObj = noInternet;
        check.maincam = cam.GetComponent<AudioListener>();
        return check;
    }

    public static AudioSource Sound(GameObject g, string clip = null)
    {
        var a = g.AddComponent<AudioSource>();
        if (clip != null) a.clip = Clip(clip);
        return a;
    }
}
