using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One popup shared by all screens; it is a child of this object, so it is kept across scenes.
/// </summary>
public class PopupManager : MonoBehaviour
{
    static PopupManager instance = null;

    public static PopupManager Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField] GameObject popup;
    [SerializeField] Text headingTxt;
    [SerializeField] Text msgTxt;
    [SerializeField] Button btn1;
    [SerializeField] Text btn1Txt;
    [SerializeField] Button btn2;
    [SerializeField] Text btn2Txt;
    [SerializeField] Button closeBtn;

    public bool IsPopupVisible
    {
        get
        {
            return popup.activeSelf;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            popup.SetActive(false);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The second button shows only with text, the close button only with an action. Each call
    /// replaces the listeners of the previous one.
    /// </summary>
    public void ShowPopup(string heading, string msg, string btn1Text, string btn2Text, UnityAction btn1Action, UnityAction btn2Action = null, UnityAction closeAction = null)
    {
        headingTxt.text = heading;
        msgTxt.text = msg;
        btn1Txt.text = btn1Text;
        btn2Txt.text = btn2Text;

        SetButton(btn1, btn1Action, true);
        SetButton(btn2, btn2Action, !string.IsNullOrEmpty(btn2Text));
        SetButton(closeBtn, closeAction, closeAction != null);

        popup.SetActive(true);
    }

    public void HidePopup()
    {
        popup.SetActive(false);
    }

    void SetButton(Button btn, UnityAction action, bool visible)
    {
        btn.onClick.RemoveAllListeners();
        if (visible)
        {
            btn.onClick.AddListener(action);
        }
        btn.gameObject.SetActive(visible);
    }
}
