/*
 * Shows a banner ad through the Android ad plugin in the lite build, and records in the shared
 * game model whether the plugin reports an ad received or failed.
 */
using UnityEngine;

public class AdsController : MonoBehaviour
{
    public AdsController()
    {

    }

    void Start()
    {
        if (GameConstants.IS_LITE_VERSION)
        {
            AdMobAndroid.destroyBanner();
            AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopLeft);
        }
    }

    /// <summary>
    /// Handlers are added on enable and removed on disable, so ad events do not change the model
    /// while this controller is disabled.
    /// </summary>
    void OnEnable()
    {
        AdMobAndroidManager.receivedAdEvent += OnAdViewDidRecieve;
        AdMobAndroidManager.failedToReceiveAdEvent += OnAdViewDidFail;
    }

    void OnDisable()
    {
        AdMobAndroidManager.receivedAdEvent -= OnAdViewDidRecieve;
        AdMobAndroidManager.failedToReceiveAdEvent -= OnAdViewDidFail;
    }

    void OnAdViewDidRecieve()
    {
        Debug.Log("Ad recieved");
        GameFacade.instance.model.bannerCurrentState = GameModel.AdBannerState.BannerRecieved;
    }

    void OnAdViewDidFail(string error)
    {
        Debug.Log("Ad recieve failed");
        GameFacade.instance.model.bannerCurrentState = GameModel.AdBannerState.BannerFailed;
    }
}
