using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one component serves every test, which checks what changed.
public class AdVedioCallBackTests
{
    /// <summary>
    /// Created once, when the class is first used; AddComponent runs Awake right away.
    /// </summary>
    static readonly AdVedioCallBack callBack = new GameObject().AddComponent<AdVedioCallBack>();
    static readonly Adunion4Unity sdk = Adunion4Unity.Instance;

    // What the ad SDK stand-in and the code printed while the action ran.
    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // Console.Out is restored in finally, so a failing action cannot leave later output
        // captured.
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void StartKeepsInstanceAndGoldAndGemCoolsDown180ThenEach60()
    {
        Assert.Same(callBack, AdVedioCallBack.Instance);
        Assert.False(callBack.isGoldAndGemReady);
        // Brings engine time to 179 seconds in total, just short of the 180-second cooldown; the
        // next 1.5 seconds reach 180.5.
        Engine.RunFrame(179f - Engine.time);
        Assert.False(callBack.isGoldAndGemReady);
        Engine.RunFrame(1.5f);
        Assert.True(callBack.isGoldAndGemReady);

        long coins = App.User.SoftCurrency;
        int diamonds = App.User.HardCurrency;
        string printed = Printed(() => callBack.VideoReward_GoldAndGem(true));
        Assert.Equal(coins + 3000, App.User.SoftCurrency);
        Assert.Equal(diamonds + 10, App.User.HardCurrency);
        Assert.Contains("Adunion4Unity.HiddenVideoIcon()", printed);
        Assert.Contains("Adunion4Unity.Toast(You Got Gold X3,000.Diamond X10.)", printed);
        Assert.False(callBack.isGoldAndGemReady);
        // After a reward the wait is 60 seconds: 59 stay short, and 60.5 pass it.
        Engine.RunFrame(59f);
        Assert.False(callBack.isGoldAndGemReady);
        Engine.RunFrame(1.5f);
        Assert.True(callBack.isGoldAndGemReady);
    }

    [Fact]
    public void HandleResultPaysTheSetRewardOnlyForOne()
    {
        long coins = App.User.SoftCurrency;
        callBack.SetCallback(callBack.VideoReward_Coins);
        // An empty result and "2" must both leave the coins unchanged; only "1" pays the reward.
        callBack.handleResult("");
        callBack.handleResult("2");
        Assert.Equal(coins, App.User.SoftCurrency);
        callBack.handleResult("1");
        Assert.Equal(coins + 3000, App.User.SoftCurrency);

        callBack.SetCallback(callBack.upgradeVideoCallback);
        // With "0" the test expects the video icon to be shown again and no coins paid.
        Assert.Contains("Adunion4Unity.ShowVideoIcon(video)", Printed(() => callBack.handleResult("0")));
        Assert.Equal(coins + 3000, App.User.SoftCurrency);
    }

    [Fact]
    public void RewardsPaySaveAndToast()
    {
        long coins = App.User.SoftCurrency;
        int diamonds = App.User.HardCurrency;
        Assert.Contains("Adunion4Unity.Toast(Congratulations!Get coinX3000.)", Printed(() => callBack.upgradeVideoCallback(true)));
        Assert.Contains("Adunion4Unity.Toast(Congratulations!Get diamondX10.)", Printed(() => callBack.VideoReward_Diamonds(true)));
        Assert.Equal(coins + 3000, App.User.SoftCurrency);
        Assert.Equal(diamonds + 10, App.User.HardCurrency);
        // The saved values are checked as App.SaveGame writes them: coins as a decimal string,
        // diamonds as an int.
        Assert.Equal((coins + 3000).ToString(), PlayerPrefs.GetString("SoftCurrency", null));
        Assert.Equal(diamonds + 10, PlayerPrefs.GetInt("HardCurrency", -1));
    }

    [Fact]
    public void GetGunCountsVideosAndGivesTheGunAtItsNumber()
    {
        callBack.selectWeapon = new WeaponData { Name = "Rifle_DragunovSVD" };
        string printed = Printed(() => callBack.VideoReward_GetGun(true));
        // One video for this rifle leaves freeGun3 at 1 and asks for 4 more, so five videos are
        // expected in all, and the gun is not yet bought.
        Assert.Equal(1, callBack.freeGun3);
        Assert.Contains("Adunion4Unity.Toast(You need watch 4 more videos.)", printed);
        Assert.Contains("Adunion4Unity.ShowVideoIcon(getGun)", printed);
        Assert.Equal(0, PlayerPrefs.GetInt("Rifle_DragunovSVD_Bought", 0));

        callBack.selectWeapon = new WeaponData { Name = "Shotgun_Baikal" };
        // For this shotgun a single video is enough: no toast appears, and its _Bought flag
        // becomes 1.
        Assert.DoesNotContain("Toast", Printed(() => callBack.VideoReward_GetGun(true)));
        Assert.Equal(1, PlayerPrefs.GetInt("Shotgun_Baikal_Bought", 0));
    }

