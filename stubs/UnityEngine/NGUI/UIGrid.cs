// Stand-in for NGUI's UIGrid (lays its children out in rows and columns of fixed cells), for running the game off-engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	// Horizontal fills a row left to right before starting the next one below; Vertical fills a column top to bottom
	// before starting the next one to the right.
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	// Cells per row (Horizontal) or per column (Vertical); 0 puts every child in one line.
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Whether the children are placed in the order of their names rather than their order under the grid.
	public bool sorted = false;
	// Whether inactive children are left out (they take no cell).
	public bool hideInactive = true;
	// Set to lay the children out again on the next frame.
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Places the children cell by cell from the grid's origin: the first cell at (0, 0), the next cellWidth to the right
	// (or cellHeight down), x growing right and y growing down. Each child keeps its z.
	public void Reposition()
	{
		List<Transform> aCells = new List<Transform>();
		foreach (Transform t in transform)
		{
			if (t == null || (hideInactive && !t.gameObject.activeSelf)) continue;
			aCells.Add(t);
		}
		if (sorted) aCells = aCells.OrderBy(t => t.name, StringComparer.Ordinal).ToList();

		int aAlong = 0, aAcross = 0;
		foreach (Transform t in aCells)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * aAlong, 0f - cellHeight * aAcross, z)
				: new Vector3(cellWidth * aAcross, 0f - cellHeight * aAlong, z);
			if (++aAlong >= maxPerLine && maxPerLine > 0)
			{
				aAlong = 0;
				++aAcross;
			}
		}
	}
}
