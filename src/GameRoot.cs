/*
 * Sets up the game scene. It builds the starting panel stack and loads each upgrade category from
 * DefaultData at its saved level. When the offline time value is over 900 it shows offline
 * revenue, then spawns the extra clones. Last it shows a Loading panel that a coroutine pops after
 * two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameRoot : MonoBehaviour
{
    public ClonePrefab clone;
    void Start()
    {
        clone = GameObject.Find("BirthPoint").GetComponent<ClonePrefab>();
        UIManager.Instance.PushPanel(UIPanelType.MainPanel);
        UIManager.Instance.PushPanel(UIPanelType.CustomerPanel);
        // Popping CustomerPanel straight after pushing it leaves MainPanel on top.
        UIManager.Instance.PopPanel();
        DefaultData.Instance.GetPriceData(DefaultData.Instance.GetLevel("Price"));
        DefaultData.Instance.GetSpeedData(DefaultData.Instance.GetLevel("Speed"));
        // Device level 1 goes through GetDeviceData, and any other level goes through
        // LoadDeviceTODeviceLevel.
        if (DefaultData.Instance.GetLevel("Device") == 1)
        {
            DefaultData.Instance.GetDeviceData(DefaultData.Instance.GetLevel("Device"));
        }
        else
        {
            DefaultData.Instance.LoadDeviceTODeviceLevel(DefaultData.Instance.GetLevel("Device"));
        }
        DefaultData.Instance.GetWaitNumberData(DefaultData.Instance.GetLevel("WN"));
        DefaultData.Instance.GetSolicitCustomersData(DefaultData.Instance.GetLevel("SC"));
        DefaultData.Instance.GetDrinksData(DefaultData.Instance.GetLevel("D"));
        DefaultData.Instance.GetAirConditionerData(DefaultData.Instance.GetLevel("AC"));
        DefaultData.Instance.GetSaunaRoomData(DefaultData.Instance.GetLevel("SR"));
        DefaultData.Instance.GetUpgradeData(DefaultData.Instance.GetLevel("Upgrade"));
        DefaultData.Instance.GetManagerData(DefaultData.Instance.GetLevel("Manager"));
        if (OfflineTimeManager.Instance.time >900)
        {
            UIManager.Instance.PushPanel(UIPanelType.OfflineRevenuePanel);
            // ORText is looked up after its panel is pushed, because GameObject.Find only finds
            // active objects.
            OfflineTimeManager.Instance.t_ORGetGold = GameObject.Find("ORText").GetComponent<Text>();
            OfflineTimeManager.Instance.ORGetGold();
        }
        // There is one BirthClone call for each unit of WNExtra, so zero or a negative value
        // spawns none.
        for(int i = 0; i < DefaultData.Instance.WNExtra; i++)
        {
            clone.BirthClone();
        }

        // Loading is pushed last so it sits above everything set up before it. WaitForSeconds
        // counts scaled time.
        UIManager.Instance.PushPanel(UIPanelType.Loading);
        StartCoroutine(Loading());

    }

    IEnumerator Loading()
    {
        yield return new WaitForSeconds(2);
        UIManager.Instance.PopPanel();
    }
}
