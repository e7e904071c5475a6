/*
 * Runs a prize wheel. A click while idle picks one of six prizes and pays it at once, then spins
 * the pointer for rtMaxTime seconds before setting it to the prize's angle. GetReward also sets
 * the collect effect's isGold flag to match a gold or diamond prize. A coroutine then plays that
 * effect once rtMaxTime has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotaryTable : MonoBehaviour
{
    /// <summary>
    /// While this is true the wheel is idle, and a click is only accepted then, so a running spin
    /// can't be restarted.
    /// </summary>
    private bool isPause = true;
    public float rtMaxTime = 5f;
    private GameObject rollPointer;
    private float initSpeed;
    private int rewardAngle;
    public float rtCurrentTime;

    private bool isRt;
    private Quaternion targetAngles;
    public GameObject GoldPSPoint;


    private void Awake()
    {
        rollPointer = GameObject.Find("RotaryTable");
    }
    private void Start()
    {
        GoldPSPoint = GameObject.Find("RTGoldPSPoint");
    }
    /// <summary>
    /// The prize is paid at once, before the spin animation. rewardAngle holds the pointer's z angle
    /// in degrees for that prize's segment.
    /// </summary>
    public void GetReward()
    {
        // long.Parse throws if the stored gold string is not a plain integer.
        long disGold = long.Parse(DefaultData.Instance.disGold);
        double curGoldCount = 0;
        int curDiamondCount = 0;
        // The int overload of Random.Range excludes 6, so each of the six cases is equally likely
        // and each one sets rewardAngle.
        switch (Random.Range(0, 6))
        {
            case 0:
                rewardAngle = 240;
                // Gold prizes scale with GetGoldPerSecond(). Example: at 3 per second, case 0
                // pays 1500.
                curGoldCount = DefaultData.Instance.GetGoldPerSecond() * 500d;
                GoldPSPoint.GetComponent<UICurrencyCollect>().isGold = true;
                break;
            case 1:
                rewardAngle = 120;
                curGoldCount = DefaultData.Instance.GetGoldPerSecond() * 1000d;
                GoldPSPoint.GetComponent<UICurrencyCollect>().isGold = true;
                break;
            case 2:
                rewardAngle = 0;
                curGoldCount = DefaultData.Instance.GetGoldPerSecond() * 2000d;
                GoldPSPoint.GetComponent<UICurrencyCollect>().isGold = true;
                break;
            case 3:
                rewardAngle = 300;
                GoldPSPoint.GetComponent<UICurrencyCollect>().isGold = false;
                curDiamondCount = 10;
                break;
            case 4:
                rewardAngle = 180;
                GoldPSPoint.GetComponent<UICurrencyCollect>().isGold = false;
                curDiamondCount = 50;
                break;
            case 5:
                rewardAngle = 60;
                GoldPSPoint.GetComponent<UICurrencyCollect>().isGold = false;
                curDiamondCount = 100;
                break;
        }
        targetAngles = Quaternion.Euler(0, 0, rewardAngle);
        // Both payouts run in every case: gold prizes pass 0 diamonds, and diamond prizes add 0
        // gold.
        DefaultData.Instance.GetRTDiamond(curDiamondCount);
        // The cast drops the fraction. Example: 0.7 per second × 1000 adds 700, but 0.0001 × 500 =
        // 0.05 adds nothing.
        disGold += (long)(curGoldCount);   
        DefaultData.Instance.disGold = disGold.ToString();
        DefaultData.Instance.btnClick.Gold.text = DefaultData.Instance.TextDisplay(disGold.ToString());
        
    }
    public void OnRotaryTableBtnClick()
    {
        if (isPause)
        {
            GetReward();
            // The spin runs at 600 degrees per second.
            initSpeed = 600;
            isPause = false;
            StartCoroutine(DisGoldPS());
        }
    }

    IEnumerator DisGoldPS()
    {
        // Waits the same rtMaxTime as the spin, in scaled time.
        yield return new WaitForSeconds(rtMaxTime);
        GoldPSPoint.GetComponent<UICurrencyCollect>().OnClickPS();
    }

    private void Update()
    {
        if (!isPause)
        {
            // rtCurrentTime is stamped only on the spin's first frame, and isRt then holds it
            // fixed until the spin ends.
            if (!isRt)
            {
                rtCurrentTime = Time.time;
            }
            if (Time.time - rtCurrentTime > rtMaxTime)
            {
                // Slerp clamps t to 1. At 60 fps t = 600 × deltaTime is 10, so the pointer lands
                // on targetAngles in one frame. Zeroing initSpeed then ends the spin below.
                rollPointer.transform.localRotation = Quaternion.Slerp(rollPointer.transform.localRotation, targetAngles, initSpeed * Time.deltaTime);
                initSpeed = 0;
            }
            else
            {
                isRt = true;
                // A negative z rotation turns the pointer clockwise.
                rollPointer.transform.Rotate(new Vector3(0, 0, -1) * initSpeed * Time.deltaTime);
            }
            if (initSpeed <= 0)
            {
                isPause = true;
                isRt = false;
            }
        }
    }
}
