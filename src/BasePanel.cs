/*
 * Lets a UI panel be shown, paused, resumed and hidden by switching the alpha and blocksRaycasts
 * of its CanvasGroup, so a paused panel stays visible but takes no clicks. Awake hooks a child
 * button named CloseButton to UIManager.PopPanel and finds the scene's gold collect effect for
 * OnDisGoldPSClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasePanel : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Button btn;
    public UICurrencyCollect GoldPSPoint;
    public void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // FindCloseButton returns the last active child button with that name, or null, so a panel
        // without one just gets no listener.
        btn = FindCloseButton("CloseButton");
        if (btn != null)
        {
            btn.onClick.AddListener(UIManager.Instance.PopPanel);
        }
        // Adding the CanvasGroup only when it is missing means the state methods below have one to
        // set once Awake has run.
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        // GameObject.Find returns null when no active MainGoldPSPoint exists, and GetComponent on
        // it then throws.
        GoldPSPoint = GameObject.Find("MainGoldPSPoint").GetComponent<UICurrencyCollect>();
    }
    public void OnEnter()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }
    public void OnPause()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = false;
    }
    public void OnResume()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }
    public void OnExit()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    
    public void OnClosebtnClick()
    {
        DefaultData.Instance.CloseBtnAudio.Play();
    }

    /// <summary>
    /// Pops the panel without the close sound that OnClosebtnClick plays.
    /// </summary>
    public void OnCloseDoubleClick()
    {
        UIManager.Instance.PopPanel();
    }

    public void OnDisGoldPSClick()
    {
        GoldPSPoint.OnClickPS();
    }

    Button FindCloseButton(string childName)
    {

        Button closeBt = null;
        Button[] bts = GetComponentsInChildren<Button>();
        foreach (Button bt in bts)
        {
            if (bt.name == childName)
            {
                closeBt = bt;
            }
        }

        return closeBt;
    }
}
