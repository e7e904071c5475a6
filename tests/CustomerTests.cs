using System.Linq;
using UnityEngine;
using Xunit;

public class CustomerTests : GameTest
{
    /// <summary>
    /// Looked up again on every read, so it always returns the LoadProject of the game most
    /// recently started.
    /// </summary>
    static LoadProject LoadPro => GameObject.Find("ProjectPoint").GetComponent<LoadProject>();

    [Fact]
    public void ACustomerServedAtADevicePaysGainsExpFreesTheSpotAndReturnsToThePool()
    {
        Start();
        // With the sauna full, the first customer through the gate takes the device's spot.
        Transform device = LoadPro.points[0].GetChild(0);
        // Taking the shower room out of the free spots leaves the device as the only spot a
        // customer can be sent to.
        LoadPro.listProject.RemoveAll(p => p == LoadPro.ShowerRoomPoint);
        NoColtherCustomer customer = null;
        // The assignment inside the lambda keeps the found customer for the checks that follow;
        // RunUntil fails the test if none arrives within 30 s of game time.
        RunUntil(() => (customer = Object.FindObjectsOfType<NoColtherCustomer>().FirstOrDefault(c => c.project == device)) != null, 30, "a customer at the device");
        Assert.True(customer.WaterRipple.activeSelf);
        // A taken spot stays out of listProject until the service ends.
        Assert.DoesNotContain(device, LoadPro.listProject);
        // The others queue at the gate while no spot is free.
        Assert.Contains(Object.FindObjectsOfType<HaveColtherCustomer>(), c => c.isToGate && c.c_Agent.isStopped);

        long gold = Gold;
        RunUntil(() => Gold != gold, 15, "the service pays");
        // GoldData: price gold 60 + drinks 5 + the sauna share of the last payout (1 / 12 s * 0.1).
        Assert.Equal(gold + 65, Gold);
        Assert.Contains(device, LoadPro.listProject);
        Assert.False(customer.WaterRipple.activeSelf);
        // The cheer shows the gold and plays its sound once.
        RunUntil(() => customer.getGoldPoint.activeSelf, 5, "the gold shows");
        // Clearing the flag means that a true on the next frame would show the sound was started a
        // second time.
        Data.GetGoldAudio.isPlaying = false;
        PlayerLoop.Frame();
        Assert.False(Data.GetGoldAudio.isPlaying);

        RunUntil(() => !customer.gameObject.activeSelf, 20, "the customer leaves");
        Assert.Equal(1, Data.Exp);
        Assert.Equal(1, PlayerPrefs.GetInt("Exp"));
        // The pool hands back this same object under the customer's name, so the customer was
        // returned to it rather than destroyed.
        Assert.Same(customer.gameObject, ObjectPool.GetInstance().GetObj("Customers/", customer.name));
    }

    [Fact]
    public void SaunaCustomersAreCountedInAndOutAndTheWateringPays()
    {
        Start();
        // With the device taken, only the sauna serves: its watering is what pays.
        LoadPro.listProject.Remove(LoadPro.points[0].GetChild(0));
        Data.GetDoubleExp();
        ParticleSystem steam = GameObject.Find("zhengqi").GetComponent<ParticleSystem>();
        ParticleSystem watering = Data.sePreWatering;
        int most = 0;
        bool left = false, ladyShown = false;
        long gold = Gold;
        // Steps one frame at a time so that the count can be checked against the customers in
        // every single frame of the 45 s.
        for (float t = 0; t < 45; t += PlayerLoop.deltaTime)
        {
            // The count from before the frame shows whether a customer left the sauna during it.
            int before = LoadPro.SRCurrent;
            PlayerLoop.Frame();
            NoColtherCustomer[] inSauna = Object.FindObjectsOfType<NoColtherCustomer>().Where(c => c.isSR).ToArray();
            // The sauna counter must match the customers flagged isSR, and its label must show the
            // same number.
            Assert.Equal(inSauna.Length, LoadPro.SRCurrent);
            Assert.Equal(LoadPro.SRCurrent.ToString(), LoadPro.saunaRoomCurrent.text);
            most = System.Math.Max(most, LoadPro.SRCurrent);
            left |= LoadPro.SRCurrent < before;
            ladyShown |= LoadPro.ShowerRoomPoint.GetChild(0).gameObject.activeSelf;
        }
        Assert.True(most > 0);
        Assert.True(left);
        Assert.True(ladyShown);
        Assert.True(steam.isPlaying);
        Assert.True(watering.isPlaying);
        Assert.True(Gold > gold);
        // Double exp is saved as it is gained.
        Assert.True(Data.Exp > 0);
        Assert.Equal(Data.Exp, PlayerPrefs.GetInt("Exp"));
    }

    [Fact]
    public void FourTapsWithinTwoSecondsSpeedCustomersUpUntilTheTapsStop()
    {
        Start();
        PlayerLoop.Run(8);
        NoColtherCustomer customer = Object.FindObjectsOfType<NoColtherCustomer>().First();
        // A press on a button refreshes the window but is not counted.
        Game.Tap();
        Game.Tap();
        Game.Tap();
        Game.Click("SetUpBtn");
        PlayerLoop.Frame();
        Assert.Equal(Data.agentSpeed, customer.c_Agent.speed);
        // The fourth counted tap within the window sets agent speed 6 and animation speed 4.
        Game.Tap();
        PlayerLoop.Frame();
        Assert.Equal((6f, 4f), (customer.c_Agent.speed, customer._ani.speed));

        // After 2.1 s without taps the window has passed, and both speeds return to DefaultData's
        // values.
        PlayerLoop.Run(2.1f);
        Assert.Equal((Data.agentSpeed, Data.aniSpeed), (customer.c_Agent.speed, customer._ani.speed));
    }

    [Fact]
    public void DrinkBottleBouncesAndItsTapAddsTheBonusToTheGoldOfTheMoment()
    {
        Start();
        // The bottle is still hidden at 299 s and has appeared by 300.5 s.
        PlayerLoop.Run(299);
        Assert.False(Active("DrinkBottle"));
        PlayerLoop.Run(1.5f);
        Assert.True(Active("DrinkBottle"));
        // 4110 seconds of gold: 60 gold per 12 s service.
        Assert.Equal(Data.TextDisplay("20550"), Text("DrinkBottleText"));

        Transform bottle = GameObject.Find("DrinkBottle").transform;
        Transform heading = GameObject.Find("DrinkAngles").transform;
        float x = bottle.position.x;
        // heading.right.x turns negative once the bottle's heading points left, that is, when it
        // has bounced.
        RunUntil(() => heading.right.x < 0, 5, "the bottle turns at the right wall");
        Assert.True(bottle.position.x > x);
        float turnedAt = bottle.position.x;
        PlayerLoop.Run(0.5f);
        // Half a second after the turn, the bottle has moved back left of where it turned.
        Assert.True(bottle.position.x < turnedAt);

        Assert.True(Game.Click("PriceBtn"));
        long gold = Gold;
        Assert.True(Game.Click("DrinkBottle"));
        // The bonus is added in full, 20550 on top of the gold at the moment of the tap, and the
        // bottle is then removed.
        Assert.Equal(gold + 20550, Gold);
        Assert.False(Active("DrinkBottle"));
    }
}
