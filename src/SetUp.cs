/*
 * Settings panel. One button toggles background music and another toggles the four effect sounds
 * in DefaultData, each by enabling or disabling their components. Each toggle also swaps its
 * button's sprite between the open and shut images loaded from Resources. Two more buttons push
 * the privacy policy and user agreement panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUp : MonoBehaviour
{
    /// <summary>
    /// Unless set in the Inspector, both flags start false, so the first click of each button takes
    /// the enabling branch.
    /// </summary>
    public bool IsBGM;
    public bool IsSoundEffect;
    public GameObject Music;
    public GameObject SoundEffect;
    public Sprite open;
    public Sprite shut;
    private void Start()
    {
        Music = GameObject.Find("MusicBtn");
        SoundEffect = GameObject.Find("SoundEffectBtn");
        // Paths are relative to a Resources folder, and Resources.Load returns null when no sprite
        // is found there.
        open = Resources.Load<Sprite>("Images/open");
        shut = Resources.Load<Sprite>("Images/shut");
    }
    private void Update()
    {
        
    }

    public void OnClickMusicBtn()
    {
        if (IsBGM)
        {
            Music.GetComponent<Image>().sprite = shut;
            DefaultData.Instance.BGMAudio.enabled = false;
            IsBGM = false;
        }
        else
        {
            Music.GetComponent<Image>().sprite = open;
            DefaultData.Instance.BGMAudio.enabled = true;
            IsBGM = true;
        }
    }

    public void OnClickSoundEffectBtn()
    {
        if (IsSoundEffect)
        {
            SoundEffect.GetComponent<Image>().sprite = shut;
            // Only these four effect sounds are switched. BGMAudio belongs to the music button.
            DefaultData.Instance.ClickBtnAudio.enabled = false;
            DefaultData.Instance.CloseBtnAudio.enabled = false;
            DefaultData.Instance.GetGoldAudio.enabled = false;
            DefaultData.Instance.UpProjectAudio.enabled = false;
            IsSoundEffect = false;
        }
        else
        {
            SoundEffect.GetComponent<Image>().sprite = open;
            DefaultData.Instance.ClickBtnAudio.enabled = true;
            DefaultData.Instance.CloseBtnAudio.enabled = true;
            DefaultData.Instance.GetGoldAudio.enabled = true;
            DefaultData.Instance.UpProjectAudio.enabled = true;
            IsSoundEffect = true;
        }
    }

    public void OnClickPrivacyPolicyBtn()
    {
        UIManager.Instance.PushPanel(UIPanelType.PrivacyPolicy);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickUserAgreementBtn()
    {
        UIManager.Instance.PushPanel(UIPanelType.UserAgreement);
        DefaultData.Instance.ClickBtnAudio.Play();
    }
}
