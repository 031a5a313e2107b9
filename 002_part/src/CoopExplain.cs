/*
 * Passes straight through: on start it brings in the skin panel without waiting for any input.
 */
using UnityEngine;

public class CoopExplain : MonoBehaviour
{
    public SpriteText text;
    public BetterPanelManager PanelManager;
    public GameObject skinPanel;

    void Start()
    {
        LoadNext();
    }

    public void LoadNext()
    {
        PanelManager.BringIn(skinPanel);
    }
}
