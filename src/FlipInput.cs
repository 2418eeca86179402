using UnityEngine;

/// <summary>
/// Flip mode's input: a flick up throws the knife so that the top of its flight is the point the
/// flick aims at (measured from the knife, as ShootFruitsInput does), spinning it so that it is back
/// at its starting height after whole turns. Each turn is counted through knife.Rotate.
/// </summary>
public class FlipInput : AbsDragInput
{
	public override void OnThrow (Vector2 screenFrom, Vector2 screenTo)
	{
		base.OnThrow (screenFrom, screenTo);

		float distance = Vector2.Distance (screenTo, screenFrom);
		if (distance < 30.0f && distance / Screen.height < 0.05f) return;

		Vector3 position = knife.transform.position;
		Vector2 knifeScreenPosition = CameraManager.Instance.WorldToScreenPoint (position);
		Vector3 targetHitWorldPoint = CameraManager.Instance.ScreenToHitWorldPoint (knifeScreenPosition + screenTo - screenFrom);
		float height = targetHitWorldPoint.y - position.y;
		// Only a flick upwards throws.
		if (height <= 0) return;

		// Up at sqrt(2gh) reaches the height h and is back at the start after 2v/g.
		float gravity = -Physics.gravity.y;
		float velocityy = Mathf.Sqrt (2 * gravity * height);
		float flightTime = 2 * velocityy / gravity;

		Vector3 velocity = knifeGo.rigidbody.velocity;
		velocity.x = (targetHitWorldPoint.x - position.x) / flightTime;
		velocity.y = velocityy;

		knifeGo.rigidbody.isKinematic = false;
		knifeGo.rigidbody.useGravity = true;
		knifeGo.rigidbody.velocity = velocity;

		Handler.Instance.HandleDelay (() =>
		{
			knife.SetColliderIsTrigger (false);
		}, 0.05f);

		// About a turn every 0.4 s, rounded to whole turns so that the knife comes down upright; a
		// throw to the right spins clockwise.
		int turns = Mathf.Max (1, Mathf.RoundToInt (flightTime / 0.4f));
		Vector3 angularVelocity = knifeGo.rigidbody.angularVelocity;
		angularVelocity.z = ((velocity.x > 0) ? -2 : 2) * Mathf.PI * turns / flightTime;
		knifeGo.rigidbody.maxAngularVelocity = 100.0f;
		knifeGo.rigidbody.angularVelocity = angularVelocity;
		knife.Rotate (true, angularVelocity.z);

		enabled = false;

		if (knife.weaponTrail != null) {
			knife.weaponTrail.enabled = true;
			knife.weaponTrail.SetTime (1.2f, 0.0f, 1.0f);
		}

		SoundManager.Instance.PlayEffect ("flip");
	}
}