    [Fact]
    public void InterstitialsShowAtTheirFrameAndACancelledPauseAdNot()
    {
        string started = Printed(() =>
        {
            callBack.showDelayFull("7");
            callBack.showDelayOver();
            callBack.ExecutePauseAd();
            callBack.canclePauseAd();
        });
        Assert.DoesNotContain("FullScreenAndroid", started);
        // The expected placements are 7 for showDelayFull, 12 for showDelayOver and 11 for the
        // pause ad, which canclePauseAd must stop before the frame runs.
        string printed = Printed(() => Engine.RunFrame(0.02f));
        Assert.Contains("Adunion4Unity.FullScreenAndroid(7)", printed);
        Assert.Contains("Adunion4Unity.FullScreenAndroid(12)", printed);
        Assert.DoesNotContain("FullScreenAndroid(11)", printed);

        callBack.ExecutePauseAd();
        Assert.Contains("Adunion4Unity.FullScreenAndroid(11)", Printed(() => Engine.RunFrame(0.02f)));
    }

    [Fact]
    public void VideoIconShowsAfterItsDelayUnlessStopped()
    {
        callBack.showIconDelayAfterVideo();
        callBack.StopIconDelayAfterVideo();
        // Stopping right after starting keeps the icon hidden even after 3 seconds.
        Assert.DoesNotContain("ShowVideoIcon", Printed(() => Engine.RunFrame(3f)));

        callBack.showIconDelay();
        callBack.showIconDelayAfterVideo();
        // Times two icon showings: one between 0.05 and 0.15 seconds after the calls, the other
        // between 2.05 and 2.15 seconds.
        Assert.DoesNotContain("ShowVideoIcon", Printed(() => Engine.RunFrame(0.05f)));
        Assert.Contains("ShowVideoIcon", Printed(() => Engine.RunFrame(0.1f)));
        Assert.DoesNotContain("ShowVideoIcon", Printed(() => Engine.RunFrame(1.9f)));
        Assert.Contains("ShowVideoIcon", Printed(() => Engine.RunFrame(0.1f)));
    }

    [Fact]
    public void UpdateAsksForTheTappedIconsPlacementAndHidesOnATouchOutsideAPopup()
    {
        sdk.ShowVideoIcon();
        sdk.isShowPop = false;
        // Each icon or popup name maps to the ad placement index that a tap on it must request.
        foreach (var (icon, index) in new[] { ("coins_Icon", 18), ("quintupleReward_Pop", 15), ("diamonds_Pop", 20), ("goldAndGem_Pop", 17), ("shop_Icon", 19) })
        {
            sdk.curIconName = icon;
            Assert.Contains("Adunion4Unity.ShowVideoAd(" + index + ")", Printed(() => Touch(true)));
        }
        // A touch outside the icon hides it only while a popup is shown.
        Assert.DoesNotContain("HiddenVideoIcon", Printed(() => Touch(false)));

        sdk.isShowPop = true;
        Assert.Contains("HiddenVideoIcon", Printed(() => Touch(false)));
        // Once the icon is hidden, a tap asks for no ad, because CheckInVideoIconArea needs the
        // icon to be shown.
        Assert.DoesNotContain("ShowVideoAd", Printed(() => Touch(true)));
        // isShowPop is reset so that later tests start with no popup.
        sdk.isShowPop = false;
    }

    /// <summary>
    /// A tap lasts one 0.02-second frame: the touch is set, the frame runs, then the touch is
    /// cleared so later frames see none.
    /// </summary>
    static void Touch(bool onIcon)
    {
        Adunion4Unity.Instance.touchOnIcon = onIcon;
        Engine.RunFrame(0.02f);
        Adunion4Unity.Instance.touchOnIcon = null;
    }

    [Fact]
    public void PopStateTurnsTrueAfterOneSecond()
    {
        sdk.isShowPop = false;
        callBack.SetPopStateExe();
        // 0.9 seconds stay short of one second; 0.2 more reach 1.1.
        Engine.RunFrame(0.9f);
        Assert.False(sdk.isShowPop);
        Engine.RunFrame(0.2f);
        Assert.True(sdk.isShowPop);
        sdk.isShowPop = false;
    }
}
