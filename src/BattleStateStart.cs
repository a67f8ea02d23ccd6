/*
 * Sets up a battle once: it builds both grids, binds each grid's six tiles to scene quads, places
 * the party's heroes and a level-budgeted set of enemies on random free tiles, and then sorts
 * every placed pawn into CombatManager's turn order. The static pawnsInBattle list passes pawns
 * between the steps. Placement fills it and determineTurnOrder empties it, so PrepareBattle must
 * run placePlayers and createEnemies before determineTurnOrder. Every step writes into
 * CombatManager.instance, so that instance must already exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleStateStart : MonoBehaviour
{
    /// <summary>
    /// Caps how many picks createEnemies makes, rejected picks included, so no more than six
    /// enemies can fill the six-tile enemy grid.
    /// </summary>
    public static int MAX_ENEMIES = 6;
    /// <summary>
    /// Staging list that is empty again once determineTurnOrder returns.
    /// </summary>
    public static List<BasePawn> pawnsInBattle = new List<BasePawn>();
    static int enemyLevelSum;
    static int numEnemies;

    public static void PrepareBattle()
    {
        CombatManager.instance.pGrid = new Grid(GameObject.Find("player grid"));
        CombatManager.instance.eGrid = new Grid(GameObject.Find("enemy grid"));

        // find the gameobjects for each tile
        CombatManager.instance.pGrid.tiles[0].setQuad(GameObject.Find("player top left"));
        // Index pairs (0,1), (2,3) and (4,5) are the top, mid and bottom rows, with even indices
        // on the left and odd ones on the right; Attack's melee rules compare each tile with its
        // row partner.
        CombatManager.instance.pGrid.tiles[1].setQuad(GameObject.Find("player top right"));
        CombatManager.instance.pGrid.tiles[2].setQuad(GameObject.Find("player mid left"));
        CombatManager.instance.pGrid.tiles[3].setQuad(GameObject.Find("player mid right"));
        CombatManager.instance.pGrid.tiles[4].setQuad(GameObject.Find("player bot left"));
        CombatManager.instance.pGrid.tiles[5].setQuad(GameObject.Find("player bot right"));

        CombatManager.instance.eGrid.tiles[0].setQuad(GameObject.Find("enemy top left"));
        CombatManager.instance.eGrid.tiles[1].setQuad(GameObject.Find("enemy top right"));
        CombatManager.instance.eGrid.tiles[2].setQuad(GameObject.Find("enemy mid left"));
        CombatManager.instance.eGrid.tiles[3].setQuad(GameObject.Find("enemy mid right"));
        CombatManager.instance.eGrid.tiles[4].setQuad(GameObject.Find("enemy bot left"));
        CombatManager.instance.eGrid.tiles[5].setQuad(GameObject.Find("enemy bot right"));

        CombatManager.instance.turnIndicator = Instantiate(Resources.Load("Prefabs/turnIndicator")) as GameObject;
        CombatManager.instance.turnIndicator.SetActive(false);

        // Read from an unhighlighted tile before any selection recolors it; every later reset to
        // default uses this value.
        CombatManager.instance.defaultTileColor = CombatManager.instance.pGrid.tiles[0].quad.GetComponent<Renderer>().material.color;
        // Heroes are staged before enemies, so they come ahead of equally fast enemies in the turn
        // order.
        placePlayers();
        createEnemies();
        determineTurnOrder();
    }

    private static void placePlayers()
    {
        // Waits until CaravanController has set its singleton, because the party and its level
        // totals come from it.
        while (CaravanController.instance == null)
        ;

        foreach (Hero hero in CaravanController.instance.party)
        {
            hero.sprite = Instantiate(Resources.Load(hero.spritePrefabPath)) as GameObject;
            hero.anim = hero.sprite.GetComponent<Animator>();
            // Retries random indices until a free tile comes up, so the party must have at most
            // six heroes.
            int index = Random.Range(0,6);
            while (CombatManager.instance.pGrid.tiles[index].isOccupied())
                index = Random.Range(0,6);
            hero.currentTile = CombatManager.instance.pGrid.tiles[index];
            // The sprite sits 0.1 above the tile center and one unit further along z; the health
            // bar below sits 0.6 above the sprite and 2 further along z.
            hero.sprite.transform.position = new Vector3(
                CombatManager.instance.pGrid.tiles[index].quad.transform.position.x, 
                CombatManager.instance.pGrid.tiles[index].quad.transform.position.y + .1f, 
                CombatManager.instance.pGrid.tiles[index].quad.transform.position.z + 1);
            hero.currentPosition = hero.sprite.transform.position;
            hero.healthBar = Instantiate(Resources.Load("Prefabs/HealthBarCanvas")) as GameObject;
            hero.healthBar.transform.position = new Vector3(hero.currentPosition.x, hero.currentPosition.y + .6f, hero.currentPosition.z + 2f);
            // Occupying the tile now keeps the next hero's retry loop from choosing it.
            CombatManager.instance.pGrid.tiles[index].addPawn(hero);
            pawnsInBattle.Add(hero);
        }
    }

    // added enemies will have a cummulative sum of their levels equal to the level sum of the party in the encounter or less
    private static void createEnemies()
    {
        // Both counters are static, so they must be reset for each battle.
        enemyLevelSum = 0;
        numEnemies = 0;
        Debug.Log("Party level sum: " + CaravanController.instance.partyLevelSum);
        // Example with a party level sum of 5: a level 3 bandit is taken (sum 3), a level 3 one is
        // rejected (3 + 3 > 5) but still counted, and a level 2 one brings the sum to 5, which
        // ends the loop.
        while (enemyLevelSum < CaravanController.instance.partyLevelSum && numEnemies < MAX_ENEMIES)
        {
            // A type other than bandit changes neither counter, so the loop simply picks again.
            string enemyType = GameController.instance.currentBiome.pickEnemyForEncounter();
            switch (enemyType)
            {
                case "bandit":
                    Bandit bandit = new Bandit(CaravanController.instance.partyLevelAvg);

                    // adding another enemy will not put the combat encounter level sum above the player group level sum
                    // add it to the pawns and make another one if possible (exit loop if number of enemies = max enemies)
                    if (bandit.level + enemyLevelSum <= CaravanController.instance.partyLevelSum)
                    {
                        enemyLevelSum += bandit.level;
                        pawnsInBattle.Add(bandit);
                        placeEnemy(bandit);
                    }
                    numEnemies++;
                    // otherwise, if there is no room by level (bandits added have a variable level), the enemy is not added
                    Debug.Log("Enemy level: " + bandit.level);
                    break;
                default:
                    break;
            }
        }
    }

    private static void placeEnemy(Enemy enemy)
    {
        // Mirrors hero placement on the enemy grid, with the same retry loop for a free tile.
        enemy.sprite = Instantiate(Resources.Load(enemy.spritePrefabPath)) as GameObject;
        int index = Random.Range(0,6);
        while (CombatManager.instance.eGrid.tiles[index].isOccupied())
            index = Random.Range(0,6);
        enemy.currentTile = CombatManager.instance.eGrid.tiles[index];
        enemy.sprite.transform.position = new Vector3(
            CombatManager.instance.eGrid.tiles[index].quad.transform.position.x, 
            CombatManager.instance.eGrid.tiles[index].quad.transform.position.y + .1f, 
            CombatManager.instance.eGrid.tiles[index].quad.transform.position.z + 1);
        enemy.currentPosition = enemy.sprite.transform.position;
        enemy.healthBar = Instantiate(Resources.Load("Prefabs/HealthBarCanvas")) as GameObject;
        enemy.healthBar.transform.position = new Vector3(enemy.currentPosition.x, enemy.currentPosition.y + .6f, enemy.currentPosition.z + 2f);
        CombatManager.instance.eGrid.tiles[index].addPawn(enemy);
        enemy.anim = enemy.sprite.GetComponent<Animator>();
    }

    /// <summary>
    /// Selection sort by speed, fastest first. Ties keep list order, and heroes come first because
    /// they were added first. A pawn with speed 0 is taken too, after all faster ones.
    /// </summary>
    private static void determineTurnOrder()
    {
        while(pawnsInBattle.Count > 0)
        {
            int maxSpeed = 0;
            BasePawn pawnWithMaxSpeed = null;
            foreach(BasePawn pawn in pawnsInBattle)
            {
                // The null check takes the first pawn even at speed 0, and strict > makes a later
                // pawn replace it only when faster. Example: speeds 4 (hero), 6 (bandit), 4 (hero)
                // give bandit, hero, hero.
                if(pawnWithMaxSpeed == null || pawn.speed > maxSpeed)
                {
                    maxSpeed = pawn.speed;
                    pawnWithMaxSpeed = pawn;
                }
            }
            CombatManager.instance.turnOrder.Add(pawnWithMaxSpeed);
            // Each pass moves one pawn, so the loop ends with pawnsInBattle empty.
            pawnsInBattle.Remove(pawnWithMaxSpeed);
        }
    }
}
