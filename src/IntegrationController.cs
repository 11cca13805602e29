/*
 * Wraps platform services for an Android build: it forwards alert-button events from the Etcetera
 * manager, shows native alerts, posts status updates through the Twitter plugin and reports fixed
 * platform flags. The plugin managers are created from prefabs on first use and stored on the
 * GlobalValues passed in, so later calls reuse them.
 */
using System;
using UnityEngine;

/// <summary>
/// Контроллер, отвечающий за работу с системой и соц сетями
/// </summary>
public class IntegrationController
{
	
	/// <summary>
	/// Adding or removing a handler goes straight to the manager's static event, so a handler must
	/// be removed with the same delegate instance it was added with.
	/// </summary>
	public static event Action<string> alertButtonClicked {
		add { EtceteraAndroidManager.alertButtonClickedEvent += value; }
		remove { EtceteraAndroidManager.alertButtonClickedEvent -= value; }
	}

	public static bool isIos {
		get { return false; }
	}

	#region etcetera
	public static void showMessage (string title, string message, string[] buttons, GlobalValues globalValues) {
			
		// The manager prefab is created only on the first call; later calls reuse the instance
		// kept on globalValues.
		if (null == globalValues.etceteraManager) {
			globalValues.etceteraManager = GameFactory.generatePrefab("etcetera/EtceteraAndroidManager");			
		}
		
		// Only the first two entries of buttons are shown, so the array must hold at least two
		// items or indexing throws.
		EtceteraAndroid.showAlert(title, message, buttons[0], buttons[1]);
	}
	#endregion

	public static string getMemoryStatistic() {		
		return null;
	}

	public static void tweetMessage(string message, GlobalValues globalValues) {
		if (null == globalValues.twitterManager) {
			globalValues.twitterManager = GameFactory.generatePrefab("twitter/TwitterAndroidManager");
			
			// Keys are passed to init only when the manager is first created for this
			// globalValues.
			TwitterAndroid.init(GameConstants.kTwitterConsumerKey, GameConstants.kTwitterConsumerSecret);
		}
		
		TwitterAndroidManager.twitterInitializedEvent += delegate {
			Debug.Log ("TwitterInitialized");
		};

		// When the login dialog below succeeds, this handler posts the message captured from this
		// call.
		TwitterAndroidManager.loginDidSucceedEvent += delegate(string obj) {
			Debug.Log ("Twitter Init succesful");
			TwitterCombo.postStatusUpdate(message);
		};
		
		TwitterAndroidManager.loginDidFailEvent += delegate(string obj) {
			Debug.Log ("Twitter Init faild");
		};
		
		TwitterAndroidManager.requestSucceededEvent += delegate(object obj) {
			Debug.Log ("Twitter posted succesful");
		};
		
		TwitterAndroidManager.requestFailedEvent += delegate(string obj) {
			Debug.Log ("Twitter posted faild");
		};
				
		// If not logged in, posting waits for loginDidSucceedEvent; if logged in, the post is sent
		// at once and the confirmation alert is shown without waiting for requestSucceededEvent.
		if (!TwitterAndroid.isLoggedIn()) {
			Debug.Log ("Twitter Initing");
			TwitterAndroid.showLoginDialog();
		} else {
			Debug.Log ("Twitter Posting");
			TwitterCombo.postStatusUpdate(message);
		    EtceteraAndroid.showAlert("Lucha Zombie", "Twitter post was successfully sent", "Ok");
		}	

	}

    /// <summary>
    /// True when the shorter screen side is 800 px or less, e.g. 1280x720 gives 720 and true,
    /// 1920x1080 gives 1080 and false.
    /// </summary>
    public static bool isWidePhone {
        get {
            return Math.Min(Screen.width, Screen.height) <= 800;
        }
    }

    public static bool isIPad {
		get { return false; }
	}
	
	public static bool isIPad1 {
		get { return false; }
	}
	
	public static bool isEditor {
		get { return false; }
	}
	
	public static bool isAndroid {
		get { return true; }
	}
}
