/*
 * Groups the guards' state records with one record for the suspect.
 */
using UnityEngine;

public class StalkLocationModelData {


	public NPCGuardModelData[] guardsData;
	public NPCGuardModelData suspectData;

}
