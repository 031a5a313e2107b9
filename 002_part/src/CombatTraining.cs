/*
 * Scene singleton over an inspector-filled list of combat techniques. Lookups go by name, and the
 * on flags round-trip through a comma-terminated string that GetSaveString writes and
 * ParseCombatTechs reads back.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatTraining : MonoBehaviour
{
	private static CombatTraining _instance;
	public CombatTech[] List;
	
	
	public static CombatTraining Instance
	{
		get
		{
			return _instance;
		}
	}
	
	
	void Awake()
	{
		_instance = this;
	}
	
	/// <summary>
	/// Returns the first technique whose name matches, so with duplicate names the later ones are
	/// never found; no match gives null.
	/// </summary>
	public CombatTech FindCombatTech( string name )
	{
		foreach( CombatTech tech in List )
		{
			if( tech.name == name )
			{
				return tech;
			}
		}
		return null;
	}
	
	public bool CheckCombatTechOn( string name )
	{
		foreach( CombatTech tech in List )
		{
			if( tech.name == name )
			{
				return tech.bOn;
			}
		}
		
		return false;
	}
	
	public CombatTech GetRandom()
	{
		return List[UnityEngine.Random.Range(0, List.Length)];
	}
	
	public string GetSaveString()
	{
		string combatTechniques = string.Empty;
		
		foreach( CombatTech tech in List )
		{
			if( tech.bOn )
			{
				// Every name gets a trailing comma, for example "a,b,", which is the form
				// ParseCombatTechs needs; with no technique on the result is empty.
				combatTechniques += tech.name + ",";
			}
		}
		
		return combatTechniques;
	}
	
	/// <summary>
	/// Only switches techniques on and never clears any. Text after the last comma is ignored, and
	/// an unknown name is skipped.
	/// </summary>
	public void ParseCombatTechs( string combatTechniques )
	{
		while( string.IsNullOrEmpty( combatTechniques ) == false &&
			   combatTechniques.Contains( "," ) )
		{
			int commaPosition = combatTechniques.IndexOf( "," );
			CombatTech combatTech = FindCombatTech( combatTechniques.Substring( 0, commaPosition ) );
			if( combatTech != null )
			{
				combatTech.bOn = true;
			}
			// Drops the consumed name and its comma: "a,b," becomes "b," and then "", which ends
			// the loop.
			combatTechniques = combatTechniques.Substring( commaPosition + 1, combatTechniques.Length - commaPosition - 1 );
		}
	}
	
	public void Reset()
	{
		for( int i = 0; i < List.Length; i++ )
		{
			// Every technique is switched off before Stats.Save is called.
			List[i].bOn = false;
		}
		
		Stats.Save( false, true );
	}
}
