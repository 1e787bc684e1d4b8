using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the loading screen, a child of this object, with a random tip.
/// </summary>
public class LoadingScreenManager : MonoBehaviour
{
    static LoadingScreenManager instance = null;

    public static LoadingScreenManager Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField] LoadingScreen loadingScreen;
    [SerializeField] string[] tips;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            loadingScreen.gameObject.SetActive(false);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void ShowLoadingScreenFor(float seconds)
    {
        StartCoroutine(ShowLoadingScreenCo(seconds));
    }

    IEnumerator ShowLoadingScreenCo(float seconds)
    {
        loadingScreen.SetTipsTxt(tips[Random.Range(0, tips.Length)]);
        loadingScreen.gameObject.SetActive(true);

        // Realtime, so the screen goes even while the game is paused.
        yield return new WaitForSecondsRealtime(seconds);

        loadingScreen.gameObject.SetActive(false);
    }
}
