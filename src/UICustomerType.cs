/// <summary>
/// The forms of the customer panel; each names its child of the CustomerPanel.
/// </summary>
public enum UICustomerType
{
    SaunaRoom
}
