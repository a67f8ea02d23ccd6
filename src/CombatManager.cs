/*
 * Runs the turn cycle and combat UI for one battle through a singleton that other combat scripts
 * read. turnOrder works as a rotating queue: whoseTurn moves the front pawn to the back, makes it
 * currentPawn, redraws the portrait bar and branches to the player or enemy state. Attack reads
 * currentPawn and the grids, and it reports kills through removeDeadPawnFromCombat. That method
 * updates turnOrder and the bar before checkIfWinOrLose reads the remaining roster.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CombatManager : MonoBehaviour
{
    public static CombatManager instance = null;
    /// <summary>
    /// Filled by BattleStateStart; after each nextTurn, the current pawn sits at the end.
    /// </summary>
    public List<BasePawn> turnOrder = new List<BasePawn>();
    GameObject _turnIndicator;
    BasePawn _currentPawn;
    public Tile currentPawnTile;
    Grid _pGrid;
    Grid _eGrid;
    public Color attackSelectColor = Color.red;
    public Color friendlySelectColor = Color.green;
    public Color movementSelectColor = Color.blue;
    public Color defaultTileColor;
    public GameObject turnOrderPortrait;
    public GameObject currentTurnPortrait;
    public GameObject turnOrderBar;
    public GameObject abilityBar;
    private Tooltip tooltip;

    public GameObject turnIndicator
    {
        get { return _turnIndicator; }
        set { _turnIndicator = value; }
    }

    public BasePawn currentPawn
    {
        get { return _currentPawn; }
        set { _currentPawn = value; }
    }

    public Grid pGrid
    {
        get { return _pGrid; }
        set { _pGrid = value; }
    }

    public Grid eGrid
    {
        get { return _eGrid; }
        set { _eGrid = value; }
    }

    private void Awake() 
    {
        if (instance == null)
        {
            instance = this;
        }
        abilityBar = GameObject.Find("ability bar");
        tooltip = abilityBar.GetComponent<Tooltip>();
    }

    private void Update() 
    {
        // Refreshes the AP text on every frame, so currentPawn must be set, which whoseTurn does.
        currentTurnPortrait.transform.GetChild(1).GetComponent<Text>().text = "Ap: " + currentPawn.ap.ToString();    
    }

    public BasePawn nextTurn()
    {
        // Example: [A, B, C] returns A and leaves [B, C, A]; the list never shrinks here, so dead
        // pawns must be removed through removeDeadPawnFromCombat.
        BasePawn tempPawn = turnOrder[0];
        turnOrder.RemoveAt(0);
        turnOrder.Add(tempPawn);
        return tempPawn;
    }
    
    public void pointAtCurrentPlayerPawn()
    {
        // Placed one unit above the pawn, with z one less than the pawn's.
        turnIndicator.transform.position = new Vector3(currentPawn.currentPosition.x, 
                                                        currentPawn.currentPosition.y + 1, 
                                                        currentPawn.currentPosition.z - 1);
        turnIndicator.SetActive(true);
    }

    public void whoseTurn()
    {
        // Clears the previous turn's highlights before anything new is drawn.
        setTileColorsToDefault();
        currentPawn = nextTurn();
        displayTurnOrder();
        displayCurrentPawnPortrait();
        // if it is a players turn, let the player choose their action
        if (currentPawn.GetType().BaseType.Name.Equals("Hero"))
        {
            // The check above compares only the direct base class name, so a pawn counts as a hero
            // only when its class derives straight from Hero.
            CombatStateMachine.instance.changeState(CombatStateMachine.BattleStates.PLAYERCHOICE);
            pointAtCurrentPlayerPawn();
            // Clearing the flag makes the next PLAYERCHOICE frame restart PlayerController once.
            CombatStateMachine.instance.playerTurnStarted = false;
            PlayerController.instance.changeState(PlayerController.PlayerStates.START);
        }
        else
        {
            // Cleared before the state change so that the next ENEMYCHOICE frame starts exactly
            // one decision coroutine.
            CombatStateMachine.instance.enemyTurnStarted = false;
            CombatStateMachine.instance.changeState(CombatStateMachine.BattleStates.ENEMYCHOICE);
        }
    }

    public void displayTurnOrder()
    {
        // turnOrder has just rotated, so the bar shows the next pawn first and the current one
        // last.
        destroyCurrentTurnOrder();
        
        Debug.Log("pawns in turnorder: " + turnOrder.Count);
        foreach (BasePawn pawn in turnOrder)
        {
            Debug.Log(pawn);
            GameObject portrait = Instantiate(turnOrderPortrait);
            portrait.transform.SetParent(turnOrderBar.transform, false);
            portrait.transform.GetChild(0).GetComponent<Image>().overrideSprite = pawn.portrait;
        }
    }

    public void displayCurrentPawnPortrait()
    {
        currentTurnPortrait.transform.GetChild(0).GetComponent<Image>().sprite = currentPawn.portrait;
        // The float cast avoids integer division: 30 of 40 health gives 0.75 rather than 0.
        currentTurnPortrait.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (float)currentPawn.currentHealth / currentPawn.maxHealth;
    }

    public BasePawn getCurrentPawn()
    {
        return currentPawn;
    }

    public void destroyCurrentTurnOrder()
    {
        // Unity's Destroy takes effect at the end of the frame, so childCount and the child
        // indices stay stable while this loop runs.
        for (int i = 0; i < turnOrderBar.transform.childCount; i++)
        {
            Destroy(turnOrderBar.transform.GetChild(i).gameObject);
        }
    }

    public void removeDeadPawnFromCombat(BasePawn deadPawn)
    {
        // get rid of the pawn in the data structures of the grids
        deadPawn.currentTile.removePawn();
        // get rid of the sprite and the health bar of the dead pawn
        Destroy(deadPawn.sprite);
        Destroy(deadPawn.healthBar);
        // remove the dead pawn from the list of pawns in combat
        turnOrder.Remove(deadPawn);
        // display the list of pawns in combat, without the dead pawn
        displayTurnOrder();
    }

    public void checkIfWinOrLose()
    {
        // Heroes are checked first, so a board with no pawns on either side gives LOSE; while both
        // sides remain, the state is left unchanged.
        if (turnOrder.OfType<Hero>().Any() != true)
            CombatStateMachine.instance.changeState(CombatStateMachine.BattleStates.LOSE);
        else if (turnOrder.OfType<Enemy>().Any() != true)
            CombatStateMachine.instance.changeState(CombatStateMachine.BattleStates.WIN);
    }

    public void setTileColorsToDefault()
    {
        // Returns every tile on both grids to the default color and to z 0, undoing attack
        // highlights.
        foreach (Tile tile in eGrid.tiles)
        {
            tile.quad.GetComponent<Renderer>().material.color = instance.defaultTileColor;
            tile.quad.transform.position = new Vector3(tile.quad.transform.position.x, 
                                                        tile.quad.transform.position.y, 
                                                        0f);
        }

        foreach (Tile tile in pGrid.tiles)
        {
            tile.quad.GetComponent<Renderer>().material.color = instance.defaultTileColor;
            tile.quad.transform.position = new Vector3(tile.quad.transform.position.x, 
                                                        tile.quad.transform.position.y, 
                                                        0f);                                    
        }
    }
}
