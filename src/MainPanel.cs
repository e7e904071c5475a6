/*
 * Handles the main screen's buttons. Each one pushes its panel on UIManager and plays the click
 * sound, and the customer button also asks CustomerManager for the sauna room form. Every frame it
 * passes the current gold string to SetGold and stores the diamond string in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : MonoBehaviour
{

    public void OnClickCustomerPanel()
    {
        UIManager.Instance.PushPanel(UIPanelType.CustomerPanel);
        CustomerManager.Instance.GetUICustomerForm(UICustomerType.SaunaRoom);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickOfflineRevenuePanel()
    {
        UIManager.Instance.PushPanel(UIPanelType.OfflineRevenuePanel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickSignInRewardsPanel()
    {
        UIManager.Instance.PushPanel(UIPanelType.SignInRewardsPanel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickUpgradePanel()
    {
        UIManager.Instance.PushPanel(UIPanelType.UpgradePanel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }
    public void OnClickSetUpPanel()
    {
        UIManager.Instance.PushPanel(UIPanelType.SetUpPanel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }
    public void OnClickDoubleSpeedPanel()
    {
        UIManager.Instance.PushPanel(UIPanelType.DoubleSpeedPanel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }
    public void OnClickDoubleGoldBtn()
    {
        UIManager.Instance.PushPanel(UIPanelType.DoubleGoldPanel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }
    public void OnClickDoubleExpBtn()
    {
        UIManager.Instance.PushPanel(UIPanelType.DoubleExpPanel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }
    public void OnClickRotaryTablePanel()
    {
        UIManager.Instance.PushPanel(UIPanelType.RotaryTablePanel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }
    private void Update()
    {
        DefaultData.Instance.SetGold(DefaultData.Instance.disGold);
        // PlayerPrefs.SetString only changes the stored value in memory. Unity writes it to disk
        // on PlayerPrefs.Save or when the application quits.
        PlayerPrefs.SetString("Diamond", DefaultData.Instance.disDiamond);
    }
}
