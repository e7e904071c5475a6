using UnityEngine;

//检测是否门口有客人
public class ISGate : MonoBehaviour {
    public bool isQueue;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	 
	}
   
    /// <summary>
    /// Any customer inside the gate trigger sets isQueue. Only HaveColtherCustomer clears it, when
    /// it leaves the gate.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.tag.Equals("Customer"))
        {
            isQueue = true;
        }
        
    }
}
