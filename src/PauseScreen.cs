/*
 * Handles the pause screen's buttons. Resume sets timeScale back to 1 and hides the screen; Home
 * and Restart go through the level loader.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour {
	#region UI Methods
	public void HomeBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		LevelLoader.Instance.GoToMainMenu();
	}

	public void RestartBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		LevelLoader.Instance.RestartLevel();
	}

	public void ResumeBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		Time.timeScale = 1;
		SetVisibility(false);
	}
	#endregion

	public void SetVisibility(bool visible) {
		gameObject.SetActive(visible);
	}
}
