/*
 * Lays skid-mark sections under wheels whose slip passes a threshold, or that spin above 50 rpm
 * while the space key is held, and moves a particle emitter to the newest mark. Sections live in a
 * fixed ring buffer of maxMarks. Each section links by index to the previous one in the same
 * wheel's streak, and its left and right edges come from the direction between them. A wheel that
 * stops sliding has its last index reset to -1, which starts a new streak.
 */
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
	const float
		SleepToDraw = 4f;
	
	public WheelCollider[] currentDexterCarWheels;
	public int maxMarks = 1024;
	public float markWidth = 0.275f;
	public float groundOffset = 0.02f;
	public float minDistance = 0.1f;
	public ParticleEmitter particles;
	
	int _indexShift, _numMarks;
	MarkSection[] _skidmarks;
	bool _updated;
	private int[] _lastIndex;
	private float _minDistanceCounter;

	void Awake () {
		_skidmarks = new MarkSection[maxMarks];
		for (int i = 0; i < maxMarks; i++)
			_skidmarks[i] = new MarkSection();
		_lastIndex = new int[currentDexterCarWheels.Length];

		if (GetComponent<MeshFilter>().mesh == null)
			GetComponent<MeshFilter>().mesh = new Mesh();
	}
	
	/// <summary>
	/// Adds at most one section per minDistance seconds of accumulated time, a counter shared by
	/// all wheels. It returns the new section's running index, or passes lastIndex through when
	/// throttled, or -1 for negative intensity.
	/// </summary>
	int AddSkidMark (Vector3 pos, Vector3 normal, float intensity, int lastIndex) {
		particles.transform.position = pos;
		particles.emit = true;

		_minDistanceCounter += Time.deltaTime;
		
		if(_minDistanceCounter >= minDistance)
		{
			_minDistanceCounter = 0;

			if (intensity > 1)
				intensity = 1;
			
			if (intensity < 0)
				return -1;
			
			// _numMarks only grows, and the modulo picks the slot; with 1024 slots the 1025th mark
			// overwrites slot 0.
			MarkSection currentSection = _skidmarks[_numMarks % maxMarks];
			
			currentSection.pos = pos + normal * groundOffset;
			currentSection.normal = normal;
			currentSection.intensity = intensity;
			currentSection.lastIndex = lastIndex;
			
			if (lastIndex != -1) {
				MarkSection lastSection = _skidmarks[lastIndex % maxMarks];
				Vector3 dir = currentSection.pos - lastSection.pos;
				// The side direction is perpendicular to both travel and the normal, and each edge
				// sits half the width out, 0.1375 by default.
				Vector3 sideDir = Vector3.Cross(dir, normal).normalized;
				currentSection.posl = (currentSection.pos + sideDir * markWidth*0.5f);
				currentSection.posr = (currentSection.pos - sideDir * markWidth*0.5f);
				
				currentSection.tangent = new Vector4(sideDir.x, sideDir.y, sideDir.z, 1);
				// A section that began a streak gets the tangent and the edges computed around the
				// current position.
				if (lastSection.lastIndex == -1) {
					lastSection.tangent = currentSection.tangent;
					lastSection.posl = (currentSection.pos + sideDir * markWidth*0.5f);
					lastSection.posr = (currentSection.pos - sideDir * markWidth*0.5f);
				}
			}		
			
			_numMarks++;
			_updated = true;
			return _numMarks-1;
		}
		return lastIndex;
	}
	
	void LateUpdate () 
	{
		particles.emit = false;
		for(int i = 0; i < currentDexterCarWheels.Length; i++)
		{
			var wheel = currentDexterCarWheels[i];
			WheelHit _wheelHit;

			wheel.GetGroundHit(out _wheelHit);
			
			// Slip past 4 in either direction triggers a mark; && binds tighter than ||, so the
			// space-key case also needs rpm above 50.
			if(_wheelHit.sidewaysSlip > SleepToDraw || _wheelHit.forwardSlip > SleepToDraw
			   || InputManager.Instance.GetSpaceKey() && wheel.rpm > 50
			   || _wheelHit.sidewaysSlip < -SleepToDraw || _wheelHit.forwardSlip < -SleepToDraw)
			{
				// The mark point is 0.01 below the contact point and 0.5 ahead along the wheel's
				// forward direction.
				_lastIndex[i] = AddSkidMark (_wheelHit.point - Vector3.up * 0.01f + wheel.transform.forward * .5f, wheel.transform.up, 1f, _lastIndex[i]);
			}
			else
			{
				_lastIndex[i] = -1;
			}
		}
		
		if (!_updated)
			return;
		
		_updated = false;
	}
	
	/// <summary>
	/// lastIndex is the running index of the previous section in the streak, or -1 at the start of
	/// a streak.
	/// </summary>
	class MarkSection {
		public Vector3 pos = new Vector3();
		public Vector3 normal = new Vector3();
		public Vector4 tangent = new Vector4();
		public float intensity;
		public int lastIndex;
		public Vector3 posl = new Vector3();
		public Vector3 posr = new Vector3();
	}
}
