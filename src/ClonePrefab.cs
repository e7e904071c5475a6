/*
 * Spawns clothed customers at the birth point on a timer, with a cap read from DefaultData on each
 * tick, and keeps two door counters in sync. Update picks a random letter every frame and, once
 * cloneInterval has passed, takes "<letter>2" from ObjectPool and activates it. currentNum is
 * lowered by the customers themselves when they leave the gate, which reopens the cap.
 */
using UnityEngine;
//生成客人
public class ClonePrefab : MonoBehaviour
{
    public float cloneInterval;  //时间间隔
    private float currentTime;  //记录了界面确认时间
    public Transform clonePoint;  //复制点位
    public GameObject cPrefab;  //克隆的预制件
    public TextMesh doorMax;      //Max值
    public TextMesh doorCurrent;   //Current
    public int maxNum;     //最大生成量
    public int currentNum=1;  //记录生成数量
    public int num;
    public string[] cNames = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J"};
    public string c_Name;
    /// <summary>
    /// Returns the saved float under the key, or 3 seconds when nothing has been saved yet.
    /// </summary>
    public float GetCloneSpeed(string getName)
    {
        if (PlayerPrefs.HasKey(getName))
        {
            
            return PlayerPrefs.GetFloat(getName);
        }
 

        return 3;
    }
    void Start()
    {
        clonePoint = GameObject.Find("BirthPoint").transform;
        doorMax = GameObject.Find("DoorMax").GetComponent<TextMesh>();
        doorCurrent = GameObject.Find("DoorCurrent").GetComponent<TextMesh>();
        num = 5;
        cloneInterval =GetCloneSpeed("CloneSpeed");
    }

    void Update()
    {
        CustomerCloneName();
        //时间 < 生成的时间
        if (Time.time - currentTime < cloneInterval)
        {
            return;
        }
        maxNum = DefaultData.Instance.WNExtra;
        doorMax.text = maxNum.ToString();
        // A maxNum of zero or less means no cap. With maxNum 3 and currentNum starting at 1, three
        // customers spawn, then currentNum is 4 and spawning waits; currentTime is not reset, so
        // the check repeats every frame.
        if (currentNum > maxNum && maxNum >0)
            {
                return;
            }
            Clone(c_Name+"2");
            cPrefab.transform.parent = clonePoint;
            cPrefab.transform.position = clonePoint.position;
            cPrefab.SetActive(true);
            // The door shows the count before the increment.
            doorCurrent.text = currentNum.ToString();
            currentNum++;
            currentTime = Time.time;
    }
    public void CustomerCloneName()
    {
        // Random.Range with ints excludes the upper bound, so num 5 picks among "A" to "E".
        c_Name = cNames[Random.Range(0, num)];
    }
    //用于默认情况下生成客人
    public GameObject BirthClone()
    {
        CustomerCloneName();
        GameObject obj = ObjectPool.GetInstance().GetObj("Customers/", c_Name + "2");
        obj.transform.parent = clonePoint;
        obj.transform.position = clonePoint.position;
        obj.SetActive(true);
        doorCurrent.text = currentNum.ToString();
        currentNum++;
        return obj;
    }
    public GameObject Clone(string objName)
    {
        cPrefab = ObjectPool.GetInstance().GetObj("Customers/", objName);
        return cPrefab;
    }
}
