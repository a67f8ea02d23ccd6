/*
 * Grassland biome: random length, normal wagon speed, and the only biome here whose incident list
 * includes combat, with bandits as enemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grassland : Biome
{
    public Grassland(){
        length = Random.Range(150, 300);
        wagonSpeedModifier = 1f;
        initPossibleIncidents();
        initPossibleEnemies();
    }

    public override void initPossibleIncidents()
    {
        this.possibleIncidents.AddRange(new List<string>(){"broken wheel", "add supplies", "muddy trail", "combat"});
    }

    public override void initPossibleEnemies()
    {
        possibleEnemies.AddRange(new List<string>() { "bandit" });
    }
}
