/*
 * Checks the game's panels through clicks. Game.Click reports whether the button took the click.
 * OnTop reads a panel's CanvasGroup.blocksRaycasts, and a false value there makes every button
 * below that panel refuse clicks. Each test boots with Start and lets 3 s run before clicking.
 * Some tests jump ahead in game time to reach timed offers. Others write a progress file with
 * Saved before starting, to act as an earlier day or an earlier session.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    [Fact]
    public void APanelOnTopTakesTheClicksAndItsCloseButtonBringsTheMainPanelBack()
    {
        Start();
        PlayerLoop.Run(3);
        Assert.True(Game.Click("SetUpBtn"));
        Assert.True(OnTop("SetUpPanel"));
        Assert.False(OnTop("MainPanel"));
        // The main panel no longer blocks raycasts, so its price button refuses the click and the
        // gold stays at the starting 2000.
        Assert.False(Game.Click("PriceBtn"));
        Assert.Equal(2000, Gold);
        Assert.True(GameObject.Find("MusicBtn").GetComponent<Button>().TakesClicks);

        Assert.True(Game.Click("CloseButton"));
        Assert.True(OnTop("MainPanel"));
        // A closed panel is also hidden, with its alpha at 0.
        Assert.Equal(0, GameObject.Find("SetUpPanel").GetComponent<CanvasGroup>().alpha);
        Assert.True(Data.CloseBtnAudio.isPlaying);
        // The closed panel's button no longer takes clicks, so a second close does nothing.
        Assert.False(Game.Click("CloseButton"));
        // Popping the last panel exits it; a pop on the empty stack does nothing.
        UIManager.Instance.PopPanel();
        UIManager.Instance.PopPanel();
        Assert.False(OnTop("MainPanel"));
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundsAndOpenThePolicyPanels()
    {
        Start();
        PlayerLoop.Run(3);
        Game.Click("SetUpBtn");
        Image music = GameObject.Find("MusicBtn").GetComponent<Image>();
        SetUp setUp = GameObject.Find("SetUpPanel").GetComponent<SetUp>();

        Game.Click("MusicBtn");
        // From the starting state, one click turns the music on and shows the open sprite; a
        // second click turns it off and shows the shut sprite.
        Assert.Equal((true, setUp.open), (Data.BGMAudio.enabled, music.sprite));
        Game.Click("MusicBtn");
        Assert.Equal((false, setUp.shut), (Data.BGMAudio.enabled, music.sprite));
        Game.Click("SoundEffectBtn");
        // Two clicks leave sounds off: the button shows the shut sprite, and all four sound
        // sources are disabled.
        Game.Click("SoundEffectBtn");
        Assert.Equal(setUp.shut, GameObject.Find("SoundEffectBtn").GetComponent<Image>().sprite);
        Assert.All(new[] { Data.ClickBtnAudio, Data.CloseBtnAudio, Data.GetGoldAudio, Data.UpProjectAudio }, a => Assert.False(a.enabled));

        // The flag is cleared so that the check after the click shows that no click sound starts
        // while sounds are off.
        Data.ClickBtnAudio.isPlaying = false;
        Assert.True(Game.Click("PrivacyPolicyBtn"));
        Assert.True(OnTop("PrivacyPolicy"));
        Assert.False(Data.ClickBtnAudio.isPlaying);
        Game.Click("CloseButton");
        Assert.True(OnTop("SetUpPanel"));
        Assert.True(Game.Click("UserAgreementBtn"));
        Assert.True(OnTop("UserAgreement"));
        Game.Click("CloseButton");
        Assert.True(OnTop("SetUpPanel"));
    }

    [Fact]
    public void SignInPaysOneClaimADayAndTheSeventhStartsAgain()
    {
        Start();
        PlayerLoop.Run(3);
        Game.Click("SignInRewardsBtn");
        // The first claim pays 10 diamonds, plays the effect at child 1 rather than child 0, and
        // saves signNum 1.
        Assert.True(Game.Click("SignInCurrentDay"));
        Assert.Equal("10", Data.disDiamond);
        Assert.True(Effect("SignInGoldPSPoint", 1).isPlaying);
        Assert.False(Effect("SignInGoldPSPoint", 0).isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("signNum"));
        // A second claim on the same day pays nothing, and the claim button is left disabled.
        Game.Click("SignInCurrentDay");
        Assert.Equal("10", Data.disDiamond);
        Assert.False(GameObject.Find("SignInCurrentDay").GetComponent<Button>().enabled);

        PlayerLoop.Quit();
        // This stands for six earlier claims, the last of them yesterday, so today's claim is the
        // seventh.
        Saved(() =>
        {
            PlayerPrefs.SetInt("signNum", 6);
            PlayerPrefs.SetString("signData", DateTime.Now.AddDays(-1).ToString());
        });
        Start();
        PlayerLoop.Run(3);
        Game.Click("SignInRewardsBtn");
        Game.Click("SignInCurrentDay");
        // The seventh day pays 100 diamonds, so 10 + 100 = 110. The deleted signNum key makes the
        // next claim count from day one.
        Assert.Equal("110", Data.disDiamond);
        Assert.False(PlayerPrefs.HasKey("signNum"));
        Assert.True(GameObject.Find("DiamondImage").transform.GetChild(6).GetChild(3).gameObject.activeSelf);
    }

    [Fact]
    public void RotaryTablePaysOnePrizeAndTheWheelStopsOnIt()
    {
        Start();
        PlayerLoop.Run(3);
        Game.Click("RotaryTableBtn");
        long gold = Gold;
        // The rate is read before the spin, so the expected prizes use the same gold per second as
        // the payout.
        double rate = Data.GetGoldPerSecond();
        Assert.True(Game.Click("SpinBtn"));
        PlayerLoop.Run(0.5f);
        long goldWon = Gold - gold;
        long diamondsWon = long.Parse(Data.disDiamond);
        // A click while the wheel turns draws no second prize.
        Assert.True(Game.Click("SpinBtn"));
        Assert.Equal((goldWon, diamondsWon), (Gold - gold, long.Parse(Data.disDiamond)));

        // Gold prizes are 500, 1000 or 2000 seconds of gold; diamonds 10, 50 or 100.
        float angle = goldWon == (long)(rate * 500) && diamondsWon == 0 ? 240
            : goldWon == (long)(rate * 1000) && diamondsWon == 0 ? 120
            : goldWon == (long)(rate * 2000) && diamondsWon == 0 ? 0
            : diamondsWon == 10 ? 300 : diamondsWon == 50 ? 180 : diamondsWon == 100 ? 60 : -1;
        Assert.NotEqual(-1, angle);
        PlayerLoop.Run(5);
        Transform pointer = GameObject.Find("RotaryTable").transform;
        // Five seconds after the spin, the wheel rests within 0.1° of the prize's angle about z.
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 0, angle), pointer.localRotation) < 0.1f);
        Assert.True(Effect("RTGoldPSPoint", diamondsWon == 0 ? 0 : 1).isPlaying);
        Assert.False(Effect("RTGoldPSPoint", diamondsWon == 0 ? 1 : 0).isPlaying);
    }

    [Fact]
    public void DoubleOfferStartsABoostThatEndsAndTheNextOfferComes()
    {
        Start();
        // The speed offer appears between 199 s and 201 s after the start.
        PlayerLoop.Run(199);
        Assert.False(Active("DoubleSpeed"));
        PlayerLoop.Run(2);
        Assert.True(Active("DoubleSpeed"));
        Assert.False(Active("DoubleGold"));

        Assert.True(Game.Click("DoubleSpeed"));
        Assert.True(Game.Click("ConfirmBtn"));
        Assert.True(OnTop("MainPanel"));
        // Accepting doubles the agent speed from 3 to 6 and shows the "jiasu" object.
        Assert.Equal(6, Data.agentSpeed);
        Assert.True(Active("jiasu"));
        // The boost still holds 118 s after it was accepted and has ended by 121 s; ending it also
        // removes the offer.
        PlayerLoop.Run(118);
        Assert.Equal(6, Data.agentSpeed);
        PlayerLoop.Run(3);
        Assert.Equal(3, Data.agentSpeed);
        Assert.False(Active("jiasu"));
        Assert.False(Active("DoubleSpeed"));

        // The next offer comes about 200 s later, and this time it is the gold one.
        PlayerLoop.Run(201);
        Assert.True(Active("DoubleGold"));
        Game.Click("DoubleGold");
        Game.Click("ConfirmBtn");
        Assert.True(Data.isDoubleGold);
        // The gold boost ends within 121 s as well.
        PlayerLoop.Run(121);
        Assert.False(Data.isDoubleGold);
    }

    [Fact]
    public void OfflineRevenueShowsAndPaysTheGoldOfTheManagersTime()
    {
        // Away two hours; the first manager level keeps 100 minutes; 60 gold per 12 s service.
        Saved(() => PlayerPrefs.SetString("QuitTime", DateTime.Now.AddHours(-2).Ticks.ToString()));
        Start();
        PlayerLoop.Run(3);
        Assert.True(OnTop("OfflineRevenuePanel"));
        // 100 minutes is 6000 s. At 60 gold per 12 s that is 5 gold/s × 6000 = 30000, shown as
        // "30K".
        Assert.Equal("30K", Text("ORText"));

        Assert.True(Game.Click("ORGoldBtn"));
        // The starting 2000 plus the 30000 of revenue gives 32000.
        Assert.Equal(32000, Gold);
        Assert.True(Effect("MainGoldPSPoint", 0).isPlaying);
        // Collecting closes the panel: the revenue is paid once and the main panel takes clicks.
        Assert.False(Game.Click("ORGoldBtn"));
        Assert.Equal(32000, Gold);
        Assert.True(OnTop("MainPanel"));
    }
}
