/*
 * Bridges to ad calls on the Android current activity and tracks per-key watch counts in
 * PlayerPrefs. ShowUnityAds(key) records lastKey and asks the native side to show an ad.
 * UnityAdsFinish then grants the reward for lastKey, raises the counts and reports readiness
 * through onVideoAds. The error, ready and reset paths also notify listeners.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Unity;

public class UnityAdsHelper : Singleton<UnityAdsHelper> {

    public const string TYPE_GOLD = "TYPE_GOLD";
    public const string TYPE_SAVEME = "TYPE_SAVEME";

    /// <summary>
    /// GetMaxCount returns this for any key without a cap, and IsKeyAvailable treats it as always
    /// available.
    /// </summary>
    public static int UNLIMIT = -1;

    public delegate void OnVideoAds(bool available);

    public event OnVideoAds onVideoAds;

    public string lastKey = TYPE_GOLD;



    public static void ShowUnityAds() {
        // Calls showUnityAds on the current activity through JNI; any exception is only logged.
        try {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showUnityAds");
        } catch (System.Exception e) {
            Logger.D(e);
        }
    }

    public static bool IsUnityAdsReady() {
        try {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            return jo.Call<bool>("isUnityAdsReady");
        } catch (System.Exception e) {
            Logger.D(e);
            // Failing to reach the activity counts as not ready.
            return false;
        }
    }

    public void ShowUnityAds(string key) {
        lastKey = key;
        ShowUnityAds();
    }

    public void UnityAdsError(string str) {
        if (onVideoAds != null) {
            onVideoAds(false);
        }
    }

    public void UnityAdsFinish(string str) {
        switch (lastKey) {
            // Grants 5 gold and shows it in CollectState with a locally built ItemInfo.
            case TYPE_GOLD:
                GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, 5);
                ItemInfo itemInfo = new ItemInfo();
                itemInfo.ID = GameData.ID_GOLD;
                itemInfo.icon = "UI/all.icon_gold6";
                itemInfo.count = 5;
                Singleton<DoodleLegion>.Instance.UINext<CollectState>("Video Rewards", itemInfo);
                break;
            case TYPE_SAVEME:
                // Input stays disabled across the state switch and SaveMe, then is re-enabled 0.1
                // seconds later.
                SingletonScript<GameManager>.Instance.currentGame.input.enabled = false;
                Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
                SingletonScript<GameManager>.Instance.SaveMe();
                SingletonScript<Handler>.Instance.HandleDelay(() => SingletonScript<GameManager>.Instance.currentGame.input.enabled = true, 0.1f, true);
                break;
        }

        // Unity Ads 次数++
        Singleton<GameContext>.Instance.daily_video_watch++;

        // The key's count is raised after the reward, so a fifth save-me finish makes
        // IsKeyAvailable(TYPE_SAVEME) false: 5 > 5 fails, and 5 is not UNLIMIT.
        SetCurrentCount(lastKey, GetCurrentCount(lastKey) + 1);
        if (onVideoAds != null) {
            onVideoAds(IsUnityAdsReady());
        }
    }

    public void UnityAdsReady(string str) {
        if (onVideoAds != null) {
            onVideoAds(true);
        }
    }

    public void UnityAdsStart(string str) {
    }


    public bool IsKeyAvailable(string key) {
        if (GetMaxCount(key) > GetCurrentCount(key) || GetMaxCount(key) == UNLIMIT) {
            return true;
        }
        return false;
    }

    public int GetCurrentCount(string key) {
        // PlayerPrefs.GetInt returns 0 for a key that was never set.
        return PlayerPrefs.GetInt(key);
    }

    public void SetCurrentCount(string key, int count) {
        PlayerPrefs.SetInt(key, count);
    }

    public int GetMaxCount(string key) {
        switch (key) {
            case TYPE_SAVEME:
                return 5;
        }
        return UNLIMIT;
    }

    public void Reset() {
        SetCurrentCount(TYPE_GOLD, 0);
        SetCurrentCount(TYPE_SAVEME, 0);

        if (onVideoAds != null) {
            onVideoAds(IsUnityAdsReady());
        }
    }
}
