/*
 * Drives the battle from Update, acting each frame on currentState, which other scripts set
 * through changeState. START prepares the battle and then hands off through whoseTurn, so it lasts
 * a single frame. The two started flags make the per-turn setup in PLAYERCHOICE and ENEMYCHOICE
 * run once, and whoseTurn clears them at each new turn.
 */
using UnityEngine;

public class CombatStateMachine : MonoBehaviour
{
    public static CombatStateMachine instance = null;
    public BattleStates currentState;
    public bool playerTurnStarted = false;
    public bool enemyTurnStarted = false;

    public enum BattleStates
    {
        START,
        PLAYERCHOICE,
        ENEMYCHOICE,
        LOSE,
        WIN
    }

    private void Awake() 
    {
        if (instance == null)
        {
            instance = this;
        }
        
        // Starting in START makes the first Update build the battle.
        currentState = BattleStates.START;
    }

    private void Update()
    {
        switch (currentState)
        {
            case BattleStates.START:
                BattleStateStart.PrepareBattle();
                CombatManager.instance.whoseTurn();
                break;
            case BattleStates.PLAYERCHOICE:
                if (!playerTurnStarted)
                {
                    playerTurnStarted = true;
                    PlayerController.instance.changeState(PlayerController.PlayerStates.START);
                }

                // Set on every frame of the player state, not only when it starts.
                PlayerController.instance.isPlayerTurn = true;

                break;
            case BattleStates.ENEMYCHOICE:
                if (!enemyTurnStarted)
                {
                    enemyTurnStarted = true;
                    PlayerController.instance.isPlayerTurn = false;
                    
                    CombatManager.instance.turnIndicator.SetActive(false);
                    PlayerController.instance.endTurnButton.gameObject.SetActive(false);

                    // call the state machine that determines the enemy pawns action
                    StartCoroutine(EnemyController.instance.makeDecision());
                }
                break;
            case BattleStates.LOSE:
                Debug.Log("You lose!");
                break;
            case BattleStates.WIN:
                Debug.Log("You win!");
                // This branch runs on each frame that the state remains WIN.
                GameController.instance.inCombat = false;
                GameController.instance.loadCurrentBiome();
                break;
        }
    }

    public void changeState(BattleStates nextState)
    {
        currentState = nextState;
    }
}
