using UnityEngine;

/// <summary>
/// Shows hours passing; on close they pass and GameManager.bTimePopup clears.
/// </summary>
public class TimePopup : MonoBehaviour
{
    public int hours;
    public eTimeChange timeChange;
}
