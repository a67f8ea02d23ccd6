/*
 * Defines a biome with a caller-set length, unmodified wagon speed, three possible incidents and
 * bandits as its only enemy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Badlands : Biome
{
    public Badlands(int length){
        // Replaces the random length the base constructor already rolled.
        this.length = length;
        wagonSpeedModifier = 1f;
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
