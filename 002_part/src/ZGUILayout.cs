/*
 * Centers immediate-mode layout content on screen. BeginFullCenter opens a screen-sized area in
 * scaled units, inset by buffer on each side, and surrounds nested groups with flexible space;
 * EndFullCenter closes them in reverse order and must follow it.
 */
using UnityEngine;

public class ZGUILayout
{
	public static void BeginFullCenter()
	{
		BeginFullCenter(0);
	}
	
	public static void BeginFullCenter(float buffer)
	{
		float scale = GameManager.Scale;
		// Example: a width of 1920 at scale 2 with buffer 10 gives w = 940 and x = (960 − 940) / 2
		// = 10.
		float w = Screen.width/scale - buffer * 2;
		float h = Screen.height/scale - buffer * 2;
		GUILayout.BeginArea(new Rect((Screen.width/scale - w) / 2, (Screen.height/scale - h) / 2, w, h));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();		
	}
	
	public static void EndFullCenter()
	{
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
        GUILayout.EndArea();
	}
}
