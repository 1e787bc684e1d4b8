using UnityEngine;

/// <summary>
/// Opens the store pages, whose addresses are set on the component.
/// </summary>
public class AppStoreManager : MonoBehaviour
{
    static AppStoreManager instance = null;

    public static AppStoreManager Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField] string moreGamesUrl;
    [SerializeField] string ratingPageUrl;

    void Awake()
    {
        if (instance == null)
        {
            // The first instance persists. A later copy destroys its entire GameObject, every
            // component on it included.
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void OpenMoreGames()
    {
        Application.OpenURL(moreGamesUrl);
    }

    public void OpenRatingPage()
    {
        Application.OpenURL(ratingPageUrl);
    }
}
