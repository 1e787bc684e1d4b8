/*
 * Runs the level-failed panel: home and retry buttons, a reason text, and a skip button that
 * offers a Unity Ads rewarded video. If no video is ready, a popup says so. Otherwise the result
 * callback picks one of the heading/message pairs set in the inspector. Only a finished video
 * clears the current level and unlocks the next one, and its OK button then goes to level
 * selection. Skipped or failed videos show a popup whose OK only closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelFailScreen : MonoBehaviour
{
    [SerializeField] Text reasonTxt;

    /// <summary>
    /// Heading and message pairs, one for each popup case; every popup here shows a single OK
    /// button.
    /// </summary>
    [SerializeField] string videoNotRdyHeading;
    [SerializeField] string videoNotRdyMsg;
    [SerializeField] string videoSkippedHeading;
    [SerializeField] string videoSkippedMsg;
    [SerializeField] string videoErrorHeading;
    [SerializeField] string videoErrorMsg;
    [SerializeField] string videoCompletedHeading;
    [SerializeField] string videoCompletedMsg;

    public void HomeBtn_OnClick ()
    {
        AudioManager.Instance.PlayBtnSound ();

        LevelLoader.Instance.GoToMainMenu ();
    }

    public void RetryBtn_OnClick ()
    {
        AudioManager.Instance.PlayBtnSound ();

        LevelLoader.Instance.RestartLevel ();
    }

    public void SkipBtn_OnClick ()
    {
        AudioManager.Instance.PlayBtnSound ();

        ShowRewardedAd ();
    }

    public void SetReasonTxt (string reason)
    {
        reasonTxt.text = reason;
    }

    void ShowRewardedAd ()
    {
        // The ready check comes first, so Show is called only when the placement can play; the
        // result arrives through the callback set on ShowOptions.
        if (Advertisement.IsReady("rewardedVideo")) 
        {
            ShowOptions options = new ShowOptions();

            options.resultCallback = HandleRewardedAd;
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // Only the first button has a label and an action; the second label is empty and the
            // other two actions are null.
            PopupManager.Instance.ShowPopup (
                videoNotRdyHeading,
                videoNotRdyMsg,
                "OK",
                string.Empty,
                () => {
                    AudioManager.Instance.PlayBtnSound ();
                    PopupManager.Instance.HidePopup ();
                },
                null,
                null
            );
        }
    }

    void HandleRewardedAd (ShowResult result) 
    {                                                               
        if (result == ShowResult.Finished) 
        {
            PopupManager.Instance.ShowPopup (
                videoCompletedHeading,
                videoCompletedMsg,
                "OK",
                string.Empty,
                () => {
                    AudioManager.Instance.PlayBtnSound ();

                    PopupManager.Instance.HidePopup ();
                    LevelLoader.Instance.GoToLevelSelection ();
                },
                null,
                null
            );

            // Progress is updated as soon as the result arrives, before the player presses OK.
            LevelLoader.Instance.ClearCurrentLevel ();
            LevelLoader.Instance.UnlockNextLevel ();
        }
        else if (result == ShowResult.Skipped) 
        {
            PopupManager.Instance.ShowPopup (
                videoSkippedHeading,
                videoSkippedMsg,
                "OK",
                string.Empty,
                () => {
                    AudioManager.Instance.PlayBtnSound ();
                    PopupManager.Instance.HidePopup ();
                },
                null,
                null
            );
        }
        else if (result == ShowResult.Failed) 
        {
            PopupManager.Instance.ShowPopup (
                videoErrorHeading,
                videoErrorMsg,
                "OK",
                string.Empty,
                () => {
                    AudioManager.Instance.PlayBtnSound ();
                    PopupManager.Instance.HidePopup ();
                },
                null,
                null
            );
        }
    }
}
