using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Keeps one interstitial loaded and shows it on request, then loads the next.
/// </summary>
public class AdmobManager : MonoBehaviour
{
    static AdmobManager instance = null;

    public static AdmobManager Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField] string interstitialAdUnitId;

    InterstitialAd interstitial;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            RequestInterstitial();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Shows nothing while the interstitial is still loading.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.OnAdFailedToLoad += HandleAdFailedToLoad;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Interstitial failed to load: " + e.Message);
    }
}
