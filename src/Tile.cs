using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A map node: it holds at most one pawn plus the tiles that can be reached from it in one move.
/// </summary>
public class Tile {
	private BasePawn presentPawn;
	private bool occupied;
	public GameObject quad;
	/// <summary>
	/// Kept public so outlines of neighbouring tiles can be changed from outside.
	/// </summary>
	public List<Tile> possibleMoves = new List<Tile>(); // not private for now because changing tile outlines

	public Tile() {
		occupied = false;
		presentPawn = null;
		quad = null;
	}

	/// <summary>
	/// Indicates if pawn has traveled to this tile
	/// </summary>
	/// <returns>True if pawn has occupied tile, false otherwise</returns>
	public bool isOccupied() {
		return occupied;
	}

	/// <summary>
	/// Sets occupied to true and tags presentPawn with BasePawn object that traveled to this tile
	/// </summary>
	/// <param name="pawn"></param>
	public void addPawn(BasePawn pawn) {
		presentPawn = pawn;
		occupied = true;
	}

	/// <summary>
	/// Resets occupied and presentPawn for when pawn has traveled off this tile 
	/// </summary>
	public void removePawn() {
		presentPawn = null;
		occupied = false;
	}

	/// <summary>
	/// Identifies the adjacent tiles that can be navigated to
	/// </summary>
	/// <param name="posMoves">List of adjacent tiles that are possible to navigate to</param>
	public void addPossibleMoves(List<Tile> posMoves) {
		// The caller's list is stored as it is, not copied, so later changes to that list change
		// this tile's moves.
		possibleMoves = posMoves;
	}

	/// <summary>
	/// Sets quad (plane) that tile represents
	/// </summary>
	/// <param name="q">Tile quad to be loaded</param>
	public void setQuad(GameObject q) {
		quad = q;
	}

	/// <summary>
	/// Gets the pawn that last occupied this tile
	/// </summary>
	/// <returns>BasePawn that last occupied this tile</returns>
	public BasePawn getPawn() {
		return presentPawn;
	}
}
