/*
 * Chooses a climbing stage from a character's position relative to the ladder's two end triggers,
 * and places the pivot at the matching resting end.
 */
using UnityEngine;

public class Ladder : InteractiveObject {
	public Transform pivot;
	public Transform triggerDown;
	public Transform triggerUp;
	
	public Transform pivotOriginalDown;
	public Transform pivotOriginalUp;
	public Transform pivotUpToGoDown;
	
	/// <summary>
	/// Being nearer the bottom trigger means climbing up from the bottom; otherwise, including
	/// equal distances, the pivot moves to the top and the stage is JumpingDown.
	/// </summary>
	public DexterOnLadderStage GetInitialStage(Vector3 dexterPosition)
	{
		var _distanceFromUp = Vector3.Distance(dexterPosition, triggerUp.position);
		var _distanceFromDown = Vector3.Distance(dexterPosition, triggerDown.position);
		
		if(_distanceFromUp > _distanceFromDown)
		{
			ResetPivotDown();
			return DexterOnLadderStage.GoingUp;
		}
		
		ResetPivotUp();
		return DexterOnLadderStage.JumpingDown;
	}
	
	private void ResetPivotDown()
	{
		pivot.position = pivotOriginalDown.position;
	}
	private void ResetPivotUp()
	{
		pivot.position = pivotOriginalUp.position;
	}
	
	/// <summary>
	/// Straight-line distance between the two resting pivot points, so a slanted ladder gives its
	/// length.
	/// </summary>
	public float GetLadderHeight()
	{
		return Vector3.Distance(pivotOriginalDown.position, pivotOriginalUp.position);
	}
}
