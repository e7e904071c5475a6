/*
 * Reads the panel list into type-and-path entries once, when the singleton is first used.
 * PushPanel pauses the current top panel, gets the requested panel from GetPanel and enters it
 * before pushing. PopPanel exits the top panel and resumes the one beneath. GetPanel is the only
 * place panels are created, so each type is instantiated at most once.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Lazily created singleton that opens and closes the panels as a stack. A panel is made the first
/// time it is pushed, under UICanvas and named after its type, and kept for later pushes.
/// </summary>
public class UIManager
{
    private static UIManager _instance;

    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new UIManager();

            return _instance;
        }
    }

    private List<UIPanel> panelList;
    private Dictionary<UIPanelType, BasePanel> panelDict = new Dictionary<UIPanelType, BasePanel>();
    private Stack<BasePanel> panelStack = new Stack<BasePanel>();

    private UIManager()
    {
        // Lets LitJson turn each entry's type name into UIPanelType. It must be registered before
        // ToObject, and Enum.Parse throws on a name that the enum lacks.
        JsonMapper.RegisterImporter<string, UIPanelType>(s => (UIPanelType)System.Enum.Parse(typeof(UIPanelType), s));
        TextAsset text = Resources.Load<TextAsset>("UIPanelType");
        panelList = JsonMapper.ToObject<List<UIPanel>>(text.text);
    }

    public void PushPanel(UIPanelType panelType)
    {
        if (panelStack.Count > 0)
            panelStack.Peek().OnPause();

        BasePanel panel = GetPanel(panelType);
        panel.OnEnter();
        panelStack.Push(panel);
    }

    public void PopPanel()
    {
        // Popping an empty stack does nothing.
        if (panelStack.Count == 0)
            return;

        panelStack.Pop().OnExit();
        if (panelStack.Count > 0)
            panelStack.Peek().OnResume();
    }

    private BasePanel GetPanel(UIPanelType panelType)
    {
        BasePanel panel = panelDict.TryGetValue(panelType);
        if (panel == null)
        {
            string path = panelList.SearchPanelForType(panelType).path;
            GameObject instPanel = GameObject.Instantiate(Resources.Load<GameObject>(path));
            instPanel.name = panelType.ToString();
            // UICanvas must already be active in the scene; BuildScene makes it.
            instPanel.transform.parent = GameObject.Find("UICanvas").transform;
            panel = instPanel.GetComponent<BasePanel>();
            panelDict.Add(panelType, panel);
        }
        return panel;
    }
}
