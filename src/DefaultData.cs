/*
 * Holds the shared game state and the upgrade tables, which the constructor loads once from a JSON
 * resource. The constructor also finds scene objects by name, so first use of Instance must come
 * after those objects exist and after ButtonClick's Awake. Each Get*Data method takes a level.
 * Below the table's last row it saves that level to PlayerPrefs and copies that row's next-upgrade
 * price and effect into fields and labels on ButtonClick, CustomerBtnClick or Upgrade. Gold and
 * diamonds live as decimal strings that are re-parsed on each change and abbreviated for display
 * by TextDisplay.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
/*
 * 负责游戏里面数据封装，为其他脚本提供数据支持
 * 
 */

//价格升级下金币模型
public class PriceItem
{
    /// <summary>
    /// Numbers stay strings here: GetPriceData parses GetGold with Convert.ToInt64 and uses
    /// GiveGold directly as the button's price string.
    /// </summary>
    public string Level { get; set; }
    public string GiveGold { get; set; }
    public string GetGold { get; set; }
}
//速度升级下金币模型
public class SpeedItem
{
    public string Level { get; set; }
    public string GiveGold { get; set; }
    /// <summary>
    /// Parsed with the invariant culture, so the JSON uses a decimal point whatever the device
    /// locale.
    /// </summary>
    public string GetGoldTime { get; set; }
    public string GetSpeed { get; set; }
}
//换设备升级下金币模型
public class DeviceItem
{
    public string Level { get; set; }
    public string GiveGold { get; set; }
    public string DeviceID { get; set; }
}
//等待的顾客数升级下金币模型
public class WaitNumberItem
{
    public int Level { get; set; }
    public int WaitNumber { get; set; }
    public int GiveGold { get; set; }
}
//招揽等待的顾客数升级下金币模型
public class SolicitCustomersItem
{
    public int Level { get; set; }
    public int SolicitCustomers { get; set; }
    public int GiveGold { get; set; }
}
//饮品升级下gold
public class DrinksItem
{
    public int Level { get; set; }
    public int ExtraPrice { get; set; }
    public int GiveGold { get; set; }
}
//空调升级下gold
public class AirConditionerItem
{
    public int Level { get; set; }
    /// <summary>
    /// A fraction: 0.5 is shown as "50%" and multiplies aniSpeed by 1.5.
    /// </summary>
    public double ExtraSpeed { get; set; }
    public int GiveGold { get; set; }
}
//桑拿房升级下gold
public class SaunaRoomItem
{
    public int Level { get; set; }
    public double PriceIncrease { get; set; }
    public int GiveGold { get; set; }
}
//服务员升级下
public class ManagerItem
{
    public int Level { get; set; }
    /// <summary>
    /// Seconds added to the base prompt time.
    /// </summary>
    public int PromptTime { get; set; }
    public int GiveGold { get; set; }
}
//设备ID升级下
public class DeviceIDItem
{
    public int DeviceID { get; set; }
    public string DeviceName { get; set; }
    public int Level { get; set; }
    public double GoldAdd { get; set; }
}
//角色升级下
public class RolesItem
{
    public int RolesID { get; set; }
    public int Level { get; set; }
    public int GiveGold { get; set; }
    public double PriceIncrease { get; set; }
}
//洗浴升级下经验
public class UpgradeItem
{
    public int Level { get; set; }
    /// <summary>
    /// GetUpgradeData reads this from the row before the current level.
    /// </summary>
    public int GetGold { get; set; }
    public int GiveExp { get; set; }
}

