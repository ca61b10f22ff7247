// The host's part, as the Unity engine and the ad SDK play it: the engine creates the component, the
// game sets the coins reward, the player taps the video icon in one frame, and the SDK reports the
// video's result, taken from the command line ("1", a watched video, when none is given).
using System;
using UnityEngine;

// Awake runs inside AddComponent, so the component is ready before the reward is set.
AdVedioCallBack callBack = new GameObject().AddComponent<AdVedioCallBack>();
callBack.SetCallback(callBack.VideoReward_Coins);

Adunion4Unity.Instance.curIconName = "coins_Icon";
Adunion4Unity.Instance.ShowVideoIcon();
Adunion4Unity.Instance.touchOnIcon = true;
Engine.RunFrame(0.02f);
// Clearing the touch keeps later frames from seeing the same tap again.
Adunion4Unity.Instance.touchOnIcon = null;

// Going by the tests, only "1" pays the reward.
callBack.handleResult(args.Length > 0 ? args[0] : "1");
Console.WriteLine("Coins: " + App.User.SoftCurrency);
