/*
 * Holds one party member's health and radiation, each clamped to 0–100, plus their condition,
 * sickness with a remaining term, and infection. Each change method returns a message for the
 * caller to show, or null when nothing notable happened. Stats.players[0] is treated as the
 * player: at zero health they die instead of passing out. incapThisTurn links ChangeHealth to
 * ChanceToDie, so a member incapacitated this turn skips one death roll.
 */
using UnityEngine;

[System.Serializable]
public class PartyMember
{
	public string playerName;
	public int health;
	public int radiation;
	public eCondition condition;
	public string sickness;
	public int sicknessTerm;
	public bool infected;
	/// <summary>
	/// Set when ChangeHealth incapacitates the member and cleared by the next ChanceToDie, which
	/// skips its roll; Serialize does not store it.
	/// </summary>
	private bool incapThisTurn;

	public PartyMember()
	{
		playerName = string.Empty;
		health = 100;
		radiation = 0;
		condition = eCondition.Healthy;
		sickness = string.Empty;
		sicknessTerm = 0;
		infected = false;
		incapThisTurn = false;
	}

	/// <summary>
	/// Stores (bSaving) or reads this member under the current save slot's keys of its party slot;
	/// Stats.SerializeJourney keeps its name.
	/// </summary>
	public void Serialize(int PlayerNum, bool bSaving)
	{
		string key = "Player" + PlayerNum;
		Stats.Serialize(Stats.Slot(key + "Health"), ref health, bSaving);
		Stats.Serialize(Stats.Slot(key + "Radiation"), ref radiation, bSaving);
		Stats.Serialize(Stats.Slot(key + "Condition"), ref condition, bSaving);
		Stats.SerializeString(Stats.Slot(key + "Sickness"), ref sickness, bSaving);
		Stats.Serialize(Stats.Slot(key + "SicknessTerm"), ref sicknessTerm, bSaving);
		Stats.Serialize(Stats.Slot(key + "Infected"), ref infected, bSaving);
	}
	
	//changes 0-3 to healthy - dead
	public string GetConditionString()
	{
		// Any other value gives an empty string.
		switch(condition)
		{
		case eCondition.Healthy:
			return "Healthy";
		case eCondition.Sick:
			return "Sick";
		case eCondition.PassedOut:
			return "PassedOut";
		case eCondition.Dead:
			return "Dead";
		default:
			return string.Empty;
		}
	}

	public string ChangeHealth(int amount)
	{
		string retValue = null;

		//Blerg.  This is the only function that deal with Mister Clean and could change to apply there, but I'm lazy and don't want this check being performed every frame.
		if(Stats.MiscCarPart != null && amount < 0)
		{
			if(Stats.MiscCarPart.name == "Air Freshener")
			{
				if(this == Stats.players[0] || this == Stats.players[1])
				{
					amount++;
				}
			}
		}
		// A dead member's health is not changed.
		if (condition != eCondition.Dead)
		{
			health = Mathf.Clamp(health + amount, 0, 100);
		}
		// Only an amount of exactly -100 kills outright. After the freshener adjustment, -100 to
		// player 0 or 1 becomes -99, which takes the zero-health path instead.
		if (amount == -100)
		{
			Kill();
		}
		else if (health == 0 && condition != eCondition.PassedOut && condition!= eCondition.Dead)
		{
			condition = eCondition.PassedOut;
			sicknessTerm = 0;
			retValue = playerName + " has become incapacitated.";
			incapThisTurn = true;
			//kill me off!
			if(Stats.players[0] == this)
			{
				Kill();
				if(infected)
				{
					retValue = playerName + " turned.";
				}
				else if (sickness != string.Empty)
				{
					if (playerName.ToLower() == "chuck norris")
					{
						retValue = sickness + " has died of " + playerName;
					}
					else
					{
						retValue = playerName + " has died of " + sickness;
					}
					if(sickness == "dysentery")
					{
						CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_DonBillAndPaul);
					}
				}
				else
				{
					retValue = playerName + " has died.";
				}
			}
		}
		//this person is not incapacitated!
		if(health > 0 && condition == eCondition.PassedOut)
		{
			condition = eCondition.Healthy;
			sickness = string.Empty;
			SkullInfo.Instance.Increment(eSkull.Heal_Incapped, true);
		}