public class Root
{
    /// <summary>
    /// JsonMapper fills these by property name, so each name must match a key in the JSON.
    /// </summary>
    public List<PriceItem> Price { get; set; }
    public List<SpeedItem> Speed { get; set; }
    public List<DeviceItem> Device { get; set; }
    public List<WaitNumberItem> WaitNumber { get; set; }
    public List<SolicitCustomersItem> SolicitCustomers { get; set; }
    public List<DrinksItem> Drinks { get; set; }
    public List<AirConditionerItem> AirConditioner { get; set; }
    public List<SaunaRoomItem> SaunaRoom { get; set; }
    public List<ManagerItem> Manager { get; set; }
    public List<DeviceIDItem> DeviceID { get; set; }
    public List<RolesItem> Roles { get; set; }
    public List<UpgradeItem> Upgrade { get; set; }
}

public class DefaultData
{
    #region 单例模式
    private static DefaultData _instance;

    /// <summary>
    /// Created lazily on first access, which runs the constructor's scene lookups.
    /// </summary>
    public static DefaultData Instance 
    {
        get
        {
            if (_instance==null)
                _instance = new DefaultData();

            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// aniSpeed gains each Speed row's GetSpeed, is scaled by each air-conditioner level, and is
    /// doubled during a speed bonus.
    /// </summary>
    public float aniSpeed = 1, agentSpeed = 3;

    public Root data;

    public ButtonClick btnClick;
    public CustomerBtnClick cusBtnClick;
    public LoadProject loadPro;
    public Upgrade upgrade;

    public int Exp;
    /// <summary>
    /// Last tick's income. GoldData overwrites it, and GetGoldPerSecond reads the previous value.
    /// </summary>
    public long disCurrentGold = 1;
    //是否有双倍金钱
    public bool isDoubleGold, isDoubleExp;
    //默认管家时间
    int defaultPromptTime;
    //当前管家时间
    int currentPromptTime;

    /// <summary>
    /// 表示游戏中的显示金币和钻石
    /// </summary>
    public string disGold, disDiamond;

    public void SetLevel(string setName,int _level)
    {
        PlayerPrefs.SetInt(setName, _level);
    }

    public int GetLevel(string getName)
    {
        if (PlayerPrefs.HasKey(getName))
        {
            return PlayerPrefs.GetInt(getName);
        }

        // An unsaved level counts as 1, so rows are indexed from level - 1 = 0.
        return 1;
    }

    public void SetGold(string _gold)
    {
        PlayerPrefs.SetString("Gold", _gold);
    }

    public string GetGold()
    {
        if (PlayerPrefs.HasKey("Gold"))
        {
            return PlayerPrefs.GetString("Gold");
        }

        // A new save starts with 2000 gold.
        return "2000";
    }

    public string GetDiamond()
    {
        if (PlayerPrefs.HasKey("Diamond"))
        {
            return PlayerPrefs.GetString("Diamond");
        }

        return "0";
    }

    /// <summary>
    /// Unit suffixes for TextUnit, read from the end of the table backwards.
    /// </summary>
    string[] units = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K" };

    /// <summary>
    /// 水雾效果
    /// </summary>
    public ParticleSystem _SEshuiwu1, _SEshuiwu2, _SESpeedUp, sePreWatering;

    /// <summary>
    /// 点击按钮音乐
    /// </summary>
    public AudioSource ClickBtnAudio, CloseBtnAudio, UpProjectAudio, GetGoldAudio, BGMAudio;

    public int WNExtra, SCExtra, DExtra;
    public double ACExtra, SRExtra;

    public bool playSE;

    private DefaultData()
    {
        BGMAudio = GameObject.Find("Directional Light").GetComponent<AudioSource>();
        ClickBtnAudio = GameObject.Find("UICanvas").GetComponent<AudioSource>();
        CloseBtnAudio = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        UpProjectAudio = GameObject.Find("ProjectPoint").GetComponent<AudioSource>();
        GetGoldAudio = GameObject.Find("LockerRoom").GetComponent<AudioSource>();

        _SEshuiwu1 = GameObject.Find("shuiwu1").GetComponent<ParticleSystem>();
        _SEshuiwu2 = GameObject.Find("shuiwu2").GetComponent<ParticleSystem>();
        _SESpeedUp = GameObject.Find("jiasu").GetComponent<ParticleSystem>();
        // Stays hidden until GetDoubleSpeed shows it.
        _SESpeedUp.gameObject.SetActive(false);
        sePreWatering = GameObject.Find("sashui").GetComponent<ParticleSystem>();

        TextAsset text = Resources.Load<TextAsset>("Json/BathingDatabase");

        data = JsonMapper.ToObject<Root>(text.text);


        btnClick = GameObject.Find("MainPanel").GetComponent<ButtonClick>();
        cusBtnClick = GameObject.Find("CustomerPanel").GetComponent<CustomerBtnClick>();
        loadPro = GameObject.Find("ProjectPoint").GetComponent<LoadProject>();
        upgrade = GameObject.Find("MainPanel").GetComponent<Upgrade>();

        disGold = GetGold();
        disDiamond = GetDiamond();

        // btnClick.Gold and Diamond must already be set, which ButtonClick.Awake does.
        btnClick.Gold.text = TextDisplay(disGold);
        btnClick.Diamond.text = TextDisplay(disDiamond);
        Exp = PlayerPrefs.GetInt("Exp");

        // Base prompt time in seconds: 100 minutes, which GetManagerData shows as 1 hour 40 minutes.
        defaultPromptTime = 100 * 60;
    }


    public int count;
    private double disNum;
    public string TextUnit(double num)
    {
        // Each pass divides by 1000, rounds to one decimal and steps count back one letter.
        // Example: 1234567 gives 1234.6, then 1.2 with "J", so "1.2J"; 3800 gives "3.8K".
        disNum = System.Math.Round(num / 1000, 1);

        if (disNum < 1000)
        {
            // For Int64 input, even long.MaxValue stops at "F", so the index stays in range.
            return disNum.ToString() + units[count - 1];
        }
        else
        {
            count--;
            return TextUnit(disNum);
        }
    }

    public string TextDisplay(string _str)
    {
        // This must be reset before each TextUnit call, since TextUnit decrements this
        // shared field.
        count = units.Length;

        // Convert.ToInt64 throws on abbreviated text such as "3.8K", so only raw values may be
        // passed. Values below 1000 return the input string unchanged.
        disNum = System.Convert.ToInt64(_str);

        if (disNum < 1000)
        {
            return _str;
        }
        else
        {
            return TextUnit(disNum);
        }
    }

    public void GoldData()
    {
        // Example: priceGetGold 10, DExtra 2, previous income 12, getGoldTime 3 and SRExtra 0.5
        // give 10 + 2 + (4 × 0.5) = 14, doubled to 28 during a gold bonus.
        long haveGold = System.Convert.ToInt64(disGold);
        long num = 0;
        num += btnClick.priceGetGold;
        num += DExtra;
        num += (long)(GetGoldPerSecond() * SRExtra);
        if (isDoubleGold)
            num *= 2;
        disCurrentGold = num;
        haveGold += num;
        disGold = haveGold.ToString();
        btnClick.Gold.text = TextDisplay(disGold);
    }

    /// <summary>
    /// 获取一秒内金币数
    /// </summary>
    /// <returns></returns>
    public double GetGoldPerSecond()
    {
        // Divided as float because getGoldTime is float.
        double d = disCurrentGold / btnClick.getGoldTime ;
        Debug.Log(disCurrentGold);
        Debug.Log(d);
        Debug.Log(btnClick.getGoldTime);
        return d;
    }

    public void GetDoubleGold()
    {
        // GetDoubleSpeed and GetDoubleExp follow the same pattern: set the effect, then start
        // ButtonClick's bonus window from now. ButtonClick.Update clears it afterwards.
        isDoubleGold = true;
        btnClick.isDoubleTime = true;
        btnClick.cDisplayTime = Time.time;
    }

    public void GetDoubleSpeed()
    {
        aniSpeed *= 2;
        agentSpeed *= 2;
        btnClick.isDoubleTime = true;
        btnClick.cDisplayTime = Time.time;
        _SESpeedUp.gameObject.SetActive(true);
    }

    public void GetDoubleExp()
    {
        isDoubleExp = true;
        btnClick.isDoubleTime = true;
        btnClick.cDisplayTime = Time.time;
    }

    public void GetSRDiamond(string dayName)
    {
        long haveDiamond = System.Convert.ToInt64(disDiamond);
        // The named Text must hold plain digits, not an abbreviated figure.
        haveDiamond += System.Convert.ToInt64(GameObject.Find(dayName).GetComponent<Text>().text);
        disDiamond = haveDiamond.ToString();
        btnClick.Diamond.text = TextDisplay(disDiamond);
    }

    public void GetRTDiamond(int diamond)
    {
        long haveDiamond = System.Convert.ToInt64(disDiamond);
        haveDiamond += diamond;
        disDiamond = haveDiamond.ToString();
        btnClick.Diamond.text = TextDisplay(disDiamond);
    }


    public void GetPriceData(int _level)
    {
        btnClick.t_PriceLevel.text = _level.ToString();
        // The label updates first. At or beyond the last row index nothing is saved, so a table of
        // N rows is used only up to level N - 1. Levels start at 1 because row level - 1 is read.
        if (_level >= data.Price.Count)
            return;

        SetLevel("Price",_level);

        btnClick.disPrice = data.Price[_level - 1].GiveGold;
        btnClick.priceGetGold = System.Convert.ToInt64(data.Price[_level - 1].GetGold);
        btnClick.t_PriceGiveGold.text = TextDisplay (btnClick.disPrice);
    }

    public void GetSpeedData(int _level)
    {
        btnClick.t_SpeedLevel.text = _level.ToString();
        if (_level >= data.Speed.Count)
            return;

        SetLevel("Speed", _level);

        btnClick.disSpeed = data.Speed[_level - 1].GiveGold;
        // Invariant culture keeps decimal points parseable on any locale.
        btnClick.getGoldTime = float.Parse(data.Speed[_level - 1].GetGoldTime, System.Globalization.CultureInfo.InvariantCulture);
        btnClick.speedTime = float.Parse(data.Speed[_level - 1].GetSpeed, System.Globalization.CultureInfo.InvariantCulture);
        // Cumulative: each call adds this row's speed on top of earlier ones.
        aniSpeed += btnClick.speedTime;
        btnClick.t_SpeedGiveGold.text = TextDisplay (btnClick.disSpeed);
    }


    public void GetDeviceData(int _level)
    {
        btnClick.t_DeviceLevel.text = _level.ToString();
        if (_level >= data.Device.Count)
            return;

        SetLevel("Device", _level);

        btnClick.disDevice = data.Device[_level - 1].GiveGold;
        btnClick.deviceID = System.Convert.ToInt32(data.Device[_level - 1].DeviceID);
        loadPro.LoadProjectPrefab(btnClick.deviceID);
        btnClick.t_DeviceGiveGold.text = TextDisplay(btnClick.disDevice);
    }

    public void LoadDeviceTODeviceLevel(int deviceLevel)
    {
        btnClick.t_DeviceLevel.text = deviceLevel.ToString();
        // No bound check here: deviceLevel must be between 1 and the Device row count.
        btnClick.disDevice = data.Device[deviceLevel - 1].GiveGold;
        btnClick.deviceID = System.Convert.ToInt32(data.Device[deviceLevel - 1].DeviceID);
        btnClick.t_DeviceGiveGold.text = TextDisplay(btnClick.disDevice);

        // Replays every device up to the saved level in order, each loaded in offline mode.
        for (int i = 0; i < deviceLevel; i++)
        {
            loadPro.isOffline = true;
            loadPro.LoadProjectPrefab(System.Convert.ToInt32(data.Device[i].DeviceID));
        }
    }


    public void GetWaitNumberData(int _level)
    {
        cusBtnClick.WaitLevel = _level;
        // Same pattern as GetPriceData for the customer-panel upgrades, saved under "WN", "SC",
        // "D", "AC", "SR" and "Manager".
        if (_level >= data.WaitNumber.Count)
            return;

        SetLevel("WN", _level);

        WNExtra = data.WaitNumber[_level - 1].WaitNumber;

        cusBtnClick.t_WNExtra.text = "等待人数：" + WNExtra.ToString();
        cusBtnClick.disWN = data.WaitNumber[_level - 1].GiveGold.ToString();
        cusBtnClick.t_WNGiveGold.text = TextDisplay (cusBtnClick.disWN);
    }

    public void GetSolicitCustomersData(int _level)
    {
        cusBtnClick.solicitLevel = _level;
        if (_level >= data.SolicitCustomers.Count)
            return;

        SetLevel("SC", _level);

        SCExtra = data.SolicitCustomers[_level - 1].SolicitCustomers;

        cusBtnClick.t_SCExtraPeople.text = "增长：" + SCExtra.ToString ()+"%";
        cusBtnClick.disSC = data.SolicitCustomers[_level - 1].GiveGold.ToString();
        cusBtnClick.t_SCGiveGold.text = TextDisplay (cusBtnClick.disSC);
    }

    public void GetDrinksData(int _level)
    {
        cusBtnClick.drinkLevel = _level;
        if (_level >= data.Drinks.Count)
            return;

        SetLevel("D", _level);

        DExtra = data.Drinks[_level - 1].ExtraPrice;

        cusBtnClick.t_DExtraPrice.text =  "额外价格：" + DExtra.ToString();
        cusBtnClick.disD = data.Drinks[_level - 1].GiveGold.ToString();
        cusBtnClick.t_DGiveGold.text = TextDisplay(cusBtnClick.disD);
    }

    public void GetAirConditionerData(int _level)
    {
        cusBtnClick.airLevel = _level;
        if (_level >= data.AirConditioner.Count)
            return;

        SetLevel("AC", _level);

        ACExtra = data.AirConditioner[_level - 1].ExtraSpeed;

        cusBtnClick.t_ACExtraSpeed.text = "额外速度加成：" + (ACExtra*100).ToString () + "%";
        cusBtnClick.disAC = data.AirConditioner[_level - 1].GiveGold.ToString();

        // Multiplicative: aniSpeed 2 with ExtraSpeed 0.1 becomes 2.2.
        aniSpeed += aniSpeed*(float)ACExtra;

        cusBtnClick.t_ACGiveGold.text = TextDisplay(cusBtnClick.disAC);
    }

    public void GetSaunaRoomData(int _level)
    {
        cusBtnClick.saunaRoomLevel = _level;
        if (_level >= data.SaunaRoom.Count)
            return;

        SetLevel("SR", _level);

        SRExtra = data.SaunaRoom[_level - 1].PriceIncrease;

        cusBtnClick.t_SRExtraPrice.text = "额外价格加成：" + (SRExtra * 100).ToString () + "%";
        cusBtnClick.disSR = data.SaunaRoom[_level - 1].GiveGold.ToString();
        cusBtnClick.t_SRGiveGold.text = TextDisplay (cusBtnClick.disSR);
    }

    public void GetManagerData(int _level)
    {
        cusBtnClick.mLevel = _level;
        if (_level >= data.Manager.Count)
            return;

        SetLevel("Manager", _level);

        // In seconds. For example, PromptTime 1500 gives 7500, shown as 2 hours 5 minutes. The
        // base alone gives 1 hour 40 minutes.
        currentPromptTime = defaultPromptTime + data.Manager[_level - 1].PromptTime;
        int hour = currentPromptTime / (60 * 60);
        int min = (currentPromptTime % (60 * 60)) / 60;

        string str = "最高" + hour.ToString() + "小时" + min.ToString() + "分钟";

        // Saved so the current maximum survives restarts separately from the level.
        PlayerPrefs.SetInt("MPromptTime", currentPromptTime);

        cusBtnClick.t_MPromptTime.text = str;
        cusBtnClick.disM = data.Manager[_level - 1].GiveGold.ToString();
        cusBtnClick.t_MGiveGold.text = TextDisplay(cusBtnClick.disM);
    }

    public void GetDeviceIDData(int d_id, int _level)
    {
        // Set before the search, so the level updates even without a match. If several rows match,
        // the last one wins.
        cusBtnClick.d_IDLevel = _level;
        for (int i = 0; i < data.DeviceID.Count; i++)
        {
            if (d_id == data.DeviceID[i].DeviceID && _level == data.DeviceID[i].Level)
            {
                cusBtnClick.d_IDLevel = _level;

                double d = data.DeviceID[i].GoldAdd * 100;
                cusBtnClick.d_ID = data.DeviceID[i].DeviceID;
                cusBtnClick.t_DIDGoldAdd.text = d.ToString () + "%";
                cusBtnClick.t_DIDName.text = data.DeviceID[i].DeviceName;
            }
        }
    }

    public void GetRolesData(string Rid, int _level)
    {
        for (int i = 0; i < data.Roles.Count; i++)
        {
            // Rid is parsed on each pass, so it must be numeric text.
            if (System.Convert.ToInt32(Rid) == data.Roles[i].RolesID && _level == data.Roles[i].Level)
            {
                double d = data.Roles[i].PriceIncrease * 100;

                cusBtnClick.t_RLevel.text = _level.ToString();
                cusBtnClick.t_RID.text = data.Roles[i].RolesID.ToString();
                cusBtnClick.t_CurRPI.text = d.ToString() + "%";

                // The next bonus is always shown as ten points above the current one, not looked
                // up.
                cusBtnClick.t_NextRPI.text = (d + 10).ToString() + "%";
                cusBtnClick.disR = data.Roles[i].GiveGold.ToString();

                Debug.Log(cusBtnClick.disR);
                cusBtnClick.t_RGiveGold.text = TextDisplay(cusBtnClick.disR);
            }
        }
    }

    public void GetUpgradeData(int _level)
    {
        upgrade.uLevel.text = _level.ToString();
        if (_level >= data.Upgrade.Count)
            return;

        PlayerPrefs.SetInt("Upgrade", _level);

        // Unity's object test: true only while the Text reference exists and is not destroyed.
        // This branch reads row _level - 2, so it needs _level of at least 2.
        if (upgrade.t_UGetGold)
        {
            upgrade.disUp = data.Upgrade[_level - 2].GetGold.ToString();
            upgrade.currentLevel.text = (_level - 1).ToString();
            upgrade.nextLevel.text = _level.ToString();
            upgrade.t_UGetGold.text = TextDisplay(upgrade.disUp);
        }

        // Experience needed for the next level; UpgradeBtn compares Exp against it.
        upgrade.uGiveExp = data.Upgrade[_level - 1].GiveExp;
    }

    public void UpgradeGetGold()
    {
        long num = System.Convert.ToInt64(disGold);
        // disUp holds the raw number, not its abbreviation, so it parses.
        num += System.Convert.ToInt64(upgrade.disUp);
        disGold = num.ToString();
        btnClick.Gold.text = TextDisplay(disGold);
    }


    public void UpgradeBtn()
    {
        // Shows the upgrade button once enough experience has been gathered, otherwise the
        // progress slider.
        if (Exp >= upgrade.uGiveExp)
        {
            btnClick.Upgrade.SetActive(true);
            upgrade.upgradeSlider.SetActive(false);
        }
        else
        {
            upgrade.upgradeSlider.SetActive(true);
            btnClick.Upgrade.SetActive(false);
        }
    }
}
