/*
 * Builds a playable world out of code. Start resets the player loop, registers the prefabs under
 * Resources paths, builds the live scene and then runs one frame. The scene holds the fixed places
 * that scripts find by name, and the prefabs are what those scripts later Instantiate through
 * Resources.Load and UIManager. Click and Tap queue an input press and advance one frame so that
 * listeners run, while Show and Status only read the Text and TextMesh values of active objects.
 * Make, Box, Prefab, Panel and Btn are the builders that the sections share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game: makes in code the scene objects and prefabs that the
/// scripts look up (there are no engine scene files), runs the frames and turns names into clicks.
/// </summary>
public static class Game
{
    /// <summary>
    /// Loads the saved progress, builds the scene and runs the first frame, in which GameRoot starts.
    /// </summary>
    public static void Start()
    {
        PlayerLoop.Reset();
        RegisterPrefabs();
        BuildScene();
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Clicks the active button of that name that takes clicks, in the next frame.
    /// </summary>
    public static bool Click(string name)
    {
        // Prefabs leave the scene when they are registered, so only buttons on built or
        // instantiated objects can match. Names such as ConfirmBtn repeat across panels, and
        // FirstOrDefault keeps whichever comes first in the order FindObjectsOfType returns.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.TakesClicks);
        if (button == null)
            return false;
        Input.Press(button);
        PlayerLoop.Frame();
        // True means only that a button was pressed, not that any listener changed something.
        return true;
    }

    /// <summary>
    /// Taps the game view, away from any button.
    /// </summary>
    public static void Tap()
    {
        Input.Press();
        PlayerLoop.Frame();
    }

    /// <summary>
    /// The texts under an active object, a line each.
    /// </summary>
    public static string Show(string name)
    {
        GameObject obj = GameObject.Find(name);
        if (obj == null)
            return "no active object " + name;
        // Text lines come first and TextMesh lines after them, so the order follows component type
        // rather than the hierarchy; an object with neither gives an empty string.
        IEnumerable<string> texts = obj.GetComponentsInChildren<Text>().Select(t => t.name + ": " + t.text)
            .Concat(obj.GetComponentsInChildren<TextMesh>().Select(t => t.name + ": " + t.text));
        return string.Join(Environment.NewLine, texts);
    }

    public static string Status()
    {
        // Gold and Diamond are children of the MainPanel prefab, so this needs an active MainPanel
        // instance. If Find returns null, the GetComponent call throws NullReferenceException.
        return "Gold: " + GameObject.Find("Gold").GetComponent<Text>().text
            + "  Diamond: " + GameObject.Find("Diamond").GetComponent<Text>().text;
    }

    // ---------------------------------------------------------------- scene

    static void BuildScene()
    {
        GameObject camera = Make("Main Camera", null, new Vector3(0, 10, -30), typeof(Camera), typeof(AudioSource));
        // Tagged so that Camera.main finds this camera.
        camera.tag = "MainCamera";
        Make("Directional Light", null, new Vector3(0, 20, 0), typeof(AudioSource));
        Make("UICanvas", null, Vector3.zero, typeof(AudioSource));

        // The way in: the door, the gate where customers queue, the locker room.
        Make("DoorMax", null, new Vector3(-2, 3, -20), typeof(TextMesh));
        Make("DoorCurrent", null, new Vector3(2, 3, -20), typeof(TextMesh));
        Make("BirthPoint", null, new Vector3(0, 0, -20), typeof(ClonePrefab));
        // The Gate sits on the path between BirthPoint (z -20) and LockerRoom (z -10), with a 4 by
        // 2 by 1 box collider and the Gate tag.
        Box(Make("Gate", null, new Vector3(0, 0, -14), typeof(ISGate)), new Vector3(4, 2, 1)).tag = "Gate";
        Make("LockerRoom", null, new Vector3(0, 0, -10), typeof(AudioSource));

        // The sauna: its door "SRPoint" holds the twelve seats; the shower holds the helper.
        GameObject door = Box(Make("SRPoint", null, new Vector3(-6, 0, 0)), new Vector3(1, 2, 14));
        // Twelve seats are made as children of SRPoint, in three rows of four. Seat i sits at x =
        // -10 - 2*(i%4), z = -4 + 2*(i/4), so Seat1 is at (-10, 0, -4), Seat6 at (-12, 0, -2) and
        // Seat12 at (-16, 0, 0). LoadProject counts these children, adds one ShowerRoomPoint entry
        // per seat and shows 12 in SaunaRoomMax.
        for (int i = 0; i < 12; i++)
            Make("Seat" + (i + 1), door, new Vector3(-10 - 2 * (i % 4), 0, -4 + 2 * (i / 4)));
        GameObject shower = Make("ShowerRoomPoint", null, new Vector3(-12, 0, 2));
        Make("LadyBird", shower, new Vector3(-11, 0, 2)).SetActive(false);
        Make("SaunaRoomMax", null, new Vector3(-12, 3, -6), typeof(Text));
        Make("SaunaRoomCurrent", null, new Vector3(-10, 3, -6), typeof(Text));

        // The way out: the exit band, then the end point where dressed customers leave.
        Box(Make("Exit", null, new Vector3(0, 0, 8)), new Vector3(40, 2, 2)).tag = "Exit";
        Make("EndPoint", null, new Vector3(4, 0, 12));

        foreach (string effect in new[] { "changing1", "changing2", "shuiwu1", "shuiwu2", "jiasu", "sashui", "zhengqi" })
            Make(effect, null, Vector3.zero, typeof(ParticleSystem));

        // The places for devices, made before LoadProject, which reads them in Awake.
        GameObject projectPoint = Make("ProjectPoint", null, new Vector3(12, 0, 0), typeof(AudioSource));
        // Six places form two columns of three. Place i sits at x = 12 + 4*(i/3), z = -4 +
        // 4*(i%3), so Place1 is at (12, 0, -4), Place3 at (12, 0, 4) and Place4 at (16, 0, -4).
        // LoadProjectPrefab fills the first place without a child, so no more than six devices can
        // be placed.
        for (int i = 0; i < 6; i++)
            Make("Place" + (i + 1), projectPoint, new Vector3(12 + 4 * (i / 3), 0, -4 + 4 * (i % 3)));
        projectPoint.AddComponent<LoadProject>();

        // The drink bottle drifts inside four walls of the game view.
        GameObject wall = Make("Wall", null, Vector3.zero, typeof(DrinkMoveTime));
        // The four walls bound a 1000 by 600 area around the origin. The top and bottom walls sit
        // at y = ±300 and are 1000 wide; the side walls sit at x = ±500 and are 600 high; all are
        // 20 thick.
        Box2D(Make("UpWall", wall, new Vector3(0, 300, 0)), new Vector3(1000, 20, 0)).tag = "wall";
        Box2D(Make("DownWall", wall, new Vector3(0, -300, 0)), new Vector3(1000, 20, 0)).tag = "wall";
        Box2D(Make("LeftWall", wall, new Vector3(-500, 0, 0)), new Vector3(20, 600, 0)).tag = "wall";
        Box2D(Make("RightWall", wall, new Vector3(500, 0, 0)), new Vector3(20, 600, 0)).tag = "wall";
        Make("DrinkAngles", null, Vector3.zero);
        // The bottle is made with a RectTransform and parented directly rather than through Make,
        // so its position stays as constructed.
        GameObject bottle = new GameObject("DrinkBottle", typeof(RectTransform));
        bottle.transform.parent = wall.transform;
        Box2D(bottle, new Vector3(60, 60, 0));
        bottle.AddComponent<DrinkBottle>().speed = 200;
        // The bottle's click goes to the Wall's DrinkMoveTime, which makes the bottle clickable by
        // the name DrinkBottle.
        bottle.AddComponent<Button>().onClick.AddListener(wall.GetComponent<DrinkMoveTime>().OnClickDrinkGold);
        Make("DrinkBottleText", bottle, Vector3.zero, typeof(Text));

        Make("OfflineTimeManager", null, Vector3.zero, typeof(OfflineTimeManager));
        Make("GameRoot", null, Vector3.zero, typeof(GameRoot));
    }

    // ---------------------------------------------------------------- prefabs

    static void RegisterPrefabs()
    {
        // One controller object is shared by all eleven animated prefabs: the ten customers A1 to
        // E2 and ToolMan.
        RuntimeAnimatorController controller = CustomerController();
        foreach (string letter in new[] { "A", "B", "C", "D", "E" })
        {
            // Undressed customers use paths such as Customers/A1 and dressed ones Customers/A2.
            // Only the undressed prefab carries the Holder with the gold reward parts.
            GameObject undressed = Customer("Customers/" + letter + "1", controller);
            GameObject holder = Make("Holder", undressed, Vector3.zero);
            Make("GoldEffect", holder, Vector3.zero, typeof(ParticleSystem)).SetActive(false);
            GameObject goldPoint = Make("GetGoldPoint", holder, new Vector3(0, 2, 0));
            Make("GetGoldText", goldPoint, new Vector3(0, 2, 0), typeof(TextMesh));
            goldPoint.SetActive(false);
            undressed.AddComponent<NoColtherCustomer>();

            Customer("Customers/" + letter + "2", controller).AddComponent<HaveColtherCustomer>();
        }
        // ToolMan is an inactive prefab with only an Animator; it has no collider, tag or
        // NavMeshAgent.
        Prefab("Customers/ToolMan", false).AddComponent<Animator>().runtimeAnimatorController = controller;

        foreach (string id in new[] { "1001", "1002", "1003", "2001", "2002", "2003" })
        {
            // Each device prefab is active, with a unit box collider and the Project tag. Its
            // child named after its id holds the service, so device 1001 has a child named 1001.
            GameObject device = Box(Prefab("Project/" + id, true), Vector3.one);
            device.tag = "Project";
            Make("StandPoint", device, new Vector3(-1.5f, 0, 0));
            GameObject service = Make(id, device, Vector3.zero);
            // Only ids starting with 1 (1001 to 1003) get an inactive WaterRipple effect.
            if (id.StartsWith("1"))
                Make("WaterRipple", service, Vector3.zero, typeof(ParticleSystem)).SetActive(false);
        }

        MainPanelPrefab();
        CustomerPanelPrefab();

        BasePanel or = Panel(UIPanelType.OfflineRevenuePanel, true);
        Make("ORText", or.gameObject, Vector3.zero, typeof(Text));
        // Listeners are added in this order: the reward, the gold effect, then closing.
        // DefaultData.Instance is read when the button is clicked, not when the prefab is built.
        Btn("ORGoldBtn", or.gameObject, () => DefaultData.Instance.btnClick.OnClickORGold(), or.OnDisGoldPSClick, or.OnCloseDoubleClick);

        // Loading has no CloseButton, and its text starts as Loading.
        Make("LoadingText", Panel(UIPanelType.Loading, false).gameObject, Vector3.zero, typeof(Text)).GetComponent<Text>().text = "Loading";

        SignInRewardsPanelPrefab();

        BasePanel up = Panel(UIPanelType.UpgradePanel, true);
        foreach (string text in new[] { "UGetGold", "CurrentLevel", "NextLevel" })
            Make(text, up.gameObject, Vector3.zero, typeof(Text));
        Btn("UGetGoldBtn", up.gameObject, () => DefaultData.Instance.upgrade.OnClickGetGold(), up.OnDisGoldPSClick, up.OnCloseDoubleClick);

        BasePanel set = Panel(UIPanelType.SetUpPanel, true);
        SetUp setUp = set.gameObject.AddComponent<SetUp>();
        Btn("MusicBtn", set.gameObject, setUp.OnClickMusicBtn).gameObject.AddComponent<Image>();
        Btn("SoundEffectBtn", set.gameObject, setUp.OnClickSoundEffectBtn).gameObject.AddComponent<Image>();
        Btn("PrivacyPolicyBtn", set.gameObject, setUp.OnClickPrivacyPolicyBtn);
        Btn("UserAgreementBtn", set.gameObject, setUp.OnClickUserAgreementBtn);

        BasePanel rt = Panel(UIPanelType.RotaryTablePanel, true);
        Make("RotaryTable", rt.gameObject, Vector3.zero);
        CurrencyPoint("RTGoldPSPoint", rt.gameObject);
        // The RotaryTable component lives on the panel itself, and SpinBtn calls its handler;
        // RTGoldPSPoint gives the panel a gold effect and a diamond effect.
        Btn("SpinBtn", rt.gameObject, rt.gameObject.AddComponent<RotaryTable>().OnRotaryTableBtnClick);

        BasePanel ds = Panel(UIPanelType.DoubleSpeedPanel, true);
        // Three panels each have a ConfirmBtn, so which one Game.Click reaches depends on which
        // panel instances are active.
        Btn("ConfirmBtn", ds.gameObject, () => DefaultData.Instance.btnClick.OnClickDoubleSpeed(), ds.OnCloseDoubleClick);
        BasePanel dg = Panel(UIPanelType.DoubleGoldPanel, true);
        Btn("ConfirmBtn", dg.gameObject, () => DefaultData.Instance.btnClick.OnClickDoubleGold(), dg.OnCloseDoubleClick);
        BasePanel de = Panel(UIPanelType.DoubleExpPanel, true);
        Btn("ConfirmBtn", de.gameObject, () => DefaultData.Instance.btnClick.OnClickDoubleExp(), de.OnCloseDoubleClick);

        Make("PolicyText", Panel(UIPanelType.PrivacyPolicy, true).gameObject, Vector3.zero, typeof(Text));
        Make("AgreementText", Panel(UIPanelType.UserAgreement, true).gameObject, Vector3.zero, typeof(Text));
    }

    static void MainPanelPrefab()
    {
        // MainPanel is built without a CloseButton. ButtonClick and Upgrade sit on the panel
        // object beside MainPanel, and their handlers are wired to the buttons below.
        BasePanel basePanel = Panel(UIPanelType.MainPanel, false);
        GameObject panel = basePanel.gameObject;
        MainPanel main = panel.AddComponent<MainPanel>();
        ButtonClick click = panel.AddComponent<ButtonClick>();
        Upgrade upgrade = panel.AddComponent<Upgrade>();
        // These nine texts include Gold and Diamond, which Status reads.
        foreach (string text in new[] { "Gold", "Diamond", "PriceLevel", "PriceGiveGold", "SpeedLevel", "SpeedGiveGold", "DeviceLevel", "DeviceGiveGold", "UpgradeLevel" })
            Make(text, panel, Vector3.zero, typeof(Text));
        Btn("PriceBtn", panel, click.OnClickPriceBtn).gameObject.AddComponent<Image>();
        Btn("SpeedBtn", panel, click.OnClickSpeedBtn).gameObject.AddComponent<Image>();
        Btn("DeviceBtn", panel, click.OnClickDeviceBtn).gameObject.AddComponent<Image>();
        foreach (string flow in new[] { "PFlow", "SFlow", "DFlow" })
            Make(flow, panel, Vector3.zero);
        Btn("DoubleSpeed", panel, main.OnClickDoubleSpeedPanel).gameObject.AddComponent<Animator>();
        Btn("DoubleGold", panel, main.OnClickDoubleGoldBtn).gameObject.AddComponent<Animator>();
        Btn("DoubleExp", panel, main.OnClickDoubleExpBtn).gameObject.AddComponent<Animator>();
        // The Upgrade button both opens the UpgradePanel and calls Upgrade.OnClickUpgradeBtn; the
        // listeners are added in that order.
        Btn("Upgrade", panel, main.OnClickUpgradePanel, upgrade.OnClickUpgradeBtn);
        Make("UpgradeSlider", panel, Vector3.zero, typeof(Slider));
        CurrencyPoint("MainGoldPSPoint", panel);
        Btn("CustomerBtn", panel, main.OnClickCustomerPanel);
        Btn("OfflineRevenueBtn", panel, main.OnClickOfflineRevenuePanel);
        Btn("SignInRewardsBtn", panel, main.OnClickSignInRewardsPanel);
        Btn("SetUpBtn", panel, main.OnClickSetUpPanel);
        Btn("RotaryTableBtn", panel, main.OnClickRotaryTablePanel);
    }

    static void CustomerPanelPrefab()
    {
        GameObject panel = Panel(UIPanelType.CustomerPanel, true).gameObject;
        CustomerBtnClick click = panel.AddComponent<CustomerBtnClick>();
        // The SaunaRoom form is named by the enum. CustomerManager.GetUICustomerForm finds it
        // under the CustomerPanel instance, which UIManager names after its type, and activates
        // it.
        Make(UICustomerType.SaunaRoom.ToString(), panel, Vector3.zero).SetActive(false);
        foreach (string text in new[] { "WNExtra", "WNGiveGold", "SCExtraPeople", "SCGiveGold", "DExtraPrice", "DGiveGold",
            "ACExtraSpeed", "ACGiveGold", "SRExtraPrice", "SRGiveGold", "MPromptTime", "MGiveGold",
            "DIDGoldAdd", "DIDName", "RLevel", "RID", "CurRPI", "NextRPI", "RGiveGold" })
            Make(text, panel, Vector3.zero, typeof(Text));
        Btn("WNBtn", panel, click.OnClickWNBtn).gameObject.AddComponent<Image>();
        Btn("SCBtn", panel, click.OnClickSCBtn).gameObject.AddComponent<Image>();
        Btn("DBtn", panel, click.OnClickDBtn).gameObject.AddComponent<Image>();
        Btn("ACBtn", panel, click.OnClickACBtn).gameObject.AddComponent<Image>();
        Btn("SRBtn", panel, click.OnClickSRBtn).gameObject.AddComponent<Image>();
        Btn("MBtn", panel, click.OnClickMBtn).gameObject.AddComponent<Image>();
    }

    static void SignInRewardsPanelPrefab()
    {
        GameObject panel = Panel(UIPanelType.SignInRewardsPanel, true).gameObject;
        SignInRewards signIn = panel.AddComponent<SignInRewards>();
        // Each day's child is named so that GameObject.Find reaches the Text with its diamonds.
        GameObject diamondText = Make("DiamondText", panel, Vector3.zero);
        // Day(n) shows diamonds[n - 1], so Day1 shows 10 and Day7 shows 100.
        int[] diamonds = { 10, 20, 30, 40, 50, 60, 100 };
        for (int day = 0; day < 7; day++)
            Make("Day" + (day + 1), diamondText, Vector3.zero, typeof(Text)).GetComponent<Text>().text = diamonds[day].ToString();
        GameObject diamondImage = Make("DiamondImage", panel, Vector3.zero);
        for (int day = 0; day < 7; day++)
        {
            GameObject cell = Make("Cell" + (day + 1), diamondImage, Vector3.zero);
            foreach (string part in new[] { "Frame", "Current", "Gem", "Claimed" })
                Make(part, cell, Vector3.zero);
        }
        Btn("SignInCurrentDay", panel, signIn.OnBtnGetRewardClick);
        CurrencyPoint("SignInGoldPSPoint", panel);
    }

    static RuntimeAnimatorController CustomerController()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController { defaultState = "walk" };
        c.states.Add(new AnimatorState { name = "walk" });
        c.states.Add(new AnimatorState { name = "service1", length = 2 });
        c.states.Add(new AnimatorState { name = "service2", length = 2 });
        // Entering sauna sends PlaySweat, and entering watering sends PlaySE, to the customer's
        // MonoBehaviours.
        c.states.Add(new AnimatorState { name = "sauna", length = 2, call = "PlaySweat" });
        c.states.Add(new AnimatorState { name = "watering", length = 3, call = "PlaySE" });
        c.states.Add(new AnimatorState { name = "waiting" });
        c.states.Add(new AnimatorState { name = "work" });
        // No transition leaves cheer on value 0, so cheer plays for its length of 2 and then moves
        // to walk through next; at Animator speed 1 this takes 2 seconds.
        c.states.Add(new AnimatorState { name = "cheer", length = 2, next = "walk" });
        // Index 0 is null and the loop skips it, so byValue[v] is the state for customer = v. For
        // example, setting customer to 3 enters sauna from any state.
        string[] byValue = { null, "service1", "service2", "sauna", "watering", "waiting", "work" };
        for (int value = 1; value < byValue.Length; value++)
            c.transitions.Add(new AnimatorTransition { parameter = "customer", value = value, to = byValue[value] });
        // Setting customer back to 0 sends the service states to cheer and the resting states
        // straight to walk. Transitions are checked in list order, and one that targets the
        // current state is skipped, so holding a value does not restart its state.
        foreach (string service in new[] { "service1", "service2", "watering" })
            c.transitions.Add(new AnimatorTransition { from = service, parameter = "customer", value = 0, to = "cheer" });
        foreach (string rest in new[] { "sauna", "waiting", "work" })
            c.transitions.Add(new AnimatorTransition { from = rest, parameter = "customer", value = 0, to = "walk" });
        return c;
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Make(string name, GameObject parent, Vector3 position, params Type[] components)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
            obj.transform.parent = parent.transform;
        // The position is set after parenting, so it is the world position whatever the parent is.
        obj.transform.position = position;
        foreach (Type type in components)
            obj.AddComponent(type);
        return obj;
    }

    static GameObject Box(GameObject obj, Vector3 size)
    {
        obj.AddComponent<Collider>().size = size;
        return obj;
    }

    static GameObject Box2D(GameObject obj, Vector3 size)
    {
        obj.AddComponent<Collider2D>().size = size;
        return obj;
    }

    static GameObject Prefab(string path, bool active)
    {
        // The object takes the last part of the path as its name: Customers/A1 gives A1. A path
        // without / keeps the whole string, because LastIndexOf gives -1.
        GameObject obj = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Resources.Register(path, obj);
        // The active flag is set after Register, which leaves customers and ToolMan inactive and
        // panels and devices active.
        obj.SetActive(active);
        return obj;
    }

    static GameObject Customer(string path, RuntimeAnimatorController controller)
    {
        GameObject customer = Box(Prefab(path, false), new Vector3(1, 2, 1));
        customer.tag = "Customer";
        customer.AddComponent<Animator>().runtimeAnimatorController = controller;
        customer.AddComponent<NavMeshAgent>();
        return customer;
    }

    /// <summary>
    /// A panel prefab with its BasePanel; every panel but MainPanel and Loading has a CloseButton.
    /// </summary>
    static BasePanel Panel(UIPanelType type, bool closable)
    {
        // UIManager loads each panel by the path that its UIPanelType resource lists, so those
        // paths must be UIPanel/ followed by the type name, for example UIPanel/CustomerPanel.
        GameObject panel = Prefab("UIPanel/" + type, true);
        panel.AddComponent<CanvasGroup>();
        BasePanel basePanel = panel.AddComponent<BasePanel>();
        if (closable)
            Btn("CloseButton", panel, basePanel.OnClosebtnClick);
        return basePanel;
    }

    static Button Btn(string name, GameObject parent, params UnityAction[] listeners)
    {
        Button button = Make(name, parent, Vector3.zero, typeof(Button)).GetComponent<Button>();
        foreach (UnityAction listener in listeners)
            button.onClick.AddListener(listener);
        return button;
    }

    /// <summary>
    /// A reward effect point: child 0 the gold effect, child 1 the diamond one.
    /// </summary>
    static void CurrencyPoint(string name, GameObject parent)
    {
        // GoldPS is made before DiamondPS so that they are children 0 and 1, which
        // UICurrencyCollect.OnClickPS chooses between by isGold.
        GameObject point = Make(name, parent, Vector3.zero, typeof(UICurrencyCollect));
        Make("GoldPS", point, Vector3.zero, typeof(ParticleSystem));
        Make("DiamondPS", point, Vector3.zero, typeof(ParticleSystem));
    }
}
