/*
 * Desert biome: random length, wagon speed cut to three quarters, two possible incidents and
 * bandits as its only enemy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Desert : Biome
{
    public Desert(){
        // Rerolls the base constructor's length over the same range.
        length = Random.Range(150, 300);
        wagonSpeedModifier = 0.75f;
        initPossibleIncidents();
        initPossibleEnemies();
    }

    public override void initPossibleIncidents()
    {
        possibleIncidents.AddRange(new List<string>(){"broken wheel", "add supplies"});
    }

    public override void initPossibleEnemies()
    {
        possibleEnemies.AddRange(new List<string>() { "bandit" });
    }
}
