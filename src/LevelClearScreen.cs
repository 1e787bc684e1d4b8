/*
 * Drives the level-clear panel: three buttons that play the click sound and then go to the main
 * menu, restart the level or open level selection, plus a reward readout that counts up.
 * SetRewards writes the headshot count at once and starts a coroutine. With half-second real-time
 * pauses between steps, that coroutine counts the completion reward up from zero, then the
 * headshot reward, then the total cash from its value before these rewards to its final value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelClearScreen : MonoBehaviour
{
    [SerializeField] Text totalCashTxt;

    [SerializeField] Text completionCashTxt;
    [SerializeField] Text headshotsCashTxt;
    [SerializeField] Text headshotsTxt;

    void Start ()
    {

    }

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

    public void NextBtn_OnClick ()
    {
        AudioManager.Instance.PlayBtnSound ();

        LevelLoader.Instance.GoToLevelSelection ();
    }

    public void SetTotalCashTxt (string txt)
    {
        totalCashTxt.text = txt;
    }
    
    public void SetRewards (int completionReward, int headshotsReward, int totalHeadshots, int totalCash)
    {
        headshotsTxt.text = "HEADSHOTS (" + totalHeadshots + ")";

        StartCoroutine (SetRewardsCo (completionReward, headshotsReward, totalCash));
    }

    IEnumerator SetRewardsCo (int completionReward, int headshotsReward, int totalCash)
    {
        // WaitForSecondsRealtime and unscaledDeltaTime keep the sequence running even while
        // Time.timeScale is zero.
        yield return new WaitForSecondsRealtime (0.5f);
        yield return StartCoroutine (IncrementCashCo (completionCashTxt, 0, completionReward, 1f));

        yield return new WaitForSecondsRealtime (0.5f);
        yield return StartCoroutine (IncrementCashCo (headshotsCashTxt, 0, headshotsReward, 1f));

        yield return new WaitForSecondsRealtime (0.5f);
        // Starts from the cash held before this level's rewards: a total of 500 with rewards of
        // 100 and 40 counts from 360 up to 500.
        yield return StartCoroutine (IncrementCashCo (totalCashTxt, totalCash - completionReward - headshotsReward, totalCash, 1f));
    }

    IEnumerator IncrementCashCo (Text cashTxt, int startingCash, int finalCash, float duration)
    {
        // Equal values, such as a zero reward, skip the animation and leave the text as it was.
        if (startingCash == finalCash) yield break;

        float counter = 0;
        float timer = 0;

        while (timer < duration)
        {
            counter = Mathf.Lerp (startingCash, finalCash, timer / duration);

            cashTxt.text = Mathf.RoundToInt (counter).ToString ();
            timer += Time.unscaledDeltaTime;
            
            yield return new WaitForEndOfFrame ();
        }

        // The loop stops before timer / duration reaches 1, so the exact final value is written
        // here.
        cashTxt.text = finalCash.ToString();
    }
}
