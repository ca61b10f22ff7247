// Stand-in for the Adunion4Unity ad SDK, an ad service that is not rebuilt here: it shows no ad and no
// window, and prints each call through Debug.Log. It never reports a video: the host calls handleResult.
using UnityEngine;

public class Adunion4Unity
{
    public enum IconType { video, getGun }

    public static readonly Adunion4Unity Instance = new Adunion4Unity();

    public string curIconName = string.Empty;
    public bool isShowPop;

    // The player's touch in this frame, which the host sets and clears: null for none, true on the
    // video icon, false elsewhere on the screen.
    public bool? touchOnIcon;

    private bool isIconShown;

    public void FullScreenAndroid(string index) { Log("FullScreenAndroid", index); }

    public void ShowVideoAd(string index) { Log("ShowVideoAd", index); }

    public void ShowVideoIcon() { ShowVideoIcon(IconType.video); }

    public void ShowVideoIcon(IconType type)
    {
        isIconShown = true;
        Log("ShowVideoIcon", type);
    }

    public void HiddenVideoIcon()
    {
        isIconShown = false;
        Log("HiddenVideoIcon", "");
    }

    public void Toast(string text) { Log("Toast", text); }

    public bool CheckInVideoIconArea() { return isIconShown && touchOnIcon == true; }

    public bool CheckNotInPopupIconArea() { return touchOnIcon == false; }

    private static void Log(string call, object argument)
    {
        Debug.Log("Adunion4Unity." + call + "(" + argument + ")");
    }
}
