/*
 * Buys the main panel and customer panel upgrades and the bathhouse level-up with the starting
 * 2000 gold. After each click the tests check the gold left, the level and next-cost labels, and
 * the saved values. Once gold falls below the next cost, the button is grayed and refuses clicks.
 * Game.Click returns false when a click does not go through, so a failed click is asserted
 * directly.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : GameTest
{
    /// <summary>
    /// Gives the Button component, so a test can check whether graying disabled it apart from
    /// whether a click succeeded.
    /// </summary>
    static Button Btn(string name) => GameObject.Find(name).GetComponent<Button>();

    [Fact]
    public void MainPanelUpgradesChargeTheirCostAndAreGrayWhileGoldIsShort()
    {
        Start();
        PlayerLoop.Run(3);
        LoadProject loadPro = GameObject.Find("ProjectPoint").GetComponent<LoadProject>();
        // Clearing this makes the later assertion prove that the device purchase itself started
        // the sound.
        Data.UpProjectAudio.isPlaying = false;

        Assert.True(Game.Click("PriceBtn"));
        // The start of 2000 gold, minus the level 1 price cost of 100, gives 1900; 200 is the
        // level 2 cost.
        Assert.Equal((1900, "2", "200"), (Gold, Text("PriceLevel"), Text("PriceGiveGold")));
        // The table's decimals read the same where the locale writes a decimal comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Assert.True(Game.Click("SpeedBtn"));
        // The culture is restored at once so the remaining steps and tests run under the usual
        // locale.
        CultureInfo.CurrentCulture = culture;
        Assert.Equal((11.8f, 0.2f), (Data.btnClick.getGoldTime, Data.btnClick.speedTime));
        Assert.Equal((1750, "2", "300"), (Gold, Text("SpeedLevel"), Text("SpeedGiveGold")));
        Assert.True(Game.Click("DeviceBtn"));
        Assert.Equal((1450, "2", "800"), (Gold, Text("DeviceLevel"), Text("DeviceGiveGold")));
        // The bought device stands on the next place, its spot is free and the upgrade sound plays.
        Transform device = loadPro.points[1].GetChild(0);
        Assert.Equal("2001", device.GetChild(1).name);
        Assert.Contains(device, loadPro.listProject);
        Assert.True(Data.UpProjectAudio.isPlaying);

        Game.Click("PriceBtn");
        Game.Click("PriceBtn");
        Game.Click("PriceBtn");
        // Three more price purchases cost 1300 in all and leave 150 gold, below the 1.1K next
        // cost, so the button is grayed and PFlow is gone.
        Assert.Equal((150, "1.1K"), (Gold, Text("PriceGiveGold")));
        Assert.False(Btn("PriceBtn").enabled);
        Assert.Equal(Data.btnClick.graybtn, GameObject.Find("PriceBtn").GetComponent<Image>().sprite);
        Assert.Null(GameObject.Find("PFlow"));
        // The refused click leaves both gold and level unchanged.
        Assert.False(Game.Click("PriceBtn"));
        Assert.Equal((150, "5"), (Gold, Text("PriceLevel")));
    }

    [Fact]
    public void CustomerPanelWaitNumberIsBoughtAndSavedWhileGoldLasts()
    {
        Start();
        PlayerLoop.Run(3);
        Assert.True(Game.Click("CustomerBtn"));
        Assert.True(OnTop("CustomerPanel"));
        Assert.True(Active("SaunaRoom"));

        Assert.True(Game.Click("WNBtn"));
        // Each purchase raises the saved WN by one; costs of 200, then 400 and 700, bring 2000
        // down to 700.
        Assert.Equal((1800, "等待人数：4", "400"), (Gold, Text("WNExtra"), Text("WNGiveGold")));
        Assert.Equal(2, PlayerPrefs.GetInt("WN"));
        Game.Click("WNBtn");
        Game.Click("WNBtn");
        Assert.Equal((700, "1.1K"), (Gold, Text("WNGiveGold")));

        Assert.False(Btn("WNBtn").enabled);
        Assert.Equal(Data.btnClick.graybtn, GameObject.Find("WNBtn").GetComponent<Image>().sprite);
        Assert.False(Game.Click("WNBtn"));
        // The refused purchase at the 1.1K cost leaves the saved count and gold unchanged.
        Assert.Equal((700, 4), (Gold, PlayerPrefs.GetInt("WN")));
        // The other upgrades of the panel are bought the same way while gold lasts.
        Assert.True(Game.Click("MBtn"));
        // MBtn costs 500 here, taking gold from 700 to 200.
        Assert.Equal((200, "最高2小时5分钟"), (Gold, Text("MPromptTime")));
    }

    [Fact]
    public void BathhouseUpgradeReplacesTheSliderAndPaysItsReward()
    {
        // Seeding Exp before Start shows the upgrade button instead of the progress slider.
        Saved(() => PlayerPrefs.SetInt("Exp", 10));
        Start();
        PlayerLoop.Run(3);
        Assert.True(Active("Upgrade"));
        Assert.False(Active("UpgradeSlider"));

        Assert.True(Game.Click("Upgrade"));
        Assert.True(OnTop("UpgradePanel"));
        Assert.Equal(("2", "1", "2", "500"), (Text("UpgradeLevel"), Text("CurrentLevel"), Text("NextLevel"), Text("UGetGold")));
        // The frame after the panel opens spends the experience and brings the slider back.
        PlayerLoop.Frame();
        Assert.Equal(0, Data.Exp);
        Assert.False(Active("Upgrade"));
        Assert.True(Active("UpgradeSlider"));

        long gold = Gold;
        Assert.True(Game.Click("UGetGoldBtn"));
        Assert.Equal(gold + 500, Gold);
        // Collecting plays the first particle effect found under MainGoldPSPoint.
        Assert.True(Effect("MainGoldPSPoint", 0).isPlaying);
        // Collecting closes the panel: the reward is paid once and the main panel takes clicks.
        Assert.False(Game.Click("UGetGoldBtn"));
        Assert.Equal(gold + 500, Gold);
        Assert.True(OnTop("MainPanel"));
    }
}
