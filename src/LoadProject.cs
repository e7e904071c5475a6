using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Places the devices and hands out the free service spots: each device's spot, and one sauna
/// entry (ShowerRoomPoint) per sauna seat.
/// </summary>
public class LoadProject : MonoBehaviour
{
    /// <summary>
    /// 设备摆放点
    /// </summary>
    public Transform[] points;
    /// <summary>
    /// 空闲的项目点，HaveColtherCustomer 从头取走，NoColtherCustomer 用完放回
    /// </summary>
    public List<Transform> listProject = new List<Transform>();
    /// <summary>
    /// 桑拿座位
    /// </summary>
    public Transform[] SRPoints;
    public Transform ShowerRoomPoint;
    public int SRCurrent;
    public Text saunaRoomMax, saunaRoomCurrent;
    /// <summary>
    /// True while saved devices are replayed, so no upgrade sound plays.
    /// </summary>
    public bool isOffline;

    private void Awake()
    {
        points = Children(transform);
        SRPoints = Children(GameObject.Find("SRPoint").transform);
        ShowerRoomPoint = GameObject.Find("ShowerRoomPoint").transform;
        saunaRoomMax = GameObject.Find("SaunaRoomMax").GetComponent<Text>();
        saunaRoomCurrent = GameObject.Find("SaunaRoomCurrent").GetComponent<Text>();

        for (int i = 0; i < SRPoints.Length; i++)
        {
            listProject.Add(ShowerRoomPoint);
        }
        saunaRoomMax.text = SRPoints.Length.ToString();
        saunaRoomCurrent.text = SRCurrent.ToString();
    }

    void Update()
    {
        saunaRoomCurrent.text = SRCurrent.ToString();
    }

    Transform[] Children(Transform parent)
    {
        Transform[] children = new Transform[parent.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = parent.GetChild(i);
        }
        return children;
    }

    /// <summary>
    /// Makes the device on the first free place and frees its spot for customers.
    /// </summary>
    public void LoadProjectPrefab(int deviceID)
    {
        foreach (Transform place in points)
        {
            if (place.childCount > 0)
                continue;

            GameObject device = Instantiate(Resources.Load<GameObject>("Project/" + deviceID));
            device.transform.parent = place;
            device.transform.position = place.position;
            device.transform.rotation = place.rotation;
            listProject.Add(device.transform);
            if (!isOffline)
            {
                DefaultData.Instance.UpProjectAudio.Play();
            }
            return;
        }
    }
}
