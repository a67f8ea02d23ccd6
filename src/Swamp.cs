/*
 * Swamp biome: random length, wagon speed at 85 percent, three possible incidents including muddy
 * trail, and bandits as its only enemy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Swamp : Biome
{
    public Swamp(){
        // Rerolls the length the base constructor set.
        length = Random.Range(150, 300);
        wagonSpeedModifier = 0.85f;
        initPossibleIncidents();
        initPossibleEnemies();
    }

    public override void initPossibleIncidents()
    {
        possibleIncidents.AddRange(new List<string>(){"broken wheel", "add supplies", "muddy trail"});
    }

    public override void initPossibleEnemies()
    {
        possibleEnemies.AddRange(new List<string>() { "bandit" });
    }
}
