/*
 * Drives the settings screen. Music and sound each have an on button and an off button, and
 * exactly one of each pair is shown, matching the stored preference. Clicking the visible button
 * flips the preference and swaps the pair. The slider writes aim sensitivity straight to the
 * stored preferences. SetDoneBtnAction lets the opener decide what Done does.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
	[SerializeField] private Button musicOnBtn;
	[SerializeField] private Button musicOffBtn;
	[SerializeField] private Button soundOnBtn;
	[SerializeField] private Button soundOffBtn;
	[SerializeField] private Slider aimSensiSlider;
	[SerializeField] private Button doneBtn;

	public float minSensi;
	public float maxSensi;

	private void Start() {
		// Runs in Start, so button visibility reflects the stored preferences each time the screen
		// is created.
		UpdateMusicBtn();
		UpdateSoundBtn();
		InitAimSensiSlider();
	}

	#region UI Methods
	/// <summary>
	/// The on button is shown while music is on, so clicking it turns music off.
	/// </summary>
	public void MusicOnBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		AudioManager.Instance.EnableMusic(false);
		UpdateMusicBtn();
	}

	public void MusicOffBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		AudioManager.Instance.EnableMusic(true);
		UpdateMusicBtn();
	}

	public void SoundOnBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		AudioManager.Instance.EnableSound(false);
		UpdateSoundBtn();
	}

	public void SoundOffBtn_OnClick() {
		AudioManager.Instance.PlayBtnSound();
		AudioManager.Instance.EnableSound(true);
		UpdateSoundBtn();
	}

	public void AimSensiSlider_OnValueChanged(float value) {
		Prefs.Instance.AimSensitivity = value;
	}

	public void SetDoneBtnAction(UnityAction action) {
		// Listeners accumulate; calling this twice makes Done run both actions.
		doneBtn.onClick.AddListener(action);
	}
	#endregion

    #region Utility Methods
	private void UpdateMusicBtn() {
        // Reading IsMusicOn after EnableMusic means the swap shows whatever the preference ended
        // up as.
        musicOnBtn.gameObject.SetActive(Prefs.Instance.IsMusicOn);
        musicOffBtn.gameObject.SetActive(!Prefs.Instance.IsMusicOn);
	}

	private void UpdateSoundBtn() {
        soundOnBtn.gameObject.SetActive(Prefs.Instance.IsSoundOn);
        soundOffBtn.gameObject.SetActive(!Prefs.Instance.IsSoundOn);
	}

	private void InitAimSensiSlider() {
		// Assigning the range can clamp the value and raise onValueChanged, which rewrites the stored
		// sensitivity, so it is read first and assigned once the range is set.
		float aimSensi = Prefs.Instance.AimSensitivity;
		aimSensiSlider.minValue = minSensi;
		aimSensiSlider.maxValue = maxSensi;
		aimSensiSlider.value = aimSensi;
	}
	#endregion
}
