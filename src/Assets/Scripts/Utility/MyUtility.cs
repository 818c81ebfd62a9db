/*
 * Static helpers. ScreenScale always returns 1. Shake and Share call static methods on an Android
 * Java class through AndroidJavaClass, so they rely on Unity's Android Java bridge.
 */
using UnityEngine;

public class MyUtility
{
    public static float ScreenScale()
    {
        return 1f;
    }

    //安卓震动
    public static void Shake(int type = 1)
    {
        // Does nothing when vibration is switched off in GameDataManager, and the Java class isn't
        // touched.
        if (GameDataManager.IsShakeOn == false)
        {
            return;
        }

        using (AndroidJavaClass jc = new AndroidJavaClass("com.talletra.MyUtility"))
        {
            jc.CallStatic("Shake", type);
        }
    }

    //截图分享
    public static void Share()
    {
        // Only builds the path to ScreenShot.jpg under persistentDataPath. It doesn't capture the
        // screen, and it passes that path along with two empty strings.
        string path = Application.persistentDataPath + "/ScreenShot.jpg";

        using (AndroidJavaClass jc = new AndroidJavaClass("com.talletra.MyUtility"))
        {
            jc.CallStatic("Share", string.Empty, string.Empty, path);
        }
    }
}
