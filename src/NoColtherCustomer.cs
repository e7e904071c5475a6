/*
 * Drives an unclothed customer through a visit: it walks to the project point handed to it, plays
 * a timed treatment there, and in the bath area moves between random sauna spots and the shower
 * point. After the cheer animation it heads to the exit, where it swaps back to a clothed
 * customer, adds experience and returns to the pool. Project points are shared through
 * LoadProject.listProject: a point is removed when assigned and added back here when a treatment
 * ends or the bath is left. Repeated taps off the UI speed the customer up.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
public class NoColtherCustomer : MonoBehaviour
{
    [HideInInspector]
    public NavMeshAgent c_Agent;
    public float moveSpeed = 10;   /*角色移动速度*/
    [HideInInspector]
    public bool isToGate;   //是否要出门
    [HideInInspector]
    public Transform lockerRoom;   //更衣室位置
    [HideInInspector]
    public Transform endPoint;    //结束点
    [HideInInspector]
    public LoadProject loadPro;   //项目点脚本
    [HideInInspector]
    public Transform point;   //项目点 利用生成效果得到项目点
    [HideInInspector]
    public ClonePrefab clone;     //克隆

    [HideInInspector]
    public GameObject c_Prefab;  //克隆的预制件
    [HideInInspector]
    public Vector3 c_Point;
    [HideInInspector]
    public bool isCheer;  //是否到达收取点
    [HideInInspector]
    public Animator _ani;
    [HideInInspector]
    public AnimatorStateInfo aniInfo;
    [HideInInspector]
    public float aniSpeed;   //AnimatorSpeeed
    [HideInInspector]
    public int num;   //项目点序列
    [HideInInspector]
    public int ani;   //动画序列
    [HideInInspector]
    public Transform ShowerRoom;     //浴室
    [HideInInspector]
    public bool isSR;       //是否去泡澡室
    [HideInInspector]
    public Transform project;  //临时项目点
    [HideInInspector]
    public GameObject waiter;  //去淋浴房//服务人员
    [HideInInspector]
    public bool isSRPoint;  //淋浴点
    [HideInInspector]
    public float speedLevel;  //等级对应移动速度
    [HideInInspector]
    public float projectTime;//项目点运行时间
    [HideInInspector]
    public Root rData;  //得到data表
    [HideInInspector]
    public Collider _collider;//胶囊碰撞器

    [HideInInspector]
    public GameObject ladyBird; 
    [HideInInspector]
    public GameObject sePreSweat;  //泡澡室特效
    [HideInInspector]
    public GameObject sePreChanging; //脱绬服特效
    [HideInInspector]
    public GameObject sePreGold;  //赚钱特效
    [HideInInspector]
    public GameObject WaterRipple;
    [HideInInspector]
    public GameObject sePreParent;
    [HideInInspector]
    public int clickCount;
    [HideInInspector]
    public float clickTime;

    [HideInInspector]
    public GameObject getGoldPoint;
    [HideInInspector]
    public TextMesh getGoldText;
    [HideInInspector]
    public string itemGold;   //获得金额
    [HideInInspector]
    public string noCName;   // 去除表头字符


    void Start()
    {
        // Same letter as the clothed customer, so the exit fetches the matching "<letter>2".
        noCName = name.Substring(0, 1);
        // The gold effect and the gold label are expected as the first two children of the first
        // child, and the label's first child carries the TextMesh.
        sePreGold =transform.GetChild(0).GetChild(0).gameObject;
        getGoldPoint = transform.GetChild(0).GetChild(1).gameObject;
        getGoldText=getGoldPoint.transform.GetChild(0).GetComponent<TextMesh>();
        // Read again every frame in Update, so a changed getGoldTime applies to the next wait.
        projectTime = DefaultData.Instance.btnClick.getGoldTime;
        _ani = GetComponent<Animator>();
        loadPro = GameObject.Find("ProjectPoint").GetComponent<LoadProject>();
        c_Agent = GetComponent<NavMeshAgent>();
        lockerRoom = GameObject.Find("LockerRoom").transform;
        endPoint = GameObject.Find("EndPoint").transform;
        ShowerRoom = GameObject.Find("ShowerRoomPoint").transform;
        // The helper is hidden between waterings, where GameObject.Find misses it.
        ladyBird = ShowerRoom.GetChild(0).gameObject;
        sePreSweat = GameObject.Find("zhengqi");
        sePreChanging = GameObject.Find("changing2");
        clone = GameObject.Find("BirthPoint").GetComponent<ClonePrefab>();
        _collider = GetComponent<Collider>();
        rData = DefaultData.Instance.data;
    }

    //克隆方法
    public GameObject Clone(string objName)
    {
        // Loads from the "Pre/" resource folder, while the helper below comes through
        // ClonePrefab.Clone and the "Customers/" folder.
        return ObjectPool.GetInstance().GetObj("Pre/", objName);
    }
    void Update()
    {
        // Layer 0 state is read once per frame and used by both the watering and the cheer checks.
        aniInfo = _ani.GetCurrentAnimatorStateInfo(0);    //得到当前动画播放帧


        _ani.speed = DefaultData.Instance.aniSpeed;    //动画速度
        c_Agent.speed = DefaultData.Instance.agentSpeed;

        projectTime = DefaultData.Instance.btnClick.getGoldTime;

        if (isSRPoint)
        {
            ShowerRoomMove();
            if (aniInfo.IsName("watering"))
            {
                // Past 90% of the watering animation the customer is released, the helper hidden
                // and gold added; clearing isSRPoint stops further ShowerRoomMove calls.
                if (aniInfo.normalizedTime > 0.9f)       //强制播放动作 
                {
                    c_Agent.isStopped = false;
                    _ani.SetInteger("customer", 0);
                    //播放完毕
                    ladyBird.SetActive(false);
                    DefaultData.Instance.GoldData();
                    isSRPoint = false;
                }
            }
        }

        //判断动作时间并且时间间隔发生改变
        getGoldPoint.transform.LookAt(Camera.main.transform);
        //播放动画到结束帧变增加经验(判断添加经验)
        if (aniInfo.IsName("cheer"))
        {
            
            // Past 80% of "cheer" the gold is shown and the customer heads to the exit. isCheer
            // keeps this to the first such frame of the visit.
            if (aniInfo.normalizedTime > 0.8f && !isCheer)  //强制运行得到结果
            { 
                itemGold = DefaultData.Instance.disCurrentGold.ToString();
                getGoldPoint.SetActive(true) ;
              
                getGoldText.text = DefaultData.Instance.TextDisplay(itemGold);
                DefaultData.Instance.GetGoldAudio.Play();

                sePreGold.SetActive(true);
                isCheer = true;

                // The label is hidden one second later; the gold effect stays until the exit.
                StartCoroutine(GetGoldTextTime());

                point = endPoint;

            }

        }

       
        

        //移动前
        if (c_Agent.enabled)
        {
            // A customer with no assigned point goes straight to the exit.
            if (point == null)
            {
              
                point = endPoint;
            }
           
            c_Agent.SetDestination(point.position);
        }
        //收取完成运行标志改变 agent和_collider开启是否运行状态
        if (point == endPoint)
        {
            //设置自动运行
            c_Agent.enabled = true;
            //开启碰撞
            _collider.enabled = true;
        }

        // The tap counter resets after 2 seconds without a tap; taps on the UI still refresh
        // clickTime, so they keep the count alive without adding to it.
        if (Time.time - clickTime>2)
        {
            clickCount = 0;
        }
        // Four or more counted taps, each within 2 seconds of the last, boost animation and
        // walking speed. projectTime was re-read this frame, so it becomes getGoldTime minus 0.5
        // but not below 10: 12 gives 11.5, 10.2 gives 10.
        if (clickCount>3)
        {
            _ani.speed =4;
            projectTime -= 0.5f;
            c_Agent.speed = 6;
            if (projectTime<10)
            {
                c_Agent.speed = 6;
                projectTime = 10;

            }

        }
        else
        {
            _ani.speed = DefaultData.Instance.aniSpeed;    //动画速度
            c_Agent.speed = DefaultData.Instance.agentSpeed;
        }
        // A mouse press or the start of the first touch both count as a tap.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount>0&&Input.GetTouch(0).phase==TouchPhase.Began))
        {
            clickTime = Time.time;

            if (EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("当前触摸在UI上");
                
            }
            else
            {
                clickCount++;
                Debug.Log("当前没有触摸在UI上");
            }
        }
        

    }
    //GetGold中的表现方式
    System.Collections.IEnumerator GetGoldTextTime()
    {
        //等待限制时间，到达时间删除
        yield return new WaitForSeconds(1);
        getGoldPoint.SetActive(false);
    }

    
    //进入项目点
    private void OnTriggerEnter(Collider other)
    {

        
        // Only the point assigned to this customer counts, so passing another project point does
        // nothing.
        if (other.CompareTag("Project") && other.transform.Equals(point))
        { 
                //临时保存项目点
                project = other.transform;
                c_Agent.isStopped = true;      //运行状态
                // The agent and collider stay off during the treatment so the customer holds the
                // snapped pose; Update turns them back on once point is endPoint.
                c_Agent.enabled = false;        //开启关闭计算范围
                _collider.enabled = false;      //消除碰撞范围
                transform.position = other.transform.position;    //移动点设置为point点的位置
                transform.rotation = other.transform.rotation;     //移动点设置为point点的角度
                ani = 0;       //设置无动画

                // The name of the point's second child picks the treatment: 1001 to 1003 give
                // animation 1, 2001 to 2003 give 2, anything else 0.
                switch (other.transform.GetChild(1).name)
                {
                    case "1001":
                    case "1002":
                    case "1003":
                        ani = 1;
                        break;
                    case "2001":
                    case "2002":
                    case "2003":
                        ani = 2;
                        break;
                    default:
                        break;
                }
                //如果是1闷骨头  2侧肩 
                if (ani == 1)
                {
                    
                    // c_Point is where ToProject moves the customer when the treatment ends.
                    c_Point = other.transform.GetChild(0).position;
                    WaterRipple = other.transform.GetChild(1).GetChild(0).gameObject;
                    WaterRipple.SetActive(true);

                }
                if (ani == 2)
                {

                    //生成服务人员
                    waiter = clone.Clone("ToolMan");
                    // The helper is attached to the point's first child at its origin and recycled
                    // in ToProject.
                    waiter.transform.parent = other.transform.GetChild(0);
                    waiter.transform.localPosition = Vector3.zero;
                    waiter.transform.rotation = other.transform.GetChild(0).rotation;
                    waiter.SetActive(true);
                    waiter.GetComponent<Animator>().SetInteger("customer", 6);
                    c_Point = other.transform.GetChild(0).position;
                }

                _ani.SetInteger("customer", ani); //设置动画状态 
                StartCoroutine(ToProject());    //协同程序
          
        }
        //进入泡澡室
        if (other.name.Equals("SRPoint"))
        {
            //进入泡澡室
            if (point == ShowerRoom)
            {
                // point equals ShowerRoom only when the bath was handed out as a project, so this
                // counts the customer in.
                loadPro.SRCurrent++;   //泡澡室中数量改变，确认客人进入泡澡室
                isSR = true;
            }
            // Leaving the bath with isSR set counts the customer out and puts ShowerRoom back on
            // the shared list.
            if (point != ShowerRoom && isSR)
            {
                Debug.Log(isSR);
                loadPro.SRCurrent--;
                loadPro.listProject.Add(ShowerRoom);
                isSR = false;
            }

            // After projectTime this sends the customer on to the shower point.
            StartCoroutine(ToShowerRoom());    //协同程序

            if (point != endPoint)
            {
                // The index is 0 to 11, so SRPoints needs at least 12 entries; returning here
                // skips the exit check on this call.
                num = Random.Range(0, 12);
                point = loadPro.SRPoints[num];

                isSRPoint = true;
                return;
            }
           
        }
        //离店
        if (other.CompareTag("Exit"))
        {
            //生成小人
            c_Prefab = clone.Clone(noCName+"2");    
            c_Prefab.transform.position = other.transform.position;         //克隆的角色父物体
            c_Prefab.GetComponent<HaveColtherCustomer>().isClothes = true;
            c_Prefab.SetActive(true);
            sePreChanging.GetComponent<ParticleSystem>().Play();
            sePreGold.SetActive(false);
            // Experience rises by 2 with double experience, otherwise by 1, and is saved under
            // "Exp".
            if (DefaultData.Instance.isDoubleExp)
            {
                DefaultData.Instance.Exp =DefaultData.Instance.Exp + 2;
            }
            else
            {
                DefaultData.Instance.Exp=DefaultData.Instance.Exp+1;
            }
            PlayerPrefs.SetInt("Exp", DefaultData.Instance.Exp);
            c_Prefab = null;
            // Cleared so the pooled object can cheer again on its next visit.
            isCheer = false;
            ObjectPool.GetInstance().RecycleObj(gameObject); //回收
        }

    }

    //项目点位置变化协同程序
    System.Collections.IEnumerator ToProject()
    {

        // WaitForSeconds takes projectTime as it is when the coroutine starts, so a later tap
        // boost does not shorten a running treatment.
        yield return new WaitForSeconds(projectTime);
        DefaultData.Instance.GoldData(); //用于项目增加演习
        // The point goes back on the shared list for the next customer.
        loadPro.listProject.Add(project);
        //播放完毕关闭
        _ani.SetInteger("customer", 0);
        // Moved to the pose point saved on entry; the agent stays disabled here.
        transform.position = c_Point;
        //关闭资源特效
        if (ani == 2)
        {
            // Only treatment 2 spawned a helper; the ripple is set only by treatment 1.
            ObjectPool.GetInstance().RecycleObj(waiter); //回收服务人员
        }
        else if (WaterRipple != null)
        {
            WaterRipple.SetActive(false);
        }
    }

    //泡澡室位置变化协同程序
    System.Collections.IEnumerator ToShowerRoom()
    {

        yield return new WaitForSeconds(projectTime);
        
        // ShowerRoomPoint becomes the target, which ShowerRoomMove treats as the shower.
        point = loadPro.ShowerRoomPoint;

        c_Agent.isStopped = false;
    }
    //播放动画音效方法
    public void PlaySE()
    {
        // Plays the shared watering sound held by DefaultData.
        DefaultData.Instance.sePreWatering.Play();
    }
    //播放动画蒸汽特效方法
    public void PlaySweat()
    {
        // Plays the steam particle system found in Start.
        sePreSweat.GetComponent<ParticleSystem>().Play();
    }
    
    /// <summary>
    /// Runs each frame while isSRPoint is set. Within 1 unit of the target the customer is stopped
    /// and snapped to the point's pose; farther away it walks with animation 0.
    /// </summary>
    public void ShowerRoomMove()
    {
        if (isSRPoint)
        {
            if (point == loadPro.ShowerRoomPoint)
            {
                //到达后顿时位置
                if (Vector3.Distance(transform.position, point.position) < 1f)
                {

                    //停止移动状态
                    c_Agent.isStopped = true;
                    //设置transform位置为point
                    transform.position = point.position;
                    transform.rotation = point.rotation;
                    // The helper is shown and animation 4 played; Update watches for the watering
                    // state to end this.
                    ladyBird.SetActive(true);
                    _ani.SetInteger("customer", 4);
                    //淋浴


                }
                else
                {
                    c_Agent.isStopped = false;    //恢复状态
                    _ani.SetInteger("customer", 0);     //恢复动作
                }
                
            }
            else
            {
                //到达后顿时位置
                if (Vector3.Distance(transform.position, point.position) < 1f)
                {

                    //停止移动状态
                    c_Agent.isStopped = true;
                    //设置transform位置为point
                    transform.position = point.position;
                    transform.rotation = point.rotation;
                    // Animation 3 plays at a sauna spot.
                    _ani.SetInteger("customer", 3);
                    //泡澡（进入泡Sauna）执行代码
                   
                }
                else
                {
                    c_Agent.isStopped = false;    //恢复状态
                    _ani.SetInteger("customer", 0);     //恢复动作
                }
                //随机更换泡澡室位置点
                if (point.childCount > 0)
                {
                    num = Random.Range(0, 12);
                    point = loadPro.SRPoints[num];
                }
            }
           
        }
       
    }
}
