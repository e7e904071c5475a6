/*
 * Drives the level-up screen. Each frame it calls DefaultData.UpgradeBtn and fills the slider with
 * the current experience over uGiveExp. A level-up click subtracts the current level's GiveExp
 * from data.Upgrade, raises the level and loads upgrade data for the new level. The starting level
 * comes from the PlayerPrefs key Upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{
    private int upgradeLevel = 1;
    public GameObject upgradeSlider;
    public Slider uSlider;
    public Text uLevel;
    public Text t_UGetGold;
    public float uGiveExp;
    public float currentExp;
    public float sValue;
    public Text currentLevel;
    public Text nextLevel;
    public string disUp;

    private void Awake()
    {

        uLevel = FindText("UpgradeLevel");
    }
    void Start()
    {

        upgradeSlider = GameObject.Find("UpgradeSlider");
        uSlider = upgradeSlider.GetComponent<Slider>();
        // Falls back to 1 when the key is missing.
        upgradeLevel = PlayerPrefs.GetInt("Upgrade", upgradeLevel);
    }

    public void GetUpgradeText()
    {
        t_UGetGold = FindText("UGetGold");
        currentLevel = GameObject.Find("CurrentLevel").GetComponent<Text>();
        nextLevel = GameObject.Find("NextLevel").GetComponent<Text>();
    }

    Text FindText(string findName)
    {
        return GameObject.Find(findName).GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        currentExp = DefaultData.Instance.Exp;
        DefaultData.Instance.UpgradeBtn();
        // uGiveExp is not set in this class, so it keeps its Inspector value. Example: 50
        // experience over 200 fills a quarter of the slider, and the slider clamps anything past
        // its maximum.
        sValue = currentExp / uGiveExp;
        uSlider.value = sValue;
    }
    public void OnClickUpgradeBtn()
    {
        // The cost is read before the level rises, so at level 3 it uses table entry 2.
        int subExp = DefaultData.Instance.data.Upgrade[upgradeLevel - 1].GiveExp;
        GetUpgradeText();
        upgradeLevel++;
        DefaultData.Instance.GetUpgradeData(upgradeLevel);
        DefaultData.Instance.Exp -= subExp;
    }
    public void OnClickGetGold()
    {
        DefaultData.Instance.UpgradeGetGold();
    }
}
