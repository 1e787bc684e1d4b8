/*
 * Runs the main menu. Start sets the music to full volume and caches a Chartboost interstitial for
 * the LevelComplete location. Escape toggles an exit confirmation popup whose YES quits and whose
 * NO closes it. The button handlers play the click sound, then hand off to the level loader, the
 * settings prefab, the app store or the share manager.
 */
using UnityEngine;
using UnityEngine.Events;
using ChartboostSDK;

public class MainMenu : MonoBehaviour {
	[SerializeField] private string exitHeading;
	[SerializeField] private string exitMsg;

	[SerializeField] private GameObject settingsPrefab;

	private void Start() {
		AudioManager.Instance.SetBGMusicVolume(1f);

		Chartboost.cacheInterstitial(CBLocation.LevelComplete);
	}

	private void Update() {
		// A second Escape while any popup is showing hides it instead of opening another.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!PopupManager.Instance.IsPopupVisible)
			{
				PopupManager.Instance.ShowPopup(exitHeading, exitMsg, "YES", "NO", () => {
					AudioManager.Instance.PlayBtnSound();
					Application.Quit();
				}, () => {
					AudioManager.Instance.PlayBtnSound();
					PopupManager.Instance.HidePopup();
				});
			}
			else
			{
				PopupManager.Instance.HidePopup();
			}
		}
	}

	#region UI Methods
	public void PlayBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		LevelLoader.Instance.GoToLevelSelection();
	}

	public void SettingsBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		// The settings screen is a fresh instance each time; its Done button is wired here to
		// destroy that instance.
		GameObject settings = Instantiate(settingsPrefab);

		var comp = settings.GetComponent<Settings>();
		if(comp != null)
		{
			comp.SetDoneBtnAction(() => {
				AudioManager.Instance.PlayBtnSound();
				Destroy(settings);
			});
		}
	}

	public void MoreGamesBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		AppStoreManager.Instance.OpenMoreGames();
	}

	public void ShareBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		string msg = "I'm playing this game:";
		ShareManager.Instance.Share(msg, true, string.Empty, string.Empty, "Share via...");
	}

	public void RateUsBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		AppStoreManager.Instance.OpenRatingPage();
	}
	#endregion
}
