using UnityEngine;

public static class AdMobScript
{

    private static AndroidJavaObject adMobJavaObject = null;

    public static void setupAdMob(int size, int anchor)
    {
        // Destroy and release the previous Java object so repeated setup does not keep two plugin
        // instances, or two ad views, alive.
        if (adMobJavaObject != null)
        {
            adMobJavaObject.Call("destroy");
            adMobJavaObject.Dispose();
            adMobJavaObject = null;
        }

        adMobJavaObject = new AndroidJavaObject("com.brilevan.android.javaplugins.AdMob");
        adMobJavaObject.Call("setupAdMob", new object[] { size, anchor });

    }

    /// <summary>
    /// These calls need setupAdMob to have run first; otherwise the object is null.
    /// </summary>
    public static bool isAdVisible()
    {
        return adMobJavaObject.Call<bool>("isAdVisible");
    }

    public static void hideAdView()
    {
        adMobJavaObject.Call("hideAdView");
    }

    public static void showAdView()
    {
        adMobJavaObject.Call("showAdView");
    }

    public static void destroyAdMob()
    {
        adMobJavaObject.Call("destroy");
    }
}
