using System.Collections;
using UnityEngine;

/// <summary>
/// A fade between levels or panels: the change is made after the fade, or at once, and the
/// transition object then destroys itself.
/// </summary>
public class Transition : MonoBehaviour
{
    public float fadeTime = 0.5f;

    public void Init(string level, bool bImmediate)
    {
        StartCoroutine(Change(level, null, null, bImmediate));
    }

    public void Init(BetterPanelManager bpm, GameObject panel)
    {
        StartCoroutine(Change(null, bpm, panel, false));
    }

    IEnumerator Change(string level, BetterPanelManager bpm, GameObject panel, bool bImmediate)
    {
        if (!bImmediate)
        {
            yield return new WaitForSeconds(fadeTime);
        }
        if (level != null)
        {
            Application.LoadLevel(level);
        }
        else
        {
            bpm.BringIn(panel);
        }
        Destroy(gameObject);
    }
}
