/*
 * Drives a panel change when its button is pressed. Awake registers this component as the target
 * of a UIButton on the same object. InitTransition then dismisses the parent panel, brings in the
 * next one, dismisses extra panels and toggles the listed objects. OnDestroy clears all
 * references.
 */
using UnityEngine;

public class PanelButton : MonoBehaviour
{
	public UIPanel nextPanel;
	public UIPanel[] OptionalDismissPanels;
	public GameObject[] OptionalEnableObjects;
	public GameObject[] OptionalDisableObjects;
	public bool dismissThis = true;
	
	void OnDestroy()
	{
		nextPanel=(UIPanel)null;
		OptionalDismissPanels = (UIPanel[])null;
		OptionalEnableObjects = (GameObject[])null;
		OptionalDisableObjects = (GameObject[])null;
	}


	// Use this for initialization
	void Awake() {

		UIButton buttonComponent = GetComponent<UIButton>();
		if (buttonComponent != null)
		{
			// Only fills in an unset target or method, so values already set on the button are
			// kept.
			if(buttonComponent.scriptWithMethodToInvoke == null)
			{
			   buttonComponent.scriptWithMethodToInvoke = this;		
			}
			if(buttonComponent.methodToInvoke == string.Empty)
			{
			buttonComponent.methodToInvoke = "InitTransition";
			}
		}
	}
	
	public void InitTransition() {
		
		if(dismissThis)
		{
			//dismiss Self
			UIPanel parentpanel = transform.parent.GetComponent<UIPanel>();
			parentpanel.Dismiss();
		}
		if(nextPanel != null)
		{
		nextPanel.BringIn();
		}
		
		// foreach over a null array throws, so each optional array must be at least empty.
		foreach (UIPanel panel in OptionalDismissPanels)
		{
			panel.Dismiss();
		}
		foreach (GameObject objectToEnable in OptionalEnableObjects)
		{
			objectToEnable.SetActive(true);
		}
		foreach (GameObject objectToDisable in OptionalDisableObjects)
		{
			objectToDisable.SetActive(false);
		}
	}
	
	public void DismissThis() {
		//dismiss Self
		UIPanel parentpanel = transform.parent.GetComponent<UIPanel>();
		parentpanel.Dismiss();
	}
}
