/*
 * Places the suspect and the location entrance marker for the active case's suspect location, and
 * exposes per-location paths and entrances through static getters. AAwake registers this component
 * as the shared instance, then picks the path, respawn and entrance transforms matching the case's
 * location type. In the follow-suspect state it also starts the suspect at the first node of that
 * path and stores the respawn position in GameModel. The static getters read through the instance,
 * so AAwake must have run first.
 */
using UnityEngine;

public class SuspectLocationPathManager : AMonoBehaviour
{
	public SuspectManager suspect;
	public LocationEntrance suspectLocationEntrance;

	public Paths churchPath;
	public Paths truckKillerPath;
	public Paths travisApartamentPath;
	public Paths boxingGimPath;
	public Paths aquariumPath;

	public Transform churchRespawn;
	public Transform truckKillerRespawn;
	public Transform travisApartamentRespawn;
	public Transform boxinRespawn;
	public Transform aquariumRespawn;

	public Transform churchEntrance;
	public Transform truckKillerEntrance;
	public Transform travisEntrance;
	public Transform boxingEntrance;
	public Transform aquariumEntrance;

	private static SuspectLocationPathManager _instance;

	/// <summary>
	/// Stays null until AAwake runs; if several of these components awake, the last one to do so
	/// wins.
	/// </summary>
	public static SuspectLocationPathManager instance {
		get {
			return _instance;
		}
	}

	/// <summary>
	/// Each static getter dereferences instance, so calling any of them before AAwake throws a
	/// NullReferenceException.
	/// </summary>
	public static Paths GetChurchPath ()
	{
		return instance.churchPath;
	}

	public static Paths GetTruckKillerPath ()
	{
		return instance.truckKillerPath;
	}

	public static Paths GetTravisApartmentPath ()
	{
		return instance.travisApartamentPath;
	}

	public static Paths GetBoxingPath ()
	{
		return instance.boxingGimPath;
	}

	public static Paths GetAquariumPath ()
	{
		return instance.aquariumPath;
	}

	public static Transform GetChurchEntrance ()
	{
		return instance.churchEntrance;
	}

	public static Transform GetTruckKillerEntrance ()
	{
		return instance.truckKillerEntrance;
	}

	public static Transform GetTravisApartmentEntrance ()
	{
		return instance.travisEntrance;
	}

	public static Transform GetBoxingEntrance ()
	{
		return instance.boxingEntrance;
	}

	public static Transform GetAquariumEntrance ()
	{
		return instance.aquariumEntrance;
	}

	public override void AAwake ()
	{
		// Set before the case check, so the getters work even when no case is active.
		_instance = this;
		if (GameModel.Instance.currentCase != null) {
		    // The agent is off while the transform is moved directly, so it picks up the new
		    // position once re-enabled below.
		    suspect.navMeshAgent.enabled = false;
			// A location type with no case here moves nothing, but the agent is still re-enabled
			// afterwards.
			switch (GameModel.Instance.currentCase.suspectLocationType) {
			case SuspectLocationType.Aquarium:	
                // For example, an Aquarium case outside FollowSuspect only moves the entrance; the
                // suspect keeps its scene position and current path.
                if (GameModel.Instance.currentGameState == CaseState.FollowSuspect) {
                    // The follow mark uses the separate respawn transform, not the path's first
                    // node.
                    GameModel.Instance.currentMarkFollowPos = aquariumRespawn.position;
                    // Needs at least one node in pathNodes, otherwise this throws.
                    suspect.transform.position = aquariumPath.pathNodes[0].position;
                    suspect.pathToFollow = aquariumPath;
                }

                // The entrance copies both position and rotation, so its facing follows the chosen
                // entrance transform.
                suspectLocationEntrance.transform.position = aquariumEntrance.position;
                suspectLocationEntrance.transform.rotation = aquariumEntrance.rotation;
				break;
			case SuspectLocationType.InteriorAbandonedBoxingGim:
                if (GameModel.Instance.currentGameState == CaseState.FollowSuspect) {
                    GameModel.Instance.currentMarkFollowPos = boxinRespawn.position;
                    suspect.transform.position = boxingGimPath.pathNodes[0].position;
                    suspect.pathToFollow = boxingGimPath;
                }

                suspectLocationEntrance.transform.position = boxingEntrance.position;
                suspectLocationEntrance.transform.rotation = boxingEntrance.rotation;
				break;
			case SuspectLocationType.InteriorTravisApartment:
                if (GameModel.Instance.currentGameState == CaseState.FollowSuspect) {
                    GameModel.Instance.currentMarkFollowPos = travisApartamentRespawn.position;
                    suspect.transform.position = travisApartamentPath.pathNodes[0].position;
                    suspect.pathToFollow = travisApartamentPath;
                }

                suspectLocationEntrance.transform.position = travisEntrance.position;
                suspectLocationEntrance.transform.rotation = travisEntrance.rotation;
				break;
			case SuspectLocationType.InteriorTruckKillerApartment:
                if (GameModel.Instance.currentGameState == CaseState.FollowSuspect) {
                    GameModel.Instance.currentMarkFollowPos = truckKillerRespawn.position;
                    suspect.transform.position = truckKillerPath.pathNodes[0].position;
                    suspect.pathToFollow = truckKillerPath;
                }

                suspectLocationEntrance.transform.position = truckKillerEntrance.position;
                suspectLocationEntrance.transform.rotation = truckKillerEntrance.rotation;
				break;

			case SuspectLocationType.InteriorChurchBasement:
                if (GameModel.Instance.currentGameState == CaseState.FollowSuspect) {
                    GameModel.Instance.currentMarkFollowPos = churchRespawn.position;
                    suspect.transform.position = churchPath.pathNodes[0].position;
                    suspect.pathToFollow = churchPath;
                }

                suspectLocationEntrance.transform.position = churchEntrance.position;
                suspectLocationEntrance.transform.rotation = churchEntrance.rotation;
				
                break;
			}
		    // Runs after every branch, including location types the switch does not handle.
		    suspect.navMeshAgent.enabled = true;
		}
	}
}
