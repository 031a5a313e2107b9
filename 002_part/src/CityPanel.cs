using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The arrival at a landmark: the arrival message, then the city menu with the travel choice.
/// </summary>
public class CityPanel : MonoBehaviour
{
    public IEnumerator VisitCity(string name, int id)
    {
        throw new NotImplementedException();
    }

    public IEnumerator VisitEndlessCity()
    {
        throw new NotImplementedException();
    }
}
