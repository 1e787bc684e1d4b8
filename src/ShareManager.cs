using UnityEngine;

/// <summary>
/// Hands a text to the phone's share sheet.
/// </summary>
public class ShareManager : MonoBehaviour
{
    static ShareManager instance = null;

    public static ShareManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The game's store page, appended to the message when the link is asked for.
    /// </summary>
    [SerializeField] string gameUrl;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Subject and image path are for mail and picture shares; the game shares text only and
    /// passes them empty, so they are not used.
    /// </summary>
    public void Share(string msg, bool addGameUrl, string subject, string imagePath, string chooserTitle)
    {
        string text = addGameUrl ? msg + " " + gameUrl : msg;
        ShareSheet.Show(text, chooserTitle);
    }
}
