/*
 * Acts as a persistent singleton between the game and the Adunion4Unity ad layer: a caller stores
 * a reward method with SetCallback, the ad side reports back through handleResult, and a result of
 * 1 invokes that stored method, which grants currency or progress toward a free weapon. Timed ad
 * and icon displays run as coroutines started and stopped by name, so a Stop call only cancels
 * coroutines launched through the same string. Update polls the ad layer every frame and picks a
 * video slot from the current icon name. The gold-and-gem reward is gated by a cooldown flag that
 * Awake and each such reward restart.
 */
using UnityEngine;
using System.Collections;
using System;


public class AdVedioCallBack : MonoBehaviour
{

    /// <summary>
    /// Holds one reward handler at a time; each SetCallback replaces the previous one, and
    /// handleResult does not clear it, so a later result of 1 invokes the same handler again.
    /// </summary>
    private System.Action<bool> callback;

    private float normalDelay = 0f;
    private float overDelay = 0f;

    /// <summary>
    /// Seconds to wait before showing the video icon: the short one is used by showIconDelay, the
    /// longer one after a video, which videoIconHandle or StopIconDelayAfterVideo can cancel early.
    /// </summary>
    private float IconDelay = 0.1f;
    private float IconDelayAfterVideo = 2.1f;


    /// <summary>
    /// Assigned only in Awake, so reads before this component wakes return null, and a second
    /// instance overwrites the first.
    /// </summary>
    private static AdVedioCallBack mInstance;
    public static AdVedioCallBack Instance
    {
        get
        {

            return mInstance;
        }
    }

    public string lastSelectWeapon  = string.Empty;
    /// <summary>
    /// Entries match the weapon names handled in VideoReward_GetGun and the prefixes of the
    /// PlayerPrefs keys below.
    /// </summary>
    public readonly  string[] freeGun = new string[]{ "Rifle_IsaphoreA1", "AR_FNHerstal", "Shotgun_Baikal" , "Rifle_DragunovSVD" };

    /// <summary>
    /// Each freeGun property reads and writes PlayerPrefs directly under the weapon name plus
    /// _CurState, defaulting to 0, so watched-video progress survives restarts.
    /// </summary>
    public  int freeGun0
    {

        set { PlayerPrefs.SetInt("Rifle_IsaphoreA1_CurState", value); }
        get { return PlayerPrefs.GetInt("Rifle_IsaphoreA1_CurState", 0); }
    }

    public int freeGun1
    {

        set { PlayerPrefs.SetInt("AR_FNHerstal_CurState", value); }
        get { return PlayerPrefs.GetInt("AR_FNHerstal_CurState", 0); }
    }
    public int freeGun2
    {

        set { PlayerPrefs.SetInt("Shotgun_Baikal_CurState", value); }
        get { return PlayerPrefs.GetInt("Shotgun_Baikal_CurState", 0); }
    }
    public int freeGun3
    {

        set { PlayerPrefs.SetInt("Rifle_DragunovSVD_CurState" , value); }
        get { return PlayerPrefs.GetInt("Rifle_DragunovSVD_CurState"  , 0); }
    }


    /// <summary>
    /// Read by VideoReward_GetGun, so it must be set before that reward callback runs.
    /// </summary>
    public WeaponData selectWeapon;

    void Awake()
    {

        

        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;

        DontDestroyOnLoad(this.gameObject);
        // The first cooldown pass waits 180 seconds because isGoldAndGemFirst starts true.
        GoldAndGemFreezerActive();
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result + " callback Name== " + (callback != null ? callback.Method.Name : "null"));
        

        // Matches the stored delegate's method name, so only the upgrade reward cancels the
        // pending after-video icon delay and shows the icon at once.
        if (callback != null && callback.Method.Name== "upgradeVideoCallback")
        {

            videoIconHandle();
        }
          

        