		return retValue;
	}

	public string ChangeRadiation(int amount)
	{
		string retValue = null;
		if (condition != eCondition.Dead)
		{
			// Messages only mark crossings of 33: 30 plus 5 reaches 35 and starts sickness, while
			// 40 to 50 returns null.
			bool before = radiation >= 33;
			radiation = Mathf.Clamp(radiation + amount, 0, 100);
			bool after = radiation >= 33;
			if(!before && after)
			{
				retValue = playerName + " is getting radiation sickness.";
			}
			else if(before && !after)
			{
				retValue = playerName + " no longer has radiation sickness.";
			}
		}
        return retValue;
	}

	//make sure we tick sickness first!
	public string TickSickness()
	{
		if(condition == eCondition.Sick)
		{
			// Recovery comes when the term passes below zero, so a term of 2 lasts three ticks: 1,
			// then 0, then -1 and healthy.
			sicknessTerm--;
			if(sicknessTerm == -1)
			{
				condition = eCondition.Healthy;
				string tempSickness = sickness;
				sickness = string.Empty;
				return playerName + " no longer has " + tempSickness + ".";
			}
		}
		return null;
	}

	public string ChanceToDie(int chance)
	{
		string retValue = null;
		// Skips exactly one roll after incapacitation.
		if(incapThisTurn)
		{
			incapThisTurn = false;
			return null;
		}
		
		// Random.Range with ints returns 0 to 99, so a chance of 25 kills one time in four; 0
		// never kills and 100 always does.
		if(UnityEngine.Random.Range(0, 100) < chance)
		{
			Kill();
			if(infected)
			{
				PartyMember bitten = null;
				// Only slots 1 to 4 are searched; the victim comes from Stats.RandomPartyMember
				// given this member's slot.
				for(int i=1; i<5; i++)
				{
					if(Stats.players[i] == this)
					{
						bitten = Stats.RandomPartyMember(ref Stats.players[i]);
					}
				}
				bitten.Infect(true);
				string bittenName = string.Empty;
				if(bitten == Stats.players[0])
				{
					bittenName = "you";
				}
				else
				{
					bittenName = bitten.playerName;
				}
				retValue = playerName + " turned and bit " + bittenName + " before you put them down.";
			}
			else if (sickness != string.Empty)
			{
				if (playerName.ToLower() == "chuck norris")
				{
					retValue = sickness + " has died of " + playerName;
				}
				else
				{
					retValue = playerName + " has died of " + sickness;
				}
				if(sickness == "dysentery")
				{
					CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_DonBillAndPaul);
				}
			}
			else
			{
				retValue = playerName + " has died.";
			}
		}
		return retValue;
	}

	public void Infect(bool infect)
	{
		// Infection can only be set; Infect(false) leaves it unchanged.
		if(infect)
		{
			infected = infect;
		}
	}

	public void Kill()
	{
		health = 0;
		condition = eCondition.Dead;
		// In endless mode, every death records one endless death. The player's death records one
		// more for each member whose condition is not Dead.
		if(Stats.Endless)
		{
			Stats.SetEndlessDeath();
		}
		if(Stats.players[0] == this && Stats.Endless)
		{
			foreach(PartyMember pm in Stats.players)
			{
				if(pm.condition != eCondition.Dead)
				{
					Stats.SetEndlessDeath();
				}
			}
		}
	}

	public void Revive()
	{
		// Revive restores 20 health and clears radiation and sickness, but leaves infection as it
		// is.
		condition = eCondition.Healthy;
		health = 20;
		radiation = 0;
		sickness = string.Empty;
		sicknessTerm = 0;
	}
}
