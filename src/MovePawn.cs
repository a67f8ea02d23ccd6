using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves of the current pawn: builds the list of free neighbouring tiles, cycles them and moves
/// the pawn. Only the first instance becomes the static one.
/// </summary>
public class MovePawn : MonoBehaviour
{
    public static MovePawn instance = null;
    public List<Tile> possibleMoves;
    public Tile moveTarget;
    int currentIndex = 0;
    int highestIndex;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// The unoccupied tiles among the neighbours of the current pawn's tile, in a fresh list each
    /// call.
    /// </summary>
    public void fillPossibleMovesList()
    {
        possibleMoves = new List<Tile>();

        foreach (Tile tile in CombatManager.instance.currentPawn.currentTile.possibleMoves)
        {
            if (!tile.isOccupied())
            {
                possibleMoves.Add(tile);
            }
        }

        Debug.Log("After list is filled, possible move count: " + possibleMoves.Count);
    }

    // Called once when the current pawn chooses to move; assumes at least one possible move.
    public void chooseInitialMoveTarget()
    {
        currentIndex = 0;
        highestIndex = possibleMoves.Count - 1;
        moveTarget = possibleMoves[currentIndex];

        // highlight the initial move tile
        moveTarget.quad.GetComponent<Renderer>().material.color = CombatManager.instance.movementSelectColor;
    }

    /// <summary>
    /// Steps through the moves in list order and wraps from the last back to 0; does nothing when
    /// no move is possible.
    /// </summary>
    public void chooseNextMoveTarget()
    {
        if (possibleMoves.Count == 0)
            return;

        if (currentIndex < highestIndex)
        {
            currentIndex++;
        }
        else
        {
            currentIndex = 0;
        }

        // set the color back to the default before moving to the next tile
        moveTarget.quad.GetComponent<Renderer>().material.color = CombatManager.instance.defaultTileColor;

        moveTarget = possibleMoves[currentIndex];
        moveTarget.quad.GetComponent<Renderer>().material.color = CombatManager.instance.movementSelectColor;
    }

    /**
     * Moves the current pawn off its tile onto the move target, with its sprite and health bar placed
     * the way BattleStateStart places them, and spends the Move ability's cost.
     * Does nothing when no move is possible.
     */
    public void executeMove()
    {
        if (possibleMoves.Count == 0)
            return;

        BasePawn pawn = CombatManager.instance.currentPawn;
        pawn.currentTile.removePawn();
        moveTarget.addPawn(pawn);
        pawn.currentTile = moveTarget;

        pawn.sprite.transform.position = new Vector3(
            moveTarget.quad.transform.position.x,
            moveTarget.quad.transform.position.y + .1f,
            moveTarget.quad.transform.position.z + 1);
        pawn.currentPosition = pawn.sprite.transform.position;
        pawn.healthBar.transform.position = new Vector3(pawn.currentPosition.x, pawn.currentPosition.y + .6f, pawn.currentPosition.z + 2f);

        // reduce ap of current pawn
        pawn.ap -= AbilityLoader.getAbility("Move").cost;

        // reset the color back to the default color once the pawn stands on the tile
        moveTarget.quad.GetComponent<Renderer>().material.color = CombatManager.instance.defaultTileColor;

        // if its the players turn, the turn indicator follows the pawn and the player chooses again
        if (PlayerController.instance.isPlayerTurn)
        {
            CombatManager.instance.pointAtCurrentPlayerPawn();
            PlayerController.instance.changeState(PlayerController.PlayerStates.CHOOSEABILITY);
        }
    }
}
