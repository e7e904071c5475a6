/*
 * Drives a clothed customer on the NavMesh: it walks to the locker room, queues behind other
 * customers, and at the gate trigger stops and takes out a matching unclothed customer from the
 * pool. While waiting it claims the first free project point from LoadProject for that unclothed
 * customer, then at the locker room activates it with effects and sound and returns itself to the
 * pool. With isClothes set by the unclothed customer on exit, the same component instead walks to
 * the end point and is recycled there. ISGate.isQueue and ClonePrefab.currentNum are shared with
 * the gate and the spawner.
 */
using UnityEngine;
using UnityEngine.AI;
//角色1
public class HaveColtherCustomer : MonoBehaviour
{
    [HideInInspector]
    public NavMeshAgent c_Agent;
    [HideInInspector]
    public Animator _ani;
    [HideInInspector]
    public AnimatorStateInfo aniInfo;
    [HideInInspector]
    public float aniSpeed;   //AnimatorSpeeed
    public float moveSpeed = 50;   /*角色移动速度*/
    public bool isToGate;   //是否要出门
    [HideInInspector]
    public Transform lockerRoom;   //更衣室位置
    [HideInInspector]
    public Transform endPoint;    //结束点
    [HideInInspector]
    public LoadProject loadPro;    //项目点脚本
    [HideInInspector]
    public Transform[] projectPoints;   //项目点数组
    [HideInInspector]
    public int saunaRoomMax;          //桑拿最大数量
    [HideInInspector]
    public int saunaRoomCurrent;     //当前桑拿数量
    [HideInInspector]
    public Transform ShowerRoom;     //淋浴点
    [HideInInspector]
    public Transform point;    //点
    [HideInInspector]
    public bool isClothes;
    [HideInInspector]
    public ClonePrefab clone;   //克隆
    [HideInInspector]
    public GameObject c_Prefab;   //克隆的预制件
    [HideInInspector]
    public bool isPoint;  //判断是否前往项目
    [HideInInspector]
    public float speedLevel;  //等级对应移动速度
    [HideInInspector]
    public Root rData;  //得到data表
    [HideInInspector]
    public ISGate isGate;
    [HideInInspector]
    public GameObject sePre;   //离店特效
    [HideInInspector]
    public GameObject sePreParent;
    [HideInInspector]
    public string noCName;   //无表头字符
    /// <summary>
    /// The first character of the object name, e.g. "A" from a pooled "A2", is the letter later
    /// used to fetch the matching "A1" unclothed variant.
    /// </summary>
    void Start()
    {
        //1. 配置名字
        noCName = gameObject.name.Substring(0, 1);
        //2. 获取项目点的位置
        loadPro = GameObject.Find("ProjectPoint").GetComponent<LoadProject>();
        projectPoints = loadPro.points;

        _ani = GetComponent<Animator>();
        c_Agent = GetComponent<NavMeshAgent>();
        lockerRoom = GameObject.Find("LockerRoom").transform;   //去到更衣室

        endPoint = GameObject.Find("EndPoint").transform;
        clone = GameObject.Find("BirthPoint").GetComponent<ClonePrefab>();
        ShowerRoom = GameObject.Find("ShowerRoomPoint").transform;

        isGate = GameObject.Find("Gate").GetComponent<ISGate>();

        // int.Parse throws a FormatException if the displayed text is not a whole number; both
        // values are parsed again on each GetProject call.
        saunaRoomMax = int.Parse(loadPro.saunaRoomMax.text);    //桑拿最大量
        saunaRoomCurrent =int.Parse( loadPro.saunaRoomCurrent.text); //当前数
        // Only the first route; Update sets the destination again every frame through TOAgent.
        c_Agent.SetDestination(lockerRoom.position);
        sePre = GameObject.Find("changing1");

        rData = DefaultData.Instance.data;
    }
    void Update()
    {
        _ani.speed = DefaultData.Instance.aniSpeed;    //动画速度
        c_Agent.speed = DefaultData.Instance.agentSpeed;
        //移动速度
        if (isClothes)
        {
            point =endPoint;
            c_Agent.isStopped = false;
            _ani.SetInteger("customer",0);
        }
        else
        {
            point = lockerRoom;
        }
        TOAgent(point);
        // Within 0.5 units of the end point the visit is over; isClothes is cleared first so a
        // reused object starts in the locker-room mode.
        if (Vector3.Distance(this.transform.position, endPoint.position) < 0.5f)
        {
            
            isClothes = false;
            ObjectPool.GetInstance().RecycleObj(gameObject);
        }
        // isToGate is set by the gate trigger; until then the customer only waits in the queue.
        if (isToGate)  
        {
            GetProject();
        }
        else
        {
            Queue();
        }
    }
    private void Queue()
    {
        // Walking resumes only once the gate reports no queue and the target is the locker room;
        // the stop itself comes from OnTriggerEnter touching another customer.
        if (!isGate.isQueue)
        {
            if (point==lockerRoom)
            {
                c_Agent.isStopped = false;
                _ani.SetInteger("customer", 0);
            }
        }
    }
    //TOAgent一个目标点 更衣室位置
    public void TOAgent(Transform _point)
    {
        c_Agent.SetDestination(_point.position);
    }
    /*
     * 1.进入大门    
     * 2.判断是否可以进入项目点
     *      2.1.可以进入获取项目点
     *      2.2.如果已经前往了点   进入项目点
     *      2.3.如果是回到离开位置  离开
     * ----------------------------------------------------
     * 
     */
    public void GetProject()
    {
        saunaRoomMax = int.Parse(loadPro.saunaRoomMax.text);
        saunaRoomCurrent = int.Parse(loadPro.saunaRoomCurrent.text);
        //如果没有前往点项目点判断是否有空项目点
        if (!isPoint)  
        {
                //从列队中删除从c_Prefab点
                if (loadPro.listProject.Count > 0)
                {
                    c_Prefab.GetComponent<NoColtherCustomer>().point = loadPro.listProject[0];
                    loadPro.listProject.Remove(loadPro.listProject[0]);
                    //改变状态
                    isPoint = true;
                }
        }
        else
        {   
            //回到更衣室离开商店
            if (Vector3.Distance(this.transform.position, lockerRoom.position) < 0.3f)
            {
                c_Prefab.SetActive(true); //NoColtherCustomer
                sePre.GetComponent<ParticleSystem>().Play();
                //如果playSE
                if (DefaultData.Instance.playSE)
                {
                    DefaultData.Instance._SEshuiwu1.Play();
                    DefaultData.Instance.playSE = false;
                }
                else
                {
                    DefaultData.Instance._SEshuiwu2.Play();
                    DefaultData.Instance.playSE = true;
                }

                // Flags and c_Prefab are cleared before recycling so a reused object starts a
                // fresh visit.
                isToGate = false;
                isPoint = false;
                c_Prefab = null;
                ObjectPool.GetInstance().RecycleObj(gameObject);
            }
            else
            {
                c_Agent.isStopped = false;    //停止强制移动
                _ani.SetInteger("customer", 0);
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Fetched here too so the trigger handling does not depend on Start having filled these
        // fields.
        c_Agent = GetComponent<NavMeshAgent>();
        _ani = GetComponent<Animator>();
       
        if (other.CompareTag("Gate"))
        {
            c_Agent.isStopped = true;     //强制停止强制某个动作移动
            _ani.SetInteger("customer", 5);
            // The unclothed variant is placed under the locker room now but only activated later
            // in GetProject.
            c_Prefab = clone.Clone(noCName+"1"); //克隆除无表头角色1
            c_Prefab.transform.parent = lockerRoom;   //克隆的角色父物体
            c_Prefab.transform.position = lockerRoom.position;   //克隆的角色父物体
            isToGate = true;   //出门了
        }
        
        // While heading to the locker room, touching another customer stops this one, forming the
        // queue that Queue later releases.
        if ( point ==lockerRoom)
        {
            if (other.CompareTag("Customer"))
            {
                c_Agent.isStopped = true; ;     //强制停止强制某个动作移动
                _ani.SetInteger("customer", 5);
            }
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Gate"))
        {
            // Leaving the gate clears the queue flag and frees one slot under the spawner's cap.
            isGate.isQueue = false;    //判断是否排队
            clone.currentNum--;   //生成量减1
        }
    }
}
