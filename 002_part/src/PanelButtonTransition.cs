/*
 * Holds settings for a panel change with a level load and music fade; OnDestroy only clears its
 * references.
 */
using UnityEngine;

public class PanelButtonTransition : MonoBehaviour {

	public UIPanel nextPanel;
	public UIPanel[] OptionalDismissPanels;
	public GameObject transitionPrefab;
	public string LevelToLoad;
	public bool fadeMusic;
	public AudioClip nextTrack;
	public float fadeOutTime;
	Transition transition;

	void OnDestroy()
	{
		nextPanel=(UIPanel)null;
		OptionalDismissPanels = (UIPanel[])null;
		transitionPrefab=(GameObject)null;
		nextTrack=(AudioClip)null;
		transition=(Transition)null;
	}
}
