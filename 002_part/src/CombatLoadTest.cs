/*
 * Sets ammo to 100 and then loads the combat scene.
 */
using UnityEngine;

public class CombatLoadTest : MonoBehaviour {

    void Start()
    {
        Stats.Ammo = 100;
        Application.LoadLevel("Combat");
    }
}
