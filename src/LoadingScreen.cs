/*
 * Holds the loading screen's tip text, which other code sets through SetTipsTxt.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    [SerializeField] Text tipsTxt;

    public void SetTipsTxt (string txt)
    {
        tipsTxt.text = txt;
    }
}
