using System;
using UnityEngine;

/// <summary>
/// A road backdrop that follows the landmark's background, or the endless one.
/// </summary>
public class ApocoBackground : MonoBehaviour
{
    public void CheckSetting()
    {
        throw new NotImplementedException();
    }
}
