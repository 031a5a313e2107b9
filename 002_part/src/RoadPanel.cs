using System;
using UnityEngine;

/// <summary>
/// The road screen: the party's names and conditions, and the stop menu.
/// </summary>
public class RoadPanel : MonoBehaviour
{
    public void OpenMenu()
    {
        throw new NotImplementedException();
    }

    public void UpdateDisplay()
    {
        throw new NotImplementedException();
    }
}
