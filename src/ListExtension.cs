/*
 * Returns the first panel whose UIPanelType matches the given type, or null when none matches or
 * the list is empty.
 */
using System.Collections.Generic;
public static class ListExtension 
{
    public static UIPanel SearchPanelForType(this List<UIPanel> list,UIPanelType type)
    {
        foreach(UIPanel item in list)
        {
            if (item.UIPanelType == type)
            {
                return item;
            }
        }
        return null;
    }
}
