/*
 * Base biome: a length, a wagon speed factor and string lists of incidents and enemies, filled by
 * subclasses through the virtual init methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class Biome {
    public int length;
    public float wagonSpeedModifier;
    public List<string> possibleIncidents = new List<string>();
    public List<string> possibleEnemies = new List<string>();


	// Use this for initialization
    public Biome(){
        // Integer Random.Range excludes the maximum, giving 150 to 299.
        length = Random.Range(150, 300);
        wagonSpeedModifier = 1f;
    }

    public int getLength(){
        return length;
    }

    public float getWagonSpeedMod(){
        return wagonSpeedModifier;
    }

    public bool isIncidentPresent(string name){
        return possibleIncidents.Contains(name);
    }

    public string pickEnemyForEncounter(){
        // The exclusive upper bound keeps the index valid; an empty list yields 0 and the indexer
        // throws.
        int choice = Random.Range(0, possibleEnemies.Count);
        return possibleEnemies[choice];
    }

    public virtual void initPossibleIncidents(){}
    public virtual void initPossibleEnemies(){}
}
