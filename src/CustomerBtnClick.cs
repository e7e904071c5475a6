/*
 * Drives six upgrade buttons of the customer panel. Awake binds the label texts by object name,
 * and every frame Update rechecks each button against its cost string. A click pays that cost,
 * raises that upgrade's level by one, and has DefaultData load the new level, which rewrites the
 * cost and labels. Levels and cost strings are public state that DefaultData both reads and
 * writes, so a click charges whatever cost was last written.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Customer-panel driver for the wait number, solicit customers, drinks, air conditioner, sauna
/// room and manager upgrades. DefaultData writes each level, cost and label.
/// </summary>
public class CustomerBtnClick : MonoBehaviour
{
    /// <summary>
    /// Each level goes up by one per purchase and is passed to the matching DefaultData loader; for
    /// example, WaitLevel 2 becomes 3 and GetWaitNumberData(3) runs.
    /// </summary>
    public int WaitLevel, solicitLevel, drinkLevel, airLevel, saunaRoomLevel, mLevel, d_IDLevel, d_ID;

    /// <summary>
    /// 显示按钮的价格
    /// </summary>
    public string disWN, disSC, disD, disAC, disSR, disM, disR;

    /// <summary>
    /// Label targets are bound once in Awake, so a label object created or renamed after that is
    /// not picked up.
    /// </summary>
    public Text t_WNExtra, t_WNGiveGold, t_SCExtraPeople, t_SCGiveGold, t_DExtraPrice, t_DGiveGold;
    public Text t_ACExtraSpeed, t_ACGiveGold, t_SRExtraPrice, t_SRGiveGold, t_MPromptTime, t_MGiveGold;
    public Text t_DIDGoldAdd, t_DIDName, t_RLevel, t_RID, t_CurRPI, t_NextRPI, t_RGiveGold;

    private void Awake()
    {
        t_WNExtra = FindText("WNExtra");
        t_WNGiveGold = FindText("WNGiveGold");
        t_SCExtraPeople = FindText("SCExtraPeople");
        t_SCGiveGold = FindText("SCGiveGold");
        t_DExtraPrice = FindText("DExtraPrice");
        t_DGiveGold = FindText("DGiveGold");
        t_ACExtraSpeed = FindText("ACExtraSpeed");
        t_ACGiveGold = FindText("ACGiveGold");
        t_SRExtraPrice = FindText("SRExtraPrice");
        t_SRGiveGold = FindText("SRGiveGold");
        t_MPromptTime = FindText("MPromptTime");
        t_MGiveGold = FindText("MGiveGold");
        t_DIDGoldAdd = FindText("DIDGoldAdd");
        t_DIDName = FindText("DIDName");
        t_RLevel = FindText("RLevel");
        t_RID = FindText("RID");
        t_CurRPI = FindText("CurRPI");
        t_NextRPI = FindText("NextRPI");
        t_RGiveGold = FindText("RGiveGold");
    }

    Text FindText(string findName)
    {
        // GameObject.Find returns only active objects, so each named label must exist and be
        // active when Awake runs; otherwise GetComponent is called on null and Awake throws.
        return GameObject.Find(findName).GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Grays and disables each button while gold is below its cost, as on the main panel.
        ButtonClick btnClick = DefaultData.Instance.btnClick;
        // Because this runs every frame, a button becomes usable on the frame gold reaches its
        // cost, and goes back to disabled once a purchase leaves gold below the new cost.
        btnClick.GetGold(disWN, "WNBtn");
        btnClick.GetGold(disSC, "SCBtn");
        btnClick.GetGold(disD, "DBtn");
        btnClick.GetGold(disAC, "ACBtn");
        btnClick.GetGold(disSR, "SRBtn");
        btnClick.GetGold(disM, "MBtn");
    }

    // Each purchase charges before raising the level, because the Get…Data call overwrites the cost
    // with the next level's.
    public void OnClickWNBtn()
    {
        DefaultData.Instance.btnClick.LessGold(disWN);
        WaitLevel++;
        DefaultData.Instance.GetWaitNumberData(WaitLevel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickSCBtn()
    {
        DefaultData.Instance.btnClick.LessGold(disSC);
        solicitLevel++;
        DefaultData.Instance.GetSolicitCustomersData(solicitLevel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickDBtn()
    {
        DefaultData.Instance.btnClick.LessGold(disD);
        drinkLevel++;
        DefaultData.Instance.GetDrinksData(drinkLevel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickACBtn()
    {
        DefaultData.Instance.btnClick.LessGold(disAC);
        airLevel++;
        DefaultData.Instance.GetAirConditionerData(airLevel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickSRBtn()
    {
        DefaultData.Instance.btnClick.LessGold(disSR);
        saunaRoomLevel++;
        DefaultData.Instance.GetSaunaRoomData(saunaRoomLevel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }

    public void OnClickMBtn()
    {
        DefaultData.Instance.btnClick.LessGold(disM);
        mLevel++;
        DefaultData.Instance.GetManagerData(mLevel);
        DefaultData.Instance.ClickBtnAudio.Play();
    }
}
