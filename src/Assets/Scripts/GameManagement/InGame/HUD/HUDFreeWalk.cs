/*
 * Passes GUI and update calls on to a HUDDexterMovement while movement is enabled. DisableMovement
 * stops passing them on and also tells that component to disable itself.
 */
using UnityEngine;

public class HUDFreeWalk : ABehaviour<HudBehaviour>
{
	public HUDDexterMovement hudDexterMovement;
	
	bool _canMove;
	
	public override void AInitialize ()
	{
		hudDexterMovement.AInitialize();
		
		_canMove = true;
	}
	
	public override void AOnGUI ()
	{
		// On desktop players the movement GUI is never drawn, but AUpdate still passes updates on.
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer) return;
		
		if(_canMove)
		{
			hudDexterMovement.AOnGUI();
		}
	}
	
	public override void AUpdate ()
	{
		if(_canMove)
		{
			hudDexterMovement.AUpdate();
		}
	}
	
	/// <summary>
	/// Enables the movement.
	/// </summary>
	public void EnableMovement()
	{
		_canMove = true;
	}
	
	/// <summary>
	/// Disables the movement.
	/// </summary>
	public void DisableMovement()
	{
		_canMove = false;
		hudDexterMovement.DisableMovement();	
	}
}
