/*
 * Empty subclass of ABehaviour<HudBehaviour>; its constructor adds no setup.
 */
using UnityEngine;

public class HUDPause : ABehaviour<HudBehaviour> 
{
	public HUDPause()
	{
		
	}
}
