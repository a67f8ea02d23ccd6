using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a fixed six-tile map; each tile's neighbour list is given by hand, and every link here is
/// listed from both ends so moves can always be reversed.
/// </summary>
public class Grid {
	GameObject gridType;
	public List<Tile> tiles = new List<Tile>();

	public Grid(GameObject gridType) {
		this.gridType = gridType;
		Tile a = new Tile();
		Tile b = new Tile();
		Tile g = new Tile();
		Tile i = new Tile();
		Tile q = new Tile();
		Tile r = new Tile();

		// addPossibleMoves replaces the list, so each tile must receive all its neighbours in one
		// call.
		a.addPossibleMoves(new List<Tile>() { b, g });
		b.addPossibleMoves(new List<Tile>() { a, i });
		g.addPossibleMoves(new List<Tile>() { a, i, q });
		i.addPossibleMoves(new List<Tile>() { b, g, r });
		q.addPossibleMoves(new List<Tile>() { g, r });
		r.addPossibleMoves(new List<Tile>() { q, i });

		tiles.AddRange(new List<Tile>() { a, b, g, i, q, r });
	}
}
