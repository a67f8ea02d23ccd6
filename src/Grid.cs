/*
 * Builds a fixed six-tile board of two columns and three rows, links each tile to its neighbours
 * through its possible-move list, and stores the tiles in tiles in row order.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid {
	GameObject gridType;
	public List<Tile> tiles = new List<Tile>();

	public Grid(GameObject gridType) {
		this.gridType = gridType;
		Tile topLeft = new Tile();
		Tile topRight = new Tile();
		Tile midLeft = new Tile();
		Tile midRight = new Tile();
		Tile botLeft = new Tile();
		Tile botRight = new Tile();

		// Links run only horizontally and vertically, so corner tiles get two neighbours and
		// middle tiles get three.
		topLeft.addPossibleMoves(new List<Tile>() { topRight, midLeft });
		topRight.addPossibleMoves(new List<Tile>() { topLeft, midRight });
		midLeft.addPossibleMoves(new List<Tile>() { topLeft, midRight, botLeft });
		midRight.addPossibleMoves(new List<Tile>() { topRight, midLeft, botRight });
		botLeft.addPossibleMoves(new List<Tile>() { midLeft, botRight });
		botRight.addPossibleMoves(new List<Tile>() { botLeft, midRight });

		tiles.AddRange(new List<Tile>() { topLeft, topRight, midLeft, midRight, botLeft, botRight });
	}
}
