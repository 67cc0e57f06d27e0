/*
 * Adds its object to MainScript.Stretchcubes on Start for CombineCubes to group, so
 * MainScript.Start must have created that list first.
 */
using UnityEngine;

public class StretchCube : MonoBehaviour {

	void Start () {
		MainScript.Stretchcubes.Add (this.gameObject);
	}

	void Update () {

	}
}
