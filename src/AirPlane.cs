/*
 * Flies a rigidbody forward at a constant speed while turning it a limited amount each physics
 * step toward targetPos, which some other object sets. Once within targetDistanceThresh of the
 * target, it raises ReachedTarget on every physics step until the target moves away. Start gives
 * the trail one random color.
 */
using System;
using UnityEngine;

public class AirPlane : MonoBehaviour {
	[HideInInspector]
	public Vector3 targetPos;
	public float planeVelocity;
	public float turn;
	public float targetDistanceThresh;
	public ParticleSystem trailParticle;
	public Color[] randomTrailColors;

	private Rigidbody planeRigidbody;

	private void Awake() {
		planeRigidbody = GetComponent<Rigidbody>();
	}

	private void Start() {
		RandomizeTrailClr();
	}

	private void FixedUpdate() {
		planeRigidbody.velocity = transform.forward * planeVelocity;
		
		var targetRot = Quaternion.LookRotation(targetPos - transform.position);

		// turn caps the rotation, in degrees, per physics step, so a larger value tightens the
		// turning circle.
		planeRigidbody.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRot, turn));

		if(Vector3.Distance(transform.position, targetPos) <= targetDistanceThresh)
		{
			if(ReachedTarget != null) {
				ReachedTarget(this, new EventArgs());
			}
		}
	}

	private void RandomizeTrailClr() {
		var partMain = trailParticle.main;
		// Range over ints excludes the upper bound, so each configured color can be picked.
		partMain.startColor = randomTrailColors[UnityEngine.Random.Range(0, randomTrailColors.Length)];
	}

	public event EventHandler ReachedTarget;
}
