/*
 * Car that adds flip recovery, collision penalties and the model type that CarEngine uses to
 * choose its sound. Entering the flip detector's trigger schedules one reset half a second later,
 * which zeroes the roll and all velocity; a flag stops resets from overlapping. Hitting anything
 * tagged Car or DynamicPhysicObjects registers a perfect-driving failure and spawns sparks at the
 * first contact point.
 */
using UnityEngine;

public class DexterCar : DriveableCar
{
	public bool _isDexterIn = false;
	public CarModelType type;
	public GameObject sparklesParticle;
	public ATriggerEnterDetector flipDetector;
	
	private Ray _ray;
	private bool _rotationSet = false;
	
	public override void AInitialize ()
	{
		base.AInitialize();

		flipDetector.onTriggerEnter += (who) =>
		{
			if(!_rotationSet)
			{
				_rotationSet = true;
				ATimer.TimedFunction(.5f, () =>
				{
					transform.eulerAngles = AVector3.SetVar(transform.eulerAngles, 'z', 0);
					rigidbody.angularVelocity = Vector3.zero;
					rigidbody.velocity = Vector3.zero;
					_rotationSet = false;
				});
			}
		};
	}
	public override void AFixedUpdate()
	{
		base.AFixedUpdate();
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag == "Car"
		   || collision.transform.tag == "DynamicPhysicObjects")
		{
			GameModel.Instance.RegisterPerfectDrivingFail();
			Instantiate(sparklesParticle, collision.contacts[0].point, sparklesParticle.transform.rotation);
		}
	}
}
