/*
 * Starts the game fresh and again after a restart, driving it only through the shared GameTest
 * helpers. Each test clicks buttons, steps the player loop, then reads labels, saved values and
 * scene objects. Together they check what the first screen shows and which purchases persist
 * across a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheMainPanelWithTheFirstLevelsAndSendsCustomersIn()
    {
        Start();
        // Stepping the loop first lets the loading screen fade out and the customers arrive before
        // anything is read.
        PlayerLoop.Run(3);

        Assert.True(OnTop("MainPanel"));
        Assert.Equal(0, GameObject.Find("Loading").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(("1", "100"), (Text("PriceLevel"), Text("PriceGiveGold")));
        Assert.Equal(("1", "150"), (Text("SpeedLevel"), Text("SpeedGiveGold")));
        Assert.Equal(("1", "300"), (Text("DeviceLevel"), Text("DeviceGiveGold")));
        Assert.Equal("2K", Text("Gold"));
        // One customer for each of the three waiting places came in at once and is past the gate.
        HaveColtherCustomer[] customers = Object.FindObjectsOfType<HaveColtherCustomer>();
        Assert.True(customers.Length >= 3);
        Assert.True(customers.Count(c => c.transform.position.z > -14) >= 3);
        Assert.Equal("3", GameObject.Find("DoorMax").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void ProgressSurvivesARestartAndSavedDevicesArePlacedSilently()
    {
        Start();
        PlayerLoop.Run(3);
        Game.Click("PriceBtn");
        Game.Click("DeviceBtn");
        Game.Click("DeviceBtn");
        Game.Click("SignInRewardsBtn");
        Game.Click("SignInCurrentDay");
        // One frame lets the displayed gold catch up with the purchases and the sign-in reward
        // before it is captured for comparison after the restart.
        PlayerLoop.Frame();
        string gold = Data.disGold;

        Restart();
        LoadProject loadPro = GameObject.Find("ProjectPoint").GetComponent<LoadProject>();
        // This is checked before the loop runs: the rebuilt devices must not have started the
        // upgrade sound.
        Assert.False(Data.UpProjectAudio.isPlaying);
        PlayerLoop.Run(3);

        Assert.Equal(gold, Data.disGold);
        Assert.Equal("10", Data.disDiamond);
        Assert.Equal(("2", "200"), (Text("PriceLevel"), Text("PriceGiveGold")));
        Assert.Equal(("3", "1.5K"), (Text("DeviceLevel"), Text("DeviceGiveGold")));
        // Two device purchases from level 1 fill the first three places in this order, so the
        // fourth place stays empty.
        Assert.Equal(new[] { "1001", "2001", "1002" }, loadPro.points.Take(3).Select(p => p.GetChild(0).GetChild(1).name));
        Assert.Equal(0, loadPro.points[3].childCount);
    }
}
