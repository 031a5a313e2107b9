using UnityEngine;

/// <summary>
/// Shows one of its panels (its children) at a time: bringing one in hides the one shown now.
/// </summary>
public class BetterPanelManager : MonoBehaviour
{
    public GameObject lastPanel;

    public void BringIn(GameObject panel)
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject != panel && child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(false);
            }
        }
        panel.SetActive(true);
    }

    /// <summary>
    /// Brings in the panel of that name.
    /// </summary>
    public void BringIn(string panelName)
    {
        BringIn(transform.FindChild(panelName).gameObject);
    }
}
