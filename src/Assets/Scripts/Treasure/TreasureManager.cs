/*
 * Scene-wide holder for the treasure list, reached through a static instance set in AInitialize.
 * It re-raises each treasure's enter, leave and use events as its own. When a treasure is found,
 * it records the ID in GameModel and reruns CheckTreasures, which deactivates every treasure whose
 * ID is in the found list.
 */
using UnityEngine;

public class TreasureManager : MonoBehaviour{
	
	private static TreasureManager _instance;
	
	public Treasure[] treasureList;
	
	public event System.Action<InteractiveObject> onDexterEnter;
	public event System.Action<InteractiveObject> onDexterLeave;
	public event System.Action<InteractiveObject> onDexterUse;
	
	public static TreasureManager instance{
		get{return _instance;}
	}
	public static int maxNumberOfTreasuresOnScene {
		get {
			// In the editor with no instance yet, returns 0 instead of reading a missing list.
			if(Application.isEditor && instance == null)
				return 0;
			
			return instance.treasureList.Length;
		}
	} 
	
	public void AInitialize () {
		_instance = this;
		
		//adiciona os eventos dos tesouros
		for(int i=0; i < treasureList.Length ; i++){
			// Copied to a per-iteration local so each handler captures its own treasure and not
			// the shared loop index.
			Treasure tempTreasure = treasureList[i];
			// These handlers invoke the manager's events without a null check, so a listener must
			// be subscribed before a treasure raises them.
			tempTreasure.OnDexterUse += (InteractiveObject iObj) =>{
				onDexterUse(iObj);
			};
			
			tempTreasure.OnDexterEnter += (InteractiveObject iObj) =>{
				onDexterEnter(iObj);
			};
			
			tempTreasure.OnDexterExit += (InteractiveObject iObj) =>{
				onDexterLeave(iObj);
			};
			
			tempTreasure.onDexterFound += ()=>{
				DexterFoundTreasure(tempTreasure.ID);
			};
		}
		CheckTreasures();
	}
	
	public void AUpdate(){
		for(int i=0; i < treasureList.Length ; i++){
			treasureList[i].AUpdate();
		}
	}
	
	private void CheckTreasures(){
		int[] usedTreasures = GameModel.Instance.treasureFoundIDs;
		
		foreach (Treasure treasure in treasureList) {
			bool discovered = CheckIfWasDiscovered(treasure, usedTreasures);
			treasure.SetActivity(!discovered);
		}
	}
	
	private bool CheckIfWasDiscovered(Treasure treasure, int[] treasuresDiscoveredList){
		for (int i = 0; i < treasuresDiscoveredList.Length; i++) {
			if(treasure.ID == treasuresDiscoveredList[i])
				return true;
		}
		return false;
	}
	
	private void DexterFoundTreasure(int treasureID){
		GameModel.Instance.TreasureFound(treasureID);
		CheckTreasures();
	}
		
}
