/*
 * Each difficulty button stores its setting in Stats and then brings in the skin panel, so the
 * difficulty is set before the skin panel opens.
 */
using UnityEngine;

public class DifficultyPanel : MonoBehaviour
{
    public BetterPanelManager PanelManager;
    public GameObject skinPanel;

    public void Easy()
    {
        Stats.SetDifficultyEasy();
        LoadNext();
    }

    public void Normal()
    {
        Stats.SetDifficultyMedium();
        LoadNext();
    }

    public void Difficult()
    {
        Stats.SetDifficultyHard();
        LoadNext();
    }
    public void Suicide()
    {
        Stats.SetDifficultyHarder();
        LoadNext();
    }

    public void LoadNext()
    {
        PanelManager.BringIn(skinPanel);
    }
}