        // Only a result parsing to 1 triggers the callback; null, empty or "0" grant nothing, and
        // a non-numeric string makes int.Parse throw before the callback is reached.
        if (!string.IsNullOrEmpty(result))
        {
            int re = int.Parse(result);
            if (re == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback(true);
                }


            }
        }

    }

    public void SetCallback(System.Action<bool> action)
    {
        callback = action;
    }

    IEnumerator delayNomal(string index)
    {

        Debug.Log("+++ Ready To Show Nomal Delay");
        yield return new WaitForSeconds(normalDelay);
        Adunion4Unity.Instance.FullScreenAndroid(index);

    }

    IEnumerator delayOver()
    {

        Debug.Log("+++ Ready To Show Over Delay");
        yield return new WaitForSeconds(overDelay);
        Adunion4Unity.Instance.FullScreenAndroid("12");

    }

    IEnumerator delayVideoIcon()
    {

        Debug.Log("+++ Ready To Show VideoIcon Delay");
         yield return new WaitForSeconds(IconDelay);
         Adunion4Unity.Instance.ShowVideoIcon();

    }

    public void showIconDelay()
    {

        StartCoroutine("delayVideoIcon");

    }


    IEnumerator delayVideoIconAfterVideo()
    {

        Debug.Log("+++ Ready To Show VideoIcon Delay AfterVideo");
        yield return new WaitForSeconds(IconDelayAfterVideo);
        Adunion4Unity.Instance.ShowVideoIcon();

    }

    public void showIconDelayAfterVideo()
    {

        StartCoroutine("delayVideoIconAfterVideo");

    }
    public void StopIconDelayAfterVideo()
    {

        StopCoroutine("delayVideoIconAfterVideo");

    }

    public void showDelayFull(string index) {

        // The string overload passes index as the single argument of delayNomal, and StopCoroutine
        // can later cancel it by the same name.
        StartCoroutine("delayNomal" ,index);
    }

    public void showDelayOver()
    {

        StartCoroutine("delayOver");
    }



    void Update()
    {

        // When the ad layer reports a hit in the icon area, the icon name selects the slot id
        // given to ShowVideoAd; any name not listed falls to "19".
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            
            Debug.Log("+++update rewvideo " + Adunion4Unity.Instance.curIconName);

            switch (Adunion4Unity.Instance.curIconName)
            {

                case "coins_Icon":
                    Adunion4Unity.Instance.ShowVideoAd("18");
                 
                    break;
                case "quintupleReward_Pop":
                    Adunion4Unity.Instance.ShowVideoAd("15");
                    break;
                case "coins_Pop":
                case "diamonds_Pop":
                    Adunion4Unity.Instance.ShowVideoAd("20");
                    break;
                case "goldAndGem_Pop":
                    Adunion4Unity.Instance.ShowVideoAd("17");
                    break;
                default:
                    Adunion4Unity.Instance.ShowVideoAd("19");
                    break;
            }

        }

        // Hiding depends on isShowPop, which SetPopState turns on one second after SetPopStateExe.
        if (Adunion4Unity.Instance.CheckNotInPopupIconArea() && Adunion4Unity.Instance.isShowPop)
        {
            Adunion4Unity.Instance.HiddenVideoIcon();
        }

    }

    public void videoIconHandle() {

        StopCoroutine("delayVideoIconAfterVideo");
        Adunion4Unity.Instance.ShowVideoIcon();
    }

    /// <summary>
    /// Grants the same 3000 soft currency as VideoReward_Coins, but handleResult also recognises
    /// this method by name and shows the icon right away.
    /// </summary>
    public void upgradeVideoCallback(bool fake) {

        long mycoin = 3000;
        App.User.SoftCurrency = (App.User.SoftCurrency + mycoin);
        App.SaveGame();
        Adunion4Unity.Instance.Toast("Congratulations!Get coinX" + mycoin + ".");

    }

    public void VideoReward_Coins(bool fake) {

        long mycoin = 3000;
        App.User.SoftCurrency = (App.User.SoftCurrency + mycoin);
        App.SaveGame();
        Adunion4Unity.Instance.Toast("Congratulations!Get coinX" + mycoin + ".");

    }

    public void VideoReward_Diamonds(bool fake)
    {

        int mydiamond = 10;
        App.User.HardCurrency = (App.User.HardCurrency + mydiamond);
        App.SaveGame();
        Adunion4Unity.Instance.Toast("Congratulations!Get diamondX" + mydiamond + ".");


    }

    /// <summary>
    /// Restarts the cooldown first, so isGoldAndGemReady is false again as soon as this reward is
    /// granted.
    /// </summary>
    public void VideoReward_GoldAndGem(bool fake) {

        Adunion4Unity.Instance.HiddenVideoIcon();
        // A call while an earlier wait is still pending starts a second coroutine, and whichever
        // finishes first sets the ready flag to true.
        GoldAndGemFreezerActive();
        App.User.SoftCurrency = (App.User.SoftCurrency + 3000);
        App.User.HardCurrency = (App.User.HardCurrency + 10);
        Adunion4Unity.Instance.Toast("You Got Gold X3,000.Diamond X10.");

    }

    public void canclePauseAd() {
      
        Debug.Log("+++ CanclePauseAd");
        StopCoroutine("showPauseAd");
    }
 
    public void ExecutePauseAd() {
       
        StartCoroutine("showPauseAd");

    }
    
    /// <summary>
    /// The realtime wait ignores Time.timeScale, so it still completes while the game is paused;
    /// canclePauseAd can stop it only before it resumes.
    /// </summary>
    IEnumerator showPauseAd()
    {
        Debug.Log("+++ Start Pause Counter");
        yield return new WaitForSecondsRealtime(0f);
        Adunion4Unity.Instance.FullScreenAndroid("11");
       

    }

    void OnApplicationFocus(bool hasFocus)
    {

    }

    /// <summary>
    /// Each watch adds 1 to the selected weapon's stored counter and unlocks it at 3, 2, 1 or 5
    /// watches; for example, a first Rifle_IsaphoreA1 watch moves 0 to 1 and shows "You need watch
    /// 2 more videos.", and the third watch calls BuyApply(1). Counters keep rising after
    /// unlocking, and names outside these four change nothing.
    /// </summary>
    public void VideoReward_GetGun(bool fake) {

        string notice = string.Empty;

        switch(this.selectWeapon.Name){


            case  "Rifle_IsaphoreA1":
                freeGun0 += 1;

                if (freeGun0 >= 3)
                {

                    this.selectWeapon.BuyApply(1);

                }
                else
                {

                    notice = "You need watch " + (3 - freeGun0) + " more videos.";
                    Adunion4Unity.Instance.Toast(notice);

                }
                break;


            case "AR_FNHerstal":

                freeGun1 += 1;

                if (freeGun1 >= 2)
                {

                    this.selectWeapon.BuyApply(1);
                }
                else
                {

                    notice = "You need watch " + (2 - freeGun1) + " more videos.";
                    Adunion4Unity.Instance.Toast(notice);
                }

            
                break;


            case "Shotgun_Baikal":
                freeGun2 += 1;

                if (freeGun2 >= 1)
                {

                    this.selectWeapon.BuyApply(1);
                }
                else
                {

                    notice = "You need watch " + (1 - freeGun2) + " more videos.";
                    Adunion4Unity.Instance.Toast(notice);
                }
           
                break;

            case "Rifle_DragunovSVD":
                freeGun3 += 1;

                if (freeGun3 >= 5)
                {

                    this.selectWeapon.BuyApply(1);
                }
                else
                {

                    notice = "You need watch " + (5 - freeGun3) + " more videos.";
                    Adunion4Unity.Instance.Toast(notice);
                }

                break;
 

        }

       

        // Runs in every case, including unknown weapon names, so the get-gun icon is shown again
        // after each reward.
        Adunion4Unity.Instance.ShowVideoIcon(Adunion4Unity.IconType.getGun);
    }


    /// <summary>
    /// isGoldAndGemReady is true only after a cooldown wait completes; isGoldAndGemFirst selects
    /// the longer first wait.
    /// </summary>
    public bool isGoldAndGemReady = false;
    public bool isGoldAndGemFirst = true;

    public void GoldAndGemFreezerActive()
    {

        StartCoroutine("GoldAndGemFreezer");
    }
    IEnumerator GoldAndGemFreezer() {

        isGoldAndGemReady = false;

   
        // The first pass waits 180 seconds and every later pass 60 seconds, both in scaled game
        // time.
        if (isGoldAndGemFirst) {
            isGoldAndGemFirst = false;
            yield return new WaitForSeconds(180f);
        }
        else
        {
            yield return new WaitForSeconds(60f);
        }
        isGoldAndGemReady = true;
        Debug.Log("+++ freeze ok!!!");
    }


    /// <summary>
    /// Waits one second before setting isShowPop, which is the point at which Update starts hiding
    /// the icon outside the popup area.
    /// </summary>
    IEnumerator SetPopState()
    {
        yield return new WaitForSeconds(1f);
        Adunion4Unity.Instance.isShowPop = true;

    }

    public void SetPopStateExe()
    {
        StartCoroutine("SetPopState");
    }
}
