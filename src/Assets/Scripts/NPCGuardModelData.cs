/*
 * Holds one guard's state: a path index fixed at construction, an NPCBody reference, and a death
 * record. Dead sets the dead flag together with the position and rotation at death in one call,
 * while the separate setters let each value be written alone.
 */
using UnityEngine;

public class NPCGuardModelData {
	
	private int _pathIndex;
	private bool _isDead; 			
	private Vector3 _positionDead;
	private Vector3 _rotationDead;	
	private NPCBody _npcBody;


	#region Public

	/// <summary>
	/// Initializes a new instance of the <see cref="NPCGuardModelData"/> class.
	/// </summary>
	/// <param name="pathSaveIndex">Path's index from GuardPathController's path list .</param>
	public NPCGuardModelData(int pathSaveIndex, NPCBody body) {
		_pathIndex = pathSaveIndex;
		_npcBody = body;
	}

	/// <summary>
	/// Read-only, so only the constructor sets the path index.
	/// </summary>
	public  int pathIndex {
		get {
			return _pathIndex;
		}
	}

	public  bool isDead {
		set {
			_isDead = value;
		}
		get {
			return _isDead;
		}
	}

	public  Vector3 positionDead {
		set {
			_positionDead = value;
		}
		get {
			return _positionDead;
		}
	}
	
	public  Vector3 rotationDead {
		set {
			_rotationDead = value;
		}
		get {
			return _rotationDead;
		}
	}
	
	public  NPCBody npcBody {
		set {
			_npcBody = value;
		}
		get {
			return _npcBody;
		}
	}

	public void Dead(Vector3 positionDead, Vector3 rotationDead) {
		_isDead = true;
		_positionDead = positionDead;
		_rotationDead = rotationDead;

	}

	#endregion

}
