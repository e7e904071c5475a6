/*
 * Drives the main panel's three upgrade buttons (price, speed, device) and a rotating double-bonus
 * offer. Every frame, Update compares the gold string held in DefaultData with each button's price
 * string, and greys out and disables any button the player cannot afford. It then advances a timer
 * state machine: after maxTime seconds an offer of one bonus type appears for up to mDisplayTime
 * seconds, and once clicked that bonus runs for mDisplayTime seconds before being undone. A click
 * deducts gold here, then passes the raised level to DefaultData, which refills the price fields
 * this class reads. DefaultData's constructor writes to Gold and Diamond, so Awake here must have
 * set them first.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonClick : MonoBehaviour
{
    public Text t_PriceLevel, t_PriceGiveGold, t_SpeedLevel, t_SpeedGiveGold, t_DeviceLevel, t_DeviceGiveGold;
    public GameObject PriceBtnFlow, SpeedBtnFlow, DeviceBtnFlow;

    /// <summary>
    /// Income per tick from the Price table, set by DefaultData.GetPriceData and added in
    /// DefaultData.GoldData.
    /// </summary>
    public long priceGetGold;
    /// <summary>
    /// Seconds per income tick from the Speed table; DefaultData.GetGoldPerSecond divides the last
    /// tick's income by it.
    /// </summary>
    public float getGoldTime;
    public float speedTime;
    /// <summary>
    /// Both are compared with Time.time in seconds. maxTime is the wait after currentTime before an
    /// offer appears; mDisplayTime limits both how long an offer stays and how long an accepted
    /// bonus lasts.
    /// </summary>
    public float maxTime = 200, mDisplayTime = 120;
    /// <summary>
    /// Bonus type per the switches: 1 speed, 2 gold, 3 exp. It is incremented after each offer or
    /// bonus and wrapped back to 1 only when the next offer starts.
    /// </summary>
    public int doubleItem = 1;
    public int deviceID;
    /// <summary>
    /// Start overwrites these from PlayerPrefs, where GetInt yields 0 for a missing key, unlike
    /// DefaultData.GetLevel, which falls back to 1.
    /// </summary>
    public int pLevel = 1, sLevel = 1, dLevel = 1;

    public long giveGold;
    public long haveGold;
    public Text Gold, Diamond;

    public GameObject Upgrade;

    public Sprite normalbtn, graybtn, srbtn;
    public GameObject doubleSpeed, doubleGold, doubleExp;

    /// <summary>
    /// 是否在双倍时间内
    /// </summary>
    public bool isDouble, isDoubleTime;
    /// <summary>
    /// 当前倍数时间
    /// </summary>
    public float currentTime;
    /// <summary>
    /// 倍数显示时
    /// </summary>
    public float cDisplayTime;

    /// <summary>
    /// 显示按钮的价格
    /// </summary>
    public string disPrice, disSpeed, disDevice;

    /// <summary>
    /// 双倍时间内显示的按钮
    /// </summary>
    private GameObject ItemObj;

    private void Awake()
    {
        t_PriceLevel = FindObject("PriceLevel").GetComponent<Text>();
        t_PriceGiveGold = FindObject("PriceGiveGold").GetComponent<Text>();
        t_SpeedLevel = FindObject("SpeedLevel").GetComponent<Text>();
        t_SpeedGiveGold = FindObject("SpeedGiveGold").GetComponent<Text>();
        t_DeviceLevel = FindObject("DeviceLevel").GetComponent<Text>();
        t_DeviceGiveGold = FindObject("DeviceGiveGold").GetComponent<Text>();

        doubleSpeed = FindObject("DoubleSpeed");
        doubleGold = FindObject("DoubleGold");
        doubleExp = FindObject("DoubleExp");

        // Hidden only after their references are stored: GameObject.Find does not return inactive
        // objects, so GetDoubleType reactivates them through these fields.
        doubleSpeed.SetActive(false);
        doubleGold.SetActive(false);
        doubleExp.SetActive(false);


        Gold = GameObject.Find("Gold").GetComponent<Text>();
        Diamond = GameObject.Find("Diamond").GetComponent<Text>();

        Upgrade = GameObject.Find("Upgrade");

        normalbtn = Resources.Load<Sprite>("Images/normalbtn");
        graybtn = Resources.Load<Sprite>("Images/graybtn");
    }

    // Start is called before the first frame update
    void Start()
    {
        pLevel = PlayerPrefs.GetInt("Price");
        sLevel = PlayerPrefs.GetInt("Speed");
        dLevel = PlayerPrefs.GetInt("Device");


        // Kept as references because IsDisFlow deactivates them, after which a lookup by name
        // would no longer find them.
        PriceBtnFlow = GameObject.Find("PFlow");
        SpeedBtnFlow = GameObject.Find("SFlow");
        DeviceBtnFlow = GameObject.Find("DFlow");
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the timer logic so its early returns never skip refreshing affordability.
        // disPrice, disSpeed and disDevice must already hold digit strings, since long.Parse
        // throws on null or non-numeric text.
        GetGold(disPrice, "PriceBtn");
        GetGold(disSpeed, "SpeedBtn");
        GetGold(disDevice, "DeviceBtn");


        // Active-bonus phase, entered through DefaultData.GetDoubleSpeed/Gold/Exp, which also
        // reset cDisplayTime to the click time. The return below skips the offer logic and the
        // cDisplayTime update while the bonus runs.
        if (isDoubleTime)
        {
            if (Time.time - cDisplayTime < mDisplayTime)
            {
                GetDoubleType(doubleItem);
                switch (doubleItem)
                {
                    case 1:
                        ItemObj = doubleSpeed;
                        DoublePlay(ItemObj);
                        break;
                    case 2:
                        ItemObj = doubleGold;
                        DoublePlay(ItemObj);
                        break;
                    case 3:
                        ItemObj = doubleExp;
                        DoublePlay(ItemObj);
                        break;
                }
                return;
            }
            else
            {
                // Expiry undoes each bonus: speed is halved back after GetDoubleSpeed doubled it,
                // and the gold and exp flags are cleared. Advancing doubleItem and resetting
                // currentTime starts the next maxTime wait.
                DoubleDefault(ItemObj);
                doubleSpeed.transform.localScale = Vector3.one;
                if (doubleItem == 1)
                {
                    DefaultData.Instance.aniSpeed /= 2;
                    DefaultData.Instance.agentSpeed /= 2;
                }
                DefaultData.Instance._SESpeedUp.gameObject.SetActive(false);

                DefaultData.Instance.isDoubleExp = false;
                DefaultData.Instance.isDoubleGold = false;

                doubleSpeed.SetActive(false);
                doubleGold.SetActive(false);
                doubleExp.SetActive(false);

                doubleItem++;
                currentTime = Time.time;
                isDouble = false;
                isDoubleTime = false;
            }
        }


        if (isDouble)
        {
            // Wraps here, so a doubleItem raised to 4 by the last expiry is shown as speed again.
            if (doubleItem > 3)
                doubleItem = 1;

            // The offer was not clicked in time: it is hidden and the next type is queued without
            // anything being activated.
            if (Time.time - cDisplayTime > mDisplayTime)
            {
                doubleSpeed.SetActive(false);
                doubleGold.SetActive(false);
                doubleExp.SetActive(false);

                doubleItem++;
                currentTime = Time.time;
                isDouble = false;
                return;
            }
            else
            {
                GetDoubleType(doubleItem);
            }
        }

        // Example: with currentTime 0, isDouble turns on just after t=200. cDisplayTime last moved
        // near 200, and this return keeps it frozen while the offer shows, because currentTime is
        // not reset. The offer therefore lasts until about t=320, and the next one comes near
        // t=520.
        if (Time.time - currentTime > maxTime)
        {
            isDouble = true;
            return;
        }

        cDisplayTime = Time.time;
    }

    /// <summary>
    /// 判断按钮上面的流光是否显示并当金币增加时可以显示动画
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="isFlow"></param>
    private void IsDisFlow(string _obj, bool isFlow)
    {
        // Names other than the three buttons change nothing.
        switch (_obj)
        {
            case "PriceBtn":
                PriceBtnFlow.SetActive(isFlow);
                break;

            case "SpeedBtn":
                SpeedBtnFlow.SetActive(isFlow);
                break;

            case "DeviceBtn":
                DeviceBtnFlow.SetActive(isFlow);
                break;
        }
    }

    /// <summary>
    /// 双倍时间内当前按钮上禁用动画组件
    /// </summary>
    /// <param name="_obj">开启的按钮</param>
    private void DoublePlay(GameObject _obj)
    {
        // Called every frame of a bonus. With the Button disabled, its click does not fire, so the
        // running bonus cannot be restarted. Scale returns to one because the Animator no longer
        // drives it.
        _obj.GetComponent<Animator>().enabled = false;
        _obj.GetComponent<Button>().enabled = false;
        _obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 双倍时间结束后按钮恢复
    /// </summary>
    /// <param name="_obj"></param>
    private void DoubleDefault(GameObject _obj)
    {
        _obj.GetComponent<Animator>().enabled = true;
        _obj.GetComponent<Button>().enabled = true;
        _obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 获取当前双倍是什么类型
    /// </summary>
    /// <param name="type"></param>
    public void GetDoubleType(int type)
    {
        // Any other value leaves the three items as they are.
        switch (type)
        {
            case 1:
                doubleSpeed.SetActive(true);
                doubleGold.SetActive(false);
                doubleExp.SetActive(false);
                break;
            case 2:
                doubleSpeed.SetActive(false);
                doubleGold.SetActive(true);
                doubleExp.SetActive(false);
                break;
            case 3:
                doubleSpeed.SetActive(false);
                doubleGold.SetActive(false);
                doubleExp.SetActive(true);
                break;
        }
    }

    public void GetGold(string _text, string btnName)
    {
        // A tie counts as affordable: 1200 gold against a 1200 price enables the button. haveGold
        // keeps the last parsed value, which LessGold subtracts from.
        haveGold = long.Parse(DefaultData.Instance.disGold);
        giveGold = long.Parse(_text);

        if (haveGold < giveGold)
        {
            IsDisFlow(btnName, false);
            FindObject(btnName).GetComponent<Image>().sprite = graybtn;
            FindObject(btnName).GetComponent<Button>().enabled = false;
        }
        else
        {
            IsDisFlow(btnName, true);
            FindObject(btnName).GetComponent<Image>().sprite = normalbtn;
            FindObject(btnName).GetComponent<Button>().enabled = true;
        }
    }

    /// <summary>
    /// 当点击按钮时扣金币
    /// </summary>
    /// <param name="_text"></param>
    public void LessGold(string _text)
    {
        // Relies on haveGold from the latest GetGold call in Update. Example: 5000 minus "1200"
        // stores "3800" in disGold, and the label shows "3.8K".
        haveGold -= long.Parse(_text);

        DefaultData.Instance.disGold = haveGold.ToString();

        Gold.text = DefaultData.Instance.TextDisplay(DefaultData.Instance.disGold);
    }

    private GameObject FindObject(string findName)
    {
        return GameObject.Find(findName);
    }

    public void OnClickPriceBtn()
    {
        // The current price is deducted before the level rises; GetPriceData then replaces
        // disPrice with the next row's price.
        LessGold(disPrice);
        pLevel++;
        DefaultData.Instance.GetPriceData(pLevel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickSpeedBtn()
    {
        LessGold(disSpeed);
        sLevel++;
        DefaultData.Instance.GetSpeedData(sLevel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickDeviceBtn()
    {
        // Cleared before GetDeviceData calls LoadProjectPrefab; LoadDeviceTODeviceLevel sets it
        // true instead when replaying saved devices.
        DefaultData.Instance.loadPro.isOffline = false;
        LessGold(disDevice);
        dLevel++;
        DefaultData.Instance.GetDeviceData(dLevel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    /// <summary>
    /// 双倍速度
    /// </summary>
    public void OnClickDoubleSpeed()
    {
        // ButtonClick.Update ends the bonus after mDisplayTime seconds.
        DefaultData.Instance.GetDoubleSpeed();
    }

    /// <summary>
    /// 双倍金币
    /// </summary>
    public void OnClickDoubleGold()
    {
        DefaultData.Instance.GetDoubleGold();
    }

    /// <summary>
    /// 双倍经验  
    /// </summary>
    public void OnClickDoubleExp()
    {
        DefaultData.Instance.GetDoubleExp();
    }

    public void OnClickORGold()
    {
        // disGold always holds the unabbreviated number, because abbreviated text goes only to
        // Gold.text, so Convert.ToInt64 can parse it.
        long gold = System.Convert.ToInt64(DefaultData.Instance.disGold);
        gold += OfflineTimeManager.Instance.ORGetGold();
        DefaultData.Instance.disGold = gold.ToString();
        DefaultData.Instance.btnClick.Gold.text = DefaultData.Instance.TextDisplay(gold.ToString());
    }
}
