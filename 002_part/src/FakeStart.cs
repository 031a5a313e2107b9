/*
 * Lets a scene be started directly in debug builds. In Awake it checks whether a core object and a
 * named first player exist. If either is missing, it creates the core from the prefab and fills
 * Stats with a random leader, a party, supplies, distance and time so the scene can run. Inspector
 * flags choose expansion ownership, a dead leader, the end-of-road distance, endless mode and
 * whether extra allies are made. Non-debug builds skip all of it.
 */
using UnityEngine;
 

public class FakeStart : MonoBehaviour
{
    public GameObject coreStuff;
    public bool hasEndless, hasFinalCut;
    public bool bDead, bEnd, bEndless;
    public bool bCreateAllies = true;

    void Awake()
    {
        if (Debug.isDebugBuild)
        {
            GameManager.LogToPlayerPrefs("Awake in fakestart");
            // Ends up true when the player array is null or empty, its first slot is null, or the
            // first player has an empty name.
            bool bNullPlayers = false;

            if (Stats.players != null)
            {
                if (Stats.players.Length != 0)
                {
                    if (Stats.players[0] != null)
                    {
                        if(string.IsNullOrEmpty(Stats.players[0].playerName))
                        {
                            bNullPlayers = true;
                        }
                    }
                    else
                    {
                        bNullPlayers = true;
                    }
                }
                else
                {
                    bNullPlayers = true;
                }
            }
            else
            {
                bNullPlayers = true;
            }

            // A tutorial run never counts as having missing players, so in the tutorial only a
            // missing core triggers setup.
            if (Stats.bTutorial)
            {
                bNullPlayers = false;
            }

            if (CoreStuff.Instance == null || bNullPlayers)
            {
                // The inspector's ownership flags are applied only when the core is created here.
                if (CoreStuff.Instance == null)
                {
                    Debug.Log("No core. Setting Endless: " + hasEndless + " Final Cut: " + hasFinalCut);
                    GameObject.Instantiate(coreStuff);
                    Stats.bOwnsEndlessExpansion = hasEndless;
                    Stats.bOwnsFinalCut = hasFinalCut;
                }

                // Clearing the first two slots and the fuel leads into the party and supply blocks
                // below.
                Stats.players[0] = null;
                Stats.players[1] = null;
                Stats.Fuel = 0;

                if (bEnd)
                {
                    Stats.TotalDistance = 5700;
                }
                else
                {
                    Stats.TotalDistance = 0;
                }

                if (bEndless)
                {
                    Stats.Endless = true;
                }

                if (Stats.players[0] == null)
                {
                    GameManager.LogToPlayerPrefs("Player 0 is null");
                    Debug.Log("Player 0 is null");
                    // The integer Range(0, 4) yields 0 to 3, which is doubled to skin values 0, 2,
                    // 4 or 6.
                    Stats.SkinType = (eSkin)(UnityEngine.Random.Range(0, 4) * 2);
                    // The integer range excludes 5, so the random car is one of 0 to 4.
                    Stats.CarType = (eCar)UnityEngine.Random.Range(0, 5);
                    // The leader's name depends on whether the chosen skin is one of the two
                    // female skins.
                    Stats.NewPlayer((Stats.SkinType == eSkin.WhiteFemale || Stats.SkinType == eSkin.BlackFemale) ? "June" : "Max");
                    Stats.NewPlayer("Nathan");
                    Stats.NewPlayer("Jak");
                    Stats.NewPlayer("Ellie");
                    Stats.NewPlayer("MAN-BAT");
                    Stats.SetDifficultyMedium();
                    GameManager.friendsLostInFinale = 4;
                }
                // Kills the leader created above, so the scene starts with a dead leader.
                if (bDead)
                {
                    Stats.players[0].Kill();
                }

                if (bCreateAllies && Stats.players[1] == null)
                {
                    GameManager.LogToPlayerPrefs("Player 1 is null");
                    Debug.Log("Player 1 is null");
                    Stats.NewPlayer("If you see");
                    Stats.NewPlayer("this than");
                    Stats.NewPlayer("the game");
                    Stats.NewPlayer("broke");
                }

                // Default supplies are given only when fuel is still zero.
                if (Stats.Fuel == 0)
                {
                    Debug.Log("supplies are empty");
                    Stats.Fuel = 30;
                    Stats.Food = 150;
                    Stats.Medkit = 2;
                    Stats.Muffler = 1;
                    Stats.Battery = 1;
                    Stats.Tire = 1;
                    Stats.Ammo = 200;
                    Stats.Money = 50;
                    Stats.Scrap = 20;
                }

                // Sets the clock to 12 only for a start at distance 0.
                if (Stats.TotalDistance == 0)
                {
                    Stats.Time = 12;
                }

                Stats.ClearTravelUpgrades(true);

                GameManager.resumePanel.SetActive(false);
            }
        }
    }
}
