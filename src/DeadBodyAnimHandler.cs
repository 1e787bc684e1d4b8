/*
 * Plays a death clip on the Animation component, using the headshot clip for headshots when one is
 * assigned and the simple clip otherwise. Nothing plays if the chosen clip is unassigned.
 */
using UnityEngine;

public class DeadBodyAnimHandler : MonoBehaviour {
	public AnimationClip simpleDeathAnim;
	public AnimationClip headshotDeathAnim;

	public float simpleDeathAnimSpeed = 1f;
	public float headshotDeathAnimSpeed = 1f;

	public void SetDeathAnim(bool isHeadshot) {
		if(!isHeadshot)
		{
			SetSimpleDeathAnim();
		}
		else
		{
			if(headshotDeathAnim != null)
				SetHeadshotDeathAnim();
			else
				SetSimpleDeathAnim();
		}
	}

	private void SetSimpleDeathAnim() {
		if(simpleDeathAnim != null)
		{
			Animation anim = GetComponent<Animation>();
			anim.clip = simpleDeathAnim;
			// The speed is set on the clip's animation state, which is looked up by the clip's
			// name.
			anim[simpleDeathAnim.name].speed = simpleDeathAnimSpeed;
			anim.Play();
		}
	}

	private void SetHeadshotDeathAnim() {
		if(headshotDeathAnim != null)
		{
			Animation anim = GetComponent<Animation>();
			anim.clip = headshotDeathAnim;
			anim[headshotDeathAnim.name].speed = headshotDeathAnimSpeed;
			anim.Play();
		}
	}
}
