using UnityEngine;

/// <summary>
/// Lazily created singleton that shows a form of the customer panel.
/// </summary>
public class CustomerManager
{
    private static CustomerManager _instance;

    public static CustomerManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new CustomerManager();

            return _instance;
        }
    }

    /// <summary>
    /// Shows the CustomerPanel's child named after the type; the panel must be open.
    /// </summary>
    public void GetUICustomerForm(UICustomerType type)
    {
        GameObject.Find("CustomerPanel").transform.Find(type.ToString()).gameObject.SetActive(true);
    }
}
