using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on every cube: fills its slot in MainScript's grids and, when a side is tapped, stretches the
/// whole shape it belongs to that way. Sides: 0 +x, 1 -x, 2 +y, 3 -y, 4 +z, 5 -z.
/// </summary>
public class cubeBehaviour : MonoBehaviour {
	public Transform stretchCube;
	public Transform arrow;

	public bool baseCube = false;
	public bool been_checked = false;
	public Vector3 index;

	private bool shadow = false;

	private static readonly int [,] sides = { {1,0,0}, {-1,0,0}, {0,1,0}, {0,-1,0}, {0,0,1}, {0,0,-1} };
	private static readonly Vector3 [] arrowAngles = {
		new Vector3 (0, 0, 0), new Vector3 (0, 180, 0), new Vector3 (0, 0, 90),
		new Vector3 (0, 0, -90), new Vector3 (0, -90, 0), new Vector3 (0, 90, 0)
	};

	public void setPos(bool isBase)
	{
		MainScript.positions [(int)index.x, (int)index.y, (int)index.z] = 1;
		// Undo removes the cubes placed on the current turn, so base cubes are never removed.
		MainScript.past_positions [(int)index.x, (int)index.y, (int)index.z] = isBase ? 0 : MainScript.Turns;
	}

	public void setShadowPos()
	{
		shadow = true;
		MainScript.positions [(int)index.x, (int)index.y, (int)index.z] = 1;
		MainScript.past_positions [(int)index.x, (int)index.y, (int)index.z] = 0;
	}

	/// <summary>
	/// A tap: the side is the axis on which the hit lies farthest from the cube's centre. Counts a
	/// turn only when cubes are placed, since Undo expects one combiner per turn.
	/// </summary>
	public void addCubes(Vector3 hitPoint)
	{
		Vector3 offset = hitPoint - transform.position;
		int axis = 0;
		for (int i = 1; i < 3; i++)
			if (Mathf.Abs (offset [i]) > Mathf.Abs (offset [axis]))
				axis = i;

		MainScript.Turns++;
		if (addCubes (axis * 2 + (offset [axis] < 0 ? 1 : 0)) == 0)
			MainScript.Turns--;
	}

	/// <summary>
	/// Stretches the shape that holds this cube towards side; each row runs until the box's wall or
	/// a filled slot. Returns how many cubes were placed.
	/// </summary>
	public int addCubes(int side)
	{
		MainScript.StretchSide = side;
		int placed = 0;
		foreach (var cube in getShape ()) {
			int x = (int)cube.index.x + sides [side, 0];
			int y = (int)cube.index.y + sides [side, 1];
			int z = (int)cube.index.z + sides [side, 2];
			while (x >= 0 && y >= 0 && z >= 0 && x < MainScript.L && y < MainScript.L && z < MainScript.L && MainScript.positions [x, y, z] == 0) {
				var clone = Instantiate (stretchCube, new Vector3 (x * 2, y * 2, z * 2), Quaternion.identity);
				MainScript.cubes [x, y, z] = clone.gameObject;
				clone.GetComponent<cubeBehaviour> ().index = new Vector3 (x, y, z);
				clone.GetComponent<cubeBehaviour> ().setPos (false);
				clone.gameObject.SetActive (true);
				placed++;
				x += sides [side, 0];
				y += sides [side, 1];
				z += sides [side, 2];
			}
		}
		return placed;
	}

	/// <summary>
	/// The cubes joined face to face to this one, shadow cubes left out; been_checked marks the walk.
	/// </summary>
	private List<cubeBehaviour> getShape()
	{
		var shape = new List<cubeBehaviour> ();
		been_checked = true;
		shape.Add (this);
		for (int n = 0; n < shape.Count; n++) {
			for (int side = 0; side < 6; side++) {
				int x = (int)shape [n].index.x + sides [side, 0];
				int y = (int)shape [n].index.y + sides [side, 1];
				int z = (int)shape [n].index.z + sides [side, 2];
				if (x < 0 || y < 0 || z < 0 || x >= MainScript.L || y >= MainScript.L || z >= MainScript.L || MainScript.cubes [x, y, z] == null)
					continue;
				var next = MainScript.cubes [x, y, z].GetComponent<cubeBehaviour> ();
				if (!next.been_checked && !next.shadow) {
					next.been_checked = true;
					shape.Add (next);
				}
			}
		}
		return shape;
	}

	public void ShowArrow(int side)
	{
		var offset = new Vector3 (sides [side, 0], sides [side, 1], sides [side, 2]) * 2;
		var clone = Instantiate (arrow, transform.position + offset, Quaternion.identity);
		clone.localEulerAngles = arrowAngles [side];
		clone.gameObject.SetActive (true);
		MainScript.arrows.Add (clone.gameObject);
	}
}
