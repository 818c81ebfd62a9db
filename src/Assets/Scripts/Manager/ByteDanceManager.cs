/*
 * Static bridge that forwards ad calls to the Android current activity through JNI. Every method
 * is a no-op, and the bool ones return false, unless Init found the system language to be
 * Simplified Chinese. Before Init runs, CN is false, so all calls are skipped.
 */
using UnityEngine;

public class ByteDanceManager
{
    /// <summary>
    /// Looked up once, on first use of the class, from the UnityPlayer's currentActivity.
    /// </summary>
    private static AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

 

    /// <summary>
    /// Set only in Init; gates every other method.
    /// </summary>
    private static bool CN;

    public static void Init(string appId)
    {
        CN = Application.systemLanguage == SystemLanguage.ChineseSimplified;
        if (!CN)
        {
            return;
        }
            jo.Call("Init", appId);
    }

    public static void LoadSplash(string codeId)
    {
        if (!CN)
        {
            return;
        }
        jo.Call("LoadSplash", codeId);
    }


    public static void LoadBanner(string codeId, int width, int height, int horizontal, int vertical)
    {
        if (!CN)
        {
            return;
        }
        jo.Call("LoadBanner", codeId, width, height, horizontal, vertical);
    }


    public static void LoadInterVideo(string codeId, int orientation)
    {
        if (!CN)
        {
            return;
        }
        // The Java method name differs from this wrapper's name.
        jo.Call("LoadInteractionAd", codeId, orientation);
    }

    public static void LoadRewardVideo(string codeId, int orientation)
    {
        if (!CN)
        {
            return;
        }
        jo.Call("LoadRewardVideoAd", codeId, orientation);
    }

    public static bool ShowBanner(string codeId)
    {
        if (!CN)
        {
            return false;
        }
        return jo.Call<bool>("ShowBanner", codeId);
    }

    public static void HideBanner(string codeId)
    {
        if (!CN)
        {
            return;
        }
        jo.Call("HideBanner", codeId);
    }





    public static bool ShowReward(string codeId)
    {
        if (!CN)
        {
            return false;
        }
        return jo.Call<bool>("ShowRewardVideo", codeId);
    }
    public static bool ShowInter(string codeId)
    {
        if (!CN)
        {
            return false;
        }
        return jo.Call<bool>("ShowInterVideo", codeId);
    }

    public static void HideSplash(string codeId)
    {
        if (!CN)
        {
            return;
        }
        jo.Call<bool>("HideSplash", codeId);
    }
}
