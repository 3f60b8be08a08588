/*
 * Starts Firebase Analytics and records game events. Start checks Firebase's dependencies, and if
 * they are not available it asks Firebase to fix them and checks again when that finishes.
 * Collection is enabled and user properties are set only once a check passes. The other methods
 * each log one named event, most with a single parameter.
 */
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class FBAnalytics : Singleton<FBAnalytics> {

	/// <summary>
	/// Starts as unavailable until Start makes the first check.
	/// </summary>
	Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

	void Start ()
	{
		dependencyStatus =  Firebase.FirebaseApp.CheckDependencies();
		if (dependencyStatus != Firebase.DependencyStatus.Available)
		{
			Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
				dependencyStatus =  Firebase.FirebaseApp.CheckDependencies();
				if (dependencyStatus == Firebase.DependencyStatus.Available)
				{
					InitializeFirebase ();
				} else
				{
					Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
				}
			});
		} else {
			InitializeFirebase ();
		}
	}

	void InitializeFirebase () {
		Debug.Log("Enabling data collection.");
		FirebaseAnalytics.SetAnalyticsCollectionEnabled (true);

		// Set user properties.
		Debug.Log("Set user properties.");
		FirebaseAnalytics.SetUserProperty(
			FirebaseAnalytics.UserPropertySignUpMethod,
			"Google");
		FirebaseAnalytics.SetUserId ("examplestudio");
	}

	public void OnGameOver(int score){
		FirebaseAnalytics.LogEvent("GameOver", "score", score);
	}

	public void OnGameOver2P(){
		FirebaseAnalytics.LogEvent("GameOver2P");
	}

	public void OnPlay(string gameMode){
		FirebaseAnalytics.LogEvent("Play", "mode", gameMode);
	}

	public void OnLevelCompleted(int level){
		// The level is sent as a string, whereas OnGameOver sends its score as a number.
		FirebaseAnalytics.LogEvent("LevelCompleted", "level", level.ToString());
	}

	public void OnClickButton(string btnName){
		FirebaseAnalytics.LogEvent("ClickButton", "button", btnName);
	}

	public void OnClickRateUs(string btnName){
		FirebaseAnalytics.LogEvent("RateUs", "button", btnName);
	}

	public void OnClickPromotion(string btnName){
		FirebaseAnalytics.LogEvent("Promotion", "button", btnName);
	}

	public void BuyNoAds(){
		FirebaseAnalytics.LogEvent("BuyNoAds");
	}

	public void RestoreIAP() {
		FirebaseAnalytics.LogEvent("RestoreIAP");
	}

	public void WatchVideoAds() {
		FirebaseAnalytics.LogEvent("WatchVideoAds");
	}

	public void OnBuyEvent(string eventName, string itemName){
		// The event name comes from the caller, so each name passed in becomes its own event.
		FirebaseAnalytics.LogEvent(eventName, "item", itemName);
	}
}
