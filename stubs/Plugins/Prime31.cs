// Stand-in for the Prime31 Android plug-ins: Etcetera (alerts, review prompt), Twitter (standing in
// for a sign-in service) and AdMob (standing in for an ad service). Native answers are raised at once.
using System;
using UnityEngine;

public class EtceteraAndroid
{
    public class Alert
    {
        public string title;
        public string message;
        public string[] buttons;
    }

    // The alert on screen, waiting for the host's answer.
    public static Alert currentAlert;

    public static void showAlert(string title, string message, string positiveButton)
    {
        show(new Alert { title = title, message = message, buttons = new string[] { positiveButton } });
    }

    public static void showAlert(string title, string message, string positiveButton, string negativeButton)
    {
        show(new Alert { title = title, message = message, buttons = new string[] { positiveButton, negativeButton } });
    }

    static void show(Alert alert)
    {
        currentAlert = alert;
        Console.WriteLine("[alert] " + alert.title + ": " + alert.message + " [" + string.Join(", ", alert.buttons) + "]");
    }

    // The host's answer: closes the alert and reports the button pressed.
    public static void answerAlert(string buttonTitle)
    {
        if (currentAlert == null) return;
        currentAlert = null;
        EtceteraAndroidManager.raiseAlertButtonClicked(buttonTitle);
    }

    /// <summary>
    /// Only prints; the thresholds and store flag are ignored, whereas the Prime31 plug-in shows a
    /// rating prompt only once its launch and hour thresholds are met.
    /// </summary>
    public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
    {
        Console.WriteLine("[review] " + title + ": " + message);
    }
}

public class EtceteraAndroidManager : MonoBehaviour
{
    public static event Action<string> alertButtonClickedEvent;

    internal static void raiseAlertButtonClicked(string buttonTitle)
    {
        if (alertButtonClickedEvent != null) alertButtonClickedEvent(buttonTitle);
    }
}

public class TwitterAndroid
{
    static bool _isLoggedIn;

    /// <summary>
    /// The keys are ignored here, whereas the plug-in hands them to its native side.
    /// </summary>
    public static void init(string consumerKey, string consumerSecret)
    {
        TwitterAndroidManager.raise(TwitterAndroidManager.Answer.initialized, null);
    }

    public static bool isLoggedIn()
    {
        return _isLoggedIn;
    }

    public static void showLoginDialog()
    {
        // No dialog is shown and login never fails, whereas the plug-in shows a native dialog
        // whose login can fail.
        _isLoggedIn = true;
        TwitterAndroidManager.raise(TwitterAndroidManager.Answer.loginSucceeded, "user");
    }

    public static void logout()
    {
        _isLoggedIn = false;
    }
}

public class TwitterCombo
{
    public static void postStatusUpdate(string status)
    {
        if (!TwitterAndroid.isLoggedIn())
        {
            TwitterAndroidManager.raise(TwitterAndroidManager.Answer.requestFailed, "not logged in");
            return;
        }
        Console.WriteLine("[post] " + status);
        TwitterAndroidManager.raise(TwitterAndroidManager.Answer.requestSucceeded, status);
    }
}

public class TwitterAndroidManager : MonoBehaviour
{
    internal enum Answer { initialized, loginSucceeded, requestSucceeded, requestFailed }

    public static event Action twitterInitializedEvent;
    public static event Action<string> loginDidSucceedEvent;
    public static event Action<string> loginDidFailEvent;
    public static event Action<object> requestSucceededEvent;
    public static event Action<string> requestFailedEvent;

    internal static void raise(Answer answer, string value)
    {
        switch (answer)
        {
            case Answer.initialized: if (twitterInitializedEvent != null) twitterInitializedEvent(); break;
            case Answer.loginSucceeded: if (loginDidSucceedEvent != null) loginDidSucceedEvent(value); break;
            case Answer.requestSucceeded: if (requestSucceededEvent != null) requestSucceededEvent(value); break;
            case Answer.requestFailed: if (requestFailedEvent != null) requestFailedEvent(value); break;
        }
    }
}

public enum AdMobAndroidAd
{
    phone320x50,
    tablet300x250,
    tablet468x60,
    tablet728x90,
    smartBanner
}

public enum AdMobAdPlacement
{
    TopLeft,
    TopCenter,
    TopRight,
    Centered,
    BottomLeft,
    BottomCenter,
    BottomRight
}

public class AdMobAndroid
{
    static string _publisherId;
    static bool _hasBanner;

    // Whether a banner is on screen.
    public static bool hasBanner
    {
        get { return _hasBanner; }
    }

    public static void init(string publisherId)
    {
        _publisherId = publisherId;
    }

    // A banner always receives its ad.
    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        // The type and placement are ignored and no failure is ever reported, whereas the plug-in
        // loads an ad natively and may raise failedToReceiveAdEvent.
        _hasBanner = true;
        AdMobAndroidManager.raiseReceived();
    }

    public static void destroyBanner()
    {
        _hasBanner = false;
    }
}

public class AdMobAndroidManager : MonoBehaviour
{
    public static event Action receivedAdEvent;
    public static event Action<string> failedToReceiveAdEvent;

    internal static void raiseReceived()
    {
        if (receivedAdEvent != null) receivedAdEvent();
    }
}
