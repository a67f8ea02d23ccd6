using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Combat actions of the current pawn: builds the target list, cycles targets, rolls to hit,
/// applies the ability and clears fallen targets. Only the first instance becomes the static one.
/// </summary>
public class Attack : MonoBehaviour
{
    public static Attack instance = null;
    public List<Tile> possibleTargets;
    public Ability attack;
    public Tile target;
    int currentIndex = 0;
    int highestIndex;
    float chanceToHit;
    GameObject hitChanceWindow;
    MissMessage missMessageScript;
    public GameObject audioManager;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        hitChanceWindow = GameObject.Find("hitchance");
        hitChanceWindow.SetActive(false);
        missMessageScript = GameObject.Find("combat manager").GetComponent<MissMessage>();
        audioManager = GameObject.Find("sound manager");
    }

    /**
     * Base on the current pawn calling this method, we need to populate the list of possible targets. 
     * If the current pawn calling this method is a hero, the enemy pawns will be the only possible objects in possibleTargets.
     * Likewise, if the current pawn calling this method is an enemy, only hero pawns will be added to trheh possibleTargets List.
     * This method makes no changes to the prefab itself, and simply adds the tiles that are occupied by the opposite pawns to the possibleTargets List
    */
    public void fillTargetList()
    {
        // A fresh list each call, so targets from an earlier ability or turn never carry over. If
        // nothing is occupied it stays empty.
        possibleTargets = new List<Tile>();

        // current pawn is a hero, target the enemy grid
        if (CombatManager.instance.currentPawn.GetType().BaseType.Name.Equals("Hero"))
        {
            // ranged, target whoever, doesnt matter where they are in the grid
            if (attack.isRanged)
            {
                foreach (Tile tile in CombatManager.instance.eGrid.tiles)
                {
                    if (tile.isOccupied())
                    {
                        possibleTargets.Add(tile);
                    }
                }
            }
            // melee, must follow position rules
            else
            {
                // The loop assumes six tiles per grid, in pairs (0,1), (2,3), (4,5); on the enemy
                // grid the even tile of each pair guards the odd one.
                for (int i = 0; i < 6; i++)
                {
                     // if i is an even number, we are checking if a pawn is on a tile in any of these positions: {0, 2, 4}
                    if (i % 2 == 0 && CombatManager.instance.eGrid.tiles[i].isOccupied())
                    {
                        possibleTargets.Add(CombatManager.instance.eGrid.tiles[i]);
                    }
                    // otherwise, if i is an odd number, we are checking in these positions: {1, 3, 5}
                    // if there is no pawn on positions 0, 2, or 4 respectively, a pawn on positions 1, 3, or 5 are valid targets
                    else if (CombatManager.instance.eGrid.tiles[i].isOccupied())
                    {
                        // i is odd here, so i - 1 is the even tile of the same pair and stays in
                        // range.
                        if (!CombatManager.instance.eGrid.tiles[i - 1].isOccupied())
                        {
                            possibleTargets.Add(CombatManager.instance.eGrid.tiles[i]);
                        }
                    }
                }
            }
        }
        else // current pawn is an enemy, target the player grid
        {
            // ranged, targetable regardless of position
            if (attack.isRanged)
            {
                foreach (Tile tile in CombatManager.instance.pGrid.tiles)
                {
                    if (tile.isOccupied())
                    {
                        possibleTargets.Add(tile);
                    }
                }
            }
            // melee, must follow position rules
            else
            {
                // On the player grid the sides swap: the odd tile of each pair guards the even
                // one.
                for (int i = 0; i < 6; i++)
                {
                    // if i is an odd number, we are checking if a pawn is on a tile in any of these positions: {1, 3, 5}
                    if (i % 2 == 1 && CombatManager.instance.pGrid.tiles[i].isOccupied())
                    {
                        possibleTargets.Add(CombatManager.instance.pGrid.tiles[i]);
                    }
                    // otherwise, if i is an even number, we are checking in these positions: {0, 2, 4}
                    // if there is no pawn on positions 1, 3, or 5 respectively, a pawn on positions 0, 2, or 4 are valid targets
                    else if (CombatManager.instance.pGrid.tiles[i].isOccupied())
                    {
                        // i is even here, so i + 1 is the odd tile of the same pair and stays at 5
                        // or below.
                        if (!CombatManager.instance.pGrid.tiles[i + 1].isOccupied())
                        {
                            possibleTargets.Add(CombatManager.instance.pGrid.tiles[i]);
                        }
                    }
                }
            }
        }

        Debug.Log("After list is filled, possible target count: " + possibleTargets.Count);
    }

    /// <summary>
    /// Attacker speed over twice the defender speed, capped at 1. Example: 6 against 5 gives 6 / 10
    /// = 0.6; 12 against 5 gives 1.2, which becomes 1. A defender speed of 0 makes the float
    /// division give infinity or NaN, not an exception.
    /// </summary>
    public float calcChanceToHit(BasePawn attacker, BasePawn defender)
    {
        Debug.Log("atk spd: " + attacker.speed + " def spd: " + defender.speed);
        // The float cast keeps integer division from cutting the result to 0 whenever the attacker
        // is not at least twice as fast.
        float chance = (float)attacker.speed / (defender.speed * 2);
        if (chance > 1)
            chance = 1;
        
        return chance;
    }

    public bool didHit()
    {
        // get a random number between 0 and 1 (100%)
        float roll = Random.Range(0.0f, 1.0f);
        Debug.Log("Chance to hit: " + chanceToHit);
        Debug.Log("Roll to hit: " + roll);
        // Uses the chance stored by the last target selection, so a target must have been chosen
        // before this roll.
        if (roll <= chanceToHit)
            return true;
        else
            return false;
    }

    // This method should only be called once when the current pawn chooses from choosing an ability.
    // When called, we need to ensure that the current index and target get initialized correctly.
    // Highest index is self explanitory.
    public void chooseInitialTarget()
    {
        // fill the possible targets based on the ability a pawn is about to use
        fillTargetList();
        // Assumes at least one target; with an empty list, reading index 0 throws.
        currentIndex = 0;
        // An empty list leaves this at -1.
        highestIndex = possibleTargets.Count - 1;
        target = possibleTargets[currentIndex];

        // highlight the initial target tile
        target.quad.GetComponent<Renderer>().material.color = CombatManager.instance.attackSelectColor;
        // Sets z to 0 on the highlighted tile, the same z that setTileColorsToDefault gives every
        // tile.
        target.quad.transform.position = new Vector3(target.quad.transform.position.x, target.quad.transform.position.y, 0);

        // Recomputed for each new target, since the defender speed changes the chance.
        chanceToHit = calcChanceToHit(CombatManager.instance.currentPawn, target.getPawn());

        // if its the players turn, display the hit chance for the selected target
        if (PlayerController.instance.isPlayerTurn)
            displayHitChance();
    }

    /// <summary>
    /// Steps through the targets in list order and wraps from the last back to 0.
    /// </summary>
    public void chooseNextTarget()
    {
        // here we ensure that the current index is either incremented or begins again at 0
        if (currentIndex < highestIndex)
        {
            currentIndex++;
        }
        else
        {
            currentIndex = 0;
        }
        
        // set the color back to the default before moving to the next target
        target.quad.GetComponent<Renderer>().material.color = CombatManager.instance.defaultTileColor; 
        
        target = possibleTargets[currentIndex];
        target.quad.GetComponent<Renderer>().material.color = CombatManager.instance.attackSelectColor;

        chanceToHit = calcChanceToHit(CombatManager.instance.currentPawn, target.getPawn());

        if (PlayerController.instance.isPlayerTurn)
            displayHitChance();
    }

    public void startAttackAnimation()
    {
        StartCoroutine(playAttackAnimation());
    }

    /**
     * This method extracts the values of the ability the current pawn chooses. 
     * Here is where we will deal damage to the current target and 
     * additionally are responsible for removing the target from combat if it is dead. 
     * Can result in health being negative :)
     */
    public void executeAbility()
    {
        // calls the appropriate sound to play based on ability the pawn chooses
        playAttackSound();

        // reduce ap of current pawn
        CombatManager.instance.currentPawn.ap -= attack.cost; 

        // get rid of hit chance window for the player
        hideHitChance();

        // if the pawn doesnt miss the hit, then do what the ability does
        if (didHit())
        {
            // constructs an appropriate status effect
            switch (attack.effect)
            {
                // Only "physical attack" does anything; other effect names still spend AP and play
                // a sound, but change nothing on a hit.
                case "physical attack":
                    PhysicalAttack physicalAttack = new PhysicalAttack(attack.amount, attack.duration);
                    physicalAttack.applyEffect();
                    // The bar is updated before the death check; a dead pawn's bar is destroyed
                    // just after.
                    updatepawnHealthBar();
                    break;
            }

            // if target is dead, remove them from the battle
            if(targetDead())
            {
                // Removal must come before the win or lose check, since that check reads
                // turnOrder.
                CombatManager.instance.removeDeadPawnFromCombat(target.getPawn());
                CombatManager.instance.checkIfWinOrLose();
            }
            else // play flashing animation on target, to indicate they have been hit.
            {
                StartCoroutine(targetFlash());
            }
        }
        else // display miss text icon on miss
        {
            missMessageScript.activate();
            Debug.Log("MISS!");
        }

        // reset the color back to the default color immediately after the effect on the target is applied
        target.quad.GetComponent<Renderer>().material.color = CombatManager.instance.defaultTileColor;

        // if its the players turn, move to the choose ability state
        // otherwise, if its an enemy turn, their logic dictates how many actions they take, not the player
        if (PlayerController.instance.isPlayerTurn)
            PlayerController.instance.changeState(PlayerController.PlayerStates.CHOOSEABILITY);
    }

    private void playAttackSound()
    {
        switch (attack.effect)
        {
            case "physical attack":
                // pick a random in bounds for the array of sound effects in the sound manager
                // each attack in the game will have 3 different sounds to choose from
                audioManager.GetComponent<AudioSource>().clip = audioManager.GetComponent<CombatSoundManager>().soundEffects[Random.Range(0,3)];
                break;
        }
        audioManager.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// 0.7 seconds should match the length of the attack animation clip; the ability executes when
    /// it ends.
    /// </summary>
    IEnumerator playAttackAnimation()
    {
        CombatManager.instance.currentPawn.anim.SetBool("isAttacking", true);
        yield return new WaitForSeconds(0.7f);
        CombatManager.instance.currentPawn.anim.SetBool("isAttacking", false);
        executeAbility();
    }

    /// <summary>
    /// Flashes the sprite white, black, then white, 0.1 seconds each, and leaves it white.
    /// </summary>
    IEnumerator targetFlash()
    {
        target.getPawn().sprite.GetComponent<SpriteRenderer>().color = Color.white;
        yield return new WaitForSeconds(.1f);
        target.getPawn().sprite.GetComponent<SpriteRenderer>().color = Color.black;
        yield return new WaitForSeconds(.1f);
        target.getPawn().sprite.GetComponent<SpriteRenderer>().color = Color.white;
    }

    public bool targetDead()
    {
        // Zero counts as dead, and so does negative health.
        if (target.getPawn().currentHealth <= 0)
            return true;
        else
            return false;
    }

    public void updatepawnHealthBar()
    {
        // Depends on the health bar prefab's child layout: the fill Image is three levels down, at
        // first child each time.
        target.getPawn().healthBar.transform.GetChild(0)
                                            .GetChild(0)
                                            .GetChild(0)
                                            .GetComponent<Image>().fillAmount = (float)target.getPawn().currentHealth / target.getPawn().maxHealth;
    }

    public void displayHitChance()
    {
        // Example: 0.6 shows "Chance to hit: 60%".
        hitChanceWindow.transform.GetChild(0).GetComponent<Text>().text = "Chance to hit: " + Mathf.Round(chanceToHit * 100.0f) + "%";
        hitChanceWindow.SetActive(true);
    }

    public void hideHitChance()
    {
        hitChanceWindow.SetActive(false);
    }
}
