/*
 * Loads the claim count and the last claim time from PlayerPrefs, marks the day cells, and once
 * seven claims are stored clears both keys so the cycle starts over. A claim on a new calendar day
 * plays the collect effect and advances the count. It saves both keys, pays the diamonds tied to
 * that day's cell and redraws the cells.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Seven-day sign-in. signNum counts claimed days, and signDate holds the last claim time, saved as
/// a string under signData in PlayerPrefs.
/// </summary>
public class SignInRewards : MonoBehaviour
{
    int signNum;
    System.DateTime today;
    System.DateTime signDate;
    public Transform diamondText;
    public Transform diamondImage;

    public Button SignIn;
    public GameObject GoldPSPoint;

    int i = 0;
    public int GetSignNum()
    {
        if (PlayerPrefs.HasKey("signNum"))
        {
            return PlayerPrefs.GetInt("signNum");
        }
        else
        {
            return 0;
        }
    }
    public void SetSignNum(int num)
    {
        PlayerPrefs.SetInt("signNum", num);
    }

    public string GetSignDate()
    {
        if (PlayerPrefs.HasKey("signData"))
        {
            return PlayerPrefs.GetString("signData");
        }
        else
        {
            // With no saved date, the default DateTime in year 1 is returned as text, so IsOneDay
            // fails and a first claim is allowed.
            return new System.DateTime().ToString();
        }

    }
    public void SetSignDate(System.DateTime date)
    {
        PlayerPrefs.SetString("signData", date.ToString());
    }
    public void Start()
    {
        diamondText = GameObject.Find("DiamondText").transform;
        diamondImage = GameObject.Find("DiamondImage").transform;
        SignIn = GameObject.Find("SignInCurrentDay").GetComponent<Button>();
        today = System.DateTime.Now;
        signNum = GetSignNum();
        signDate = System.DateTime.Parse(GetSignDate());
        DiamondImage(signNum);
        // If today is already claimed, Start returns before GoldPSPoint is looked up.
        // OnBtnGetRewardClick returns in the same case before it uses GoldPSPoint.
        if (IsOneDay(signDate, today))
        {
            return;
        }
        // Seven or more stored claims reset both keys, and signNum is then read back as 0.
        if (NeedClean())
        {
            PlayerPrefs.DeleteKey("signNum");
            PlayerPrefs.DeleteKey("signData");
        }
        signNum = GetSignNum();
        GoldPSPoint = GameObject.Find("SignInGoldPSPoint");
        GoldPSPoint.GetComponent<UICurrencyCollect>().isGold = false;
    }
    public void OnBtnGetRewardClick()
    {
        if (IsOneDay(signDate, today))
        {
            SignIn.enabled = false;
            return;
        }
        SignIn.enabled = true;
        GoldPSPoint.GetComponent<UICurrencyCollect>().OnClickPS();
        i++;
        signNum++;
        // today is the time read in Start, so after this claim IsOneDay holds and later clicks in
        // the same session are refused.
        signDate = today;
        SetSignDate(signDate);
        SetSignNum(signNum);
        // Index of the day just claimed. Example: the third claim reads child 2. That child's
        // Text holds the diamond amount paid.
        SetDiamond(signNum - 1);
        DiamondImage(signNum);
        // After the seventh claim both keys are deleted at once. The count reads back as 0, and
        // the next claim on a later day is day one.
        if (NeedClean())
        {
            DiamondImage(signNum);
            PlayerPrefs.DeleteKey("signNum");
            PlayerPrefs.DeleteKey("signData");
        }
        signNum = GetSignNum();
    }
    private bool IsOneDay(System.DateTime t1, System.DateTime t2)
    {

        // Compares calendar dates only, so 23:59 and 00:01 the next day count as different days.
        return (t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day);
    }
    private bool NeedClean()
    {
        signNum = GetSignNum();
        if (signNum >= 7)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Cells before day show children 0 and 3, the cell at day shows only child 1, and later cells
    /// show only child 0. Child 2 is never touched. Example: day 2 marks cells 0 and 1 as claimed
    /// and makes cell 2 current.
    /// </summary>
    public void DiamondImage(int day)
    {
        for (int i = 0; i < diamondImage.childCount; i++)
        {
            Debug.Log(day);
            Debug.Log(i);
            Transform cur = diamondImage.GetChild(i);
            if (i < day)
            {
                cur.GetChild(0).gameObject.SetActive(true);
                cur.GetChild(1).gameObject.SetActive(false);
                cur.GetChild(3).gameObject.SetActive(true);
            }
            if (i == day)
            {
                cur.GetChild(0).gameObject.SetActive(false);
                cur.GetChild(1).gameObject.SetActive(true);
                cur.GetChild(3).gameObject.SetActive(false);
            }
            if (i > day)
            {
                cur.GetChild(0).gameObject.SetActive(true);
                cur.GetChild(1).gameObject.SetActive(false);
                cur.GetChild(3).gameObject.SetActive(false);
            }
        }
    }
    public void SetDiamond(int day)
    {
        // GetSRDiamond receives the name of the day's child under DiamondText.
        DefaultData.Instance.GetSRDiamond(diamondText.GetChild(day).name);
        Debug.Log(DefaultData.Instance.btnClick.Diamond.transform.position);
    }
}
