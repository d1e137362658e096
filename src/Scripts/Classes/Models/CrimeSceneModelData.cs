/*
 * Holds scene data as plain records: each placed object keeps its type, resource name, position,
 * rotation, scale and clue, while the scene holds those records in an array plus a list of clues
 * collected so far.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrimeSceneObjectModelData
{
	public CrimeSceneObjectType sceneObjectType;
	public string resourceObjectName;
	public Vector3 objectPosition;
	public Vector3 objectRotation;
	public Vector3 objectScale;
	public Clue placedClue;
	
	
	public CrimeSceneObjectModelData(CrimeSceneObjectType p_sceneObjectType, string resourceObject, Vector3 position, Vector3 rotation, Vector3 scale, Clue placedClueObject)
	{
		
		sceneObjectType = p_sceneObjectType;
		resourceObjectName = resourceObject;
		objectPosition = position;
		objectRotation = rotation;
		objectScale = scale;
		placedClue = placedClueObject;
		
		
		
	}
	
	
}

public class CrimeSceneModelData
{
	public CrimeSceneObjectModelData[] objectsData;
	
	private List<Clue> _listCollectedClues;
	
	public CrimeSceneModelData()
	{
		// Created empty so CollectClue works before any clue is added.
		_listCollectedClues = new List<Clue>();
	}
	
	public List<Clue> listCollectedClues
	{
		get{ 
			return _listCollectedClues;
		}
		set
		{
			_listCollectedClues = value;
		}
	}
	
	public void CollectClue(Clue clue)
	{
		// Contains uses Clue's equality, so a repeated clue is skipped and the list stays free of
		// duplicates.
		if(!_listCollectedClues.Contains(clue))
		{
			_listCollectedClues.Add(clue);
		}
	}
	
	
}
