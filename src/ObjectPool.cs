/*
 * Keeps deactivated GameObjects per name for reuse and caches loaded prefabs, through one lazily
 * created instance. GetObj returns a pooled object when one is waiting, otherwise loads the prefab
 * from Resources once and instantiates it; RecycleObj deactivates an object and files it under its
 * name. The name is the pool key, so renaming a pooled object sends it to a different list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    private static ObjectPool instance;

    private ObjectPool()
    {
        pool = new Dictionary<string, List<GameObject>>();

        prefabs = new Dictionary<string, GameObject>();

    }

    /// <summary>
    /// The instance is created on the first call.
    /// </summary>
    public static ObjectPool GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPool();
        }
        return instance;
    }




    //1.克隆的预设体 资源容器 key是特效名字 
    //value 预设体
    private Dictionary<string, GameObject> prefabs;

    //2.储存待使用 OR 已经被实例化的特效 容器

    private Dictionary<string, List<GameObject>> pool;




    //********** 从对象池中获取对象 ********

    public GameObject GetObj(string pathName, string objName)
    {
        GameObject preObj = null;
        // Pooled objects come back inactive; callers call SetActive(true) themselves.
        if (pool.ContainsKey(objName) && pool[objName].Count > 0)
        {
            preObj = pool[objName][0];
            pool[objName].Remove(preObj);
            return preObj;
        }
        GameObject obj = null;
        //在池子中判断 是否有

        if (prefabs.ContainsKey(objName))
        {
            //直接克隆预设体
            obj = prefabs[objName];
        }
        else
        {
            //3.资源文件夹  克隆
            obj = Resources.Load<GameObject>(pathName + objName);
            //保存资源 方便下次克隆
            prefabs.Add(objName, obj);

        }

        obj = GameObject.Instantiate(obj);
        // Instantiate appends "(Clone)" to the name; resetting it to objName lets RecycleObj file
        // the object under the key GetObj looks up.
        obj.name = objName;
        return obj;
    }




    //********** 对象池回收对象 *********

    //回收 特效对象
    public void RecycleObj(GameObject obj)
    {
        obj.SetActive(false);
        //有这个名字的key 直接加入列表
        if (pool.ContainsKey(obj.name))
        {
            pool[obj.name].Add(obj);
        }
        else
        {
            //没有这个名字的key
            pool.Add(obj.name, new List<GameObject>() { obj });
        }
    }


}
