/// <summary>
/// One entry of the panel list: the panel's type and the Resources path of its prefab.
/// </summary>
public class UIPanel
{
    public UIPanelType UIPanelType;
    public string path;
}
