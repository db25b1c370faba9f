using UnityEngine;

public class AdScript : MonoBehaviour
{
    public enum GAD_SIZE
    {
        /// <summary>
        /// These values are cast to int and sent to the Java plugin, so reordering them changes
        /// which banner size is requested.
        /// </summary>
        ADMOB_NONE = 0,
        ADMOB_320x50,      // Mobile Banner
        ADMOB_300x250,     // IAB Medium Rectangle | Inline Video | VAST
	    ADMOB_468x60,      // IAB Full Banner
	    ADMOB_728x90,      // IAB Leaderboard
	    ADMOB_120x600,      // Skyscraper
        ADMOB_MAX,
    };

    public GAD_SIZE size;
    public ANCHOR anchor;

    private void Start()
    {
        // With ads disabled the plugin is never created, so AdMobScript's other calls must not be
        // reached.
        if(ApplicationPrefs.DisableAD)
        {
            return;
        }

        AdMobScript.setupAdMob((int)size, (int)anchor);
    }
}
