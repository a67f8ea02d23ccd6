/*
 * Runs an enemy pawn's turn as a coroutine: it gives the current pawn 3 AP, then picks random
 * abilities and, when one is affordable, drives the shared Attack or MovePawn singletons to choose
 * targets and act. Each try waits one second, and the loop ends at the pawn's maxAbilityTries or
 * when its AP reaches zero. CombatManager then advances the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; a later instance leaves it unchanged.
    /// </summary>
    public static EnemyController instance = null;
    
    public bool isEnemyTurn;
    public BasePawn currentPawn;
    public BasePawn target;
    public List<BasePawn> possibleTargets;
    public int currentAbilityIndex;
    public int maxAbilityIndex;
    public int abilityTryCount;
    public Ability currentAbility;

    void Awake () {
        if (instance == null) instance = this;
    }

    public IEnumerator makeDecision()
    {
        Debug.Log("Enemy making decision...");
        // Determine what pawn's turn it is to act
        currentPawn = CombatManager.instance.currentPawn;
        currentPawn.ap += 3;

        abilityTryCount = 0;
        maxAbilityIndex = currentPawn.abilities.Count;
        // Every pass counts as a try, even when the chosen ability costs too much or its effect
        // matches neither branch.
        while (abilityTryCount < currentPawn.maxAbilityTries && currentPawn.ap > 0)
        {
            Debug.Log("In decision loop. AP: " + currentPawn.ap + ", tries: " + abilityTryCount + ", max tries: " + currentPawn.maxAbilityTries);
            // Integer Random.Range excludes the upper bound, so with 4 abilities the index is 0 to
            // 3.
            currentAbilityIndex = Random.Range(0, maxAbilityIndex);
            currentAbility = currentPawn.abilities[currentAbilityIndex];

            if(currentAbility.cost <= currentPawn.ap)
            {   
                if(currentAbility.effect.Equals("physical attack"))
                {
                    Attack.instance.attack = currentAbility;
                    Attack.instance.fillTargetList();
                    if(Attack.instance.possibleTargets.Count > 0)
                    {
                        Attack.instance.chooseInitialTarget();
                        
                        // The bound is re-rolled at each check, so the count is not uniform: a
                        // first extra target happens with chance 6/7, a second only if a new roll
                        // exceeds 1, and so on.
                        for(int i = 0; i < Random.Range(0, 7); i++)
                        {
                            Attack.instance.chooseNextTarget();
                        }
                        
                        Attack.instance.startAttackAnimation();                        
                    }
                }
                else if(currentAbility.effect.Equals("move"))
                {
                    MovePawn.instance.fillPossibleMovesList();
                    
                    if(MovePawn.instance.possibleMoves.Count > 0)
                    {                        
                        MovePawn.instance.chooseInitialMoveTarget();
                    }

                    for(int i = 0; i < Random.Range(0, 4); i++)
                    {
                        MovePawn.instance.chooseNextMoveTarget();
                    }

                    MovePawn.instance.executeMove();
                }
            }

            abilityTryCount++;
            yield return new WaitForSeconds(1f);
        }
        // A battle lost on this turn stays lost.
        if (CombatStateMachine.instance.currentState != CombatStateMachine.BattleStates.LOSE)
            CombatManager.instance.whoseTurn();
    }

}
