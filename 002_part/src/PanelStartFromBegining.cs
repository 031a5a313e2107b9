using UnityEngine;

public class PanelStartFromBegining : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Brings the manager's initial panel in every time this object starts, rather than
		// resuming a previous panel.
		GetComponent<UIPanelManager>().initialPanel.BringIn();
	}
}
