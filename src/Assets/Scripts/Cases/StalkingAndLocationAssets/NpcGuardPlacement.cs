/*
 * Holds an integer placement index, exposed read-only through index, and a Paths value; SetIndex
 * can overwrite the index later.
 */
using UnityEngine;

public class NPCGuardPlacement : MonoBehaviour {



	private int _index;
	public Paths path;
	
	public NPCGuardPlacement(int placementIndex, Paths placementPath) {
		_index = placementIndex;
		path = placementPath;
	}
	
	#region Properties
	
	public int index {
		get {
			return _index;
		}
	}
	
	#endregion
	public void SetIndex(int newIndex) {
		_index = newIndex;
	}
}
