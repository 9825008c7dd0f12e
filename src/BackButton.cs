using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the open popups; the back key (Escape) closes the newest one.
/// </summary>
public class BackButton : MonoBehaviour
{
    private static readonly List<IPopup> popups = new List<IPopup>();

    public static void AddPopup(IPopup popup)
    {
        popups.Add(popup);
    }

    public static void RemovePopup(IPopup popup)
    {
        popups.Remove(popup);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && popups.Count > 0)
        {
            popups[popups.Count - 1].RemovePopup();
        }
    }
}
