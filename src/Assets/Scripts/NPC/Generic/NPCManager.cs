/*
 * Behaviour manager for one NPC that holds its navigation agent, animation, trigger detector and
 * one renderer array per body part. AInitialize records the agent's starting speed, runs base
 * initialization, stores the path and hooks the detector. Behaviours read that stored speed:
 * walking restores it and running scales it by 1.2. GenerateAppearance asks CaseGenerator for a
 * body matching this gender, and SetAppearance then shows one renderer per part array.
 */
using UnityEngine;

public class NPCManager : ABehaviourManager<NPCBehaviourType> {
	
	private float _originalNavMeshSpeed;
	
	public Paths				pathToFollow;
	
	public NPCGender			gender;
	public NavMeshAgent			navMeshAgent;
	public Animation			npcAnimation;
	public ATriggerStayDetector	detector;
	public Renderer				rendererSkin;
	public SkinnedMeshRenderer[]	heads;
	public SkinnedMeshRenderer[]	hairs;
	public SkinnedMeshRenderer[]	pants;
	public SkinnedMeshRenderer[]	shirts;
	public SkinnedMeshRenderer[]	shoes;
	
	
	private NPCBody _npcBody;
	public event System.Action	onDeactivated;
	
	public float originalNavMeshSpeed {
		get {
			return _originalNavMeshSpeed;
		}
		set {
			_originalNavMeshSpeed = value;
		}
	}
	
	public NPCBody npcBody {
		get {
			return _npcBody;
		}
	}
	
	public void AInitialize (Paths toFollowPath)
	{
		// Read before anything else so the stored value is the speed the agent starts with, before
		// any behaviour changes it.
		originalNavMeshSpeed = navMeshAgent.speed;
		base.AInitialize();
		pathToFollow = toFollowPath;
		
		if(detector != null)
			detector.onTriggerStay += TriggerStayManager;
	}
	
	protected virtual void TriggerStayManager(Collider whoEntered){
		
	}
	
	public virtual void Deactive(){
		if(onDeactivated != null)
			onDeactivated();
		gameObject.SetActiveRecursively(false);
	}

	public virtual void GenerateAppearance(){
		_npcBody	 = CaseGenerator.Instance.GenerateNPCBody(gender);
		SetAppearance(_npcBody);
	}
	
	/// <summary>
	/// Each index in body must lie inside its array; a renderer stays enabled only if it is the
	/// very object at that index, e.g. body.head = 2 shows heads[2] and hides every other head.
	/// </summary>
	public virtual void SetAppearance(NPCBody body){
		foreach (SkinnedMeshRenderer mHead in heads) {
			mHead.enabled = 	mHead == heads[body.head];
		}
		
		foreach (SkinnedMeshRenderer mhair in hairs) {
			mhair.enabled =	mhair == hairs[body.hair];
		}
		
		foreach (SkinnedMeshRenderer mPant in pants) {
			mPant.enabled =	mPant == pants[body.pants];
		}
		
		foreach (SkinnedMeshRenderer mShirt in shirts) {
			mShirt.enabled =	mShirt == shirts[body.shirt];
		}
		
		foreach (SkinnedMeshRenderer mShoe in shoes) {
			mShoe.enabled =	mShoe == shoes[body.shoes];
		}
	}
}
