/*
 * After the base crash update, a wiener still under physics has its velocity doubled and plays a
 * bounce sound on every call, so repeated calls compound the speed.
 */
using UnityEngine;

public class Wiener : Car
{
	protected override void UpdateCrash(Vector3 impactForceSum, Rigidbody otherRigidBody)
	{
		base.UpdateCrash(impactForceSum, otherRigidBody);
		if (!base.rigidbody.isKinematic)
		{
			base.rigidbody.velocity *= 2f;
			SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.weinerBounce, 1f, false, false, false);
		}
	}
}
