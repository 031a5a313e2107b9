/*
 * Scrolls like its base class. When Stats.Weather differs from the value cached last frame, it
 * plays that weather's animation on every sprite prefab.
 */
using UnityEngine;

public class WeatherBackground : ScrollingBackground {

	private eWeather previousWeather;
	
	// Update is called once per frame
	public override void Update () 
	{	
		base.Update ();
		
		if(previousWeather != Stats.Weather)
		{
			foreach(GameObject spriteGameObject in spritePrefabs)
			{
				spriteGameObject.GetComponent<PackedSprite>().PlayAnim (WeatherFrame (Stats.Weather));
			}
		}
		
		previousWeather = Stats.Weather;
	}
	
	/// <summary>
	/// Maps weather to an animation index: Rain gives 5, and unlisted values give 0.
	/// </summary>
	public int WeatherFrame(eWeather condition)
	{
		switch(condition)
		{
		case eWeather.Rain :
			return 5;
		case eWeather.Blizzard :
			return 1;
		case eWeather.Sand :
			return 2;
		case eWeather.Heat :
			return 3;
		case eWeather.Fog :
			return 4;
		default :
			return 0;
		}
	}
}
