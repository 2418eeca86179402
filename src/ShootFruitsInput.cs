/*
 * Turns a swipe into a knife throw. The swipe vector is applied at the knife's screen position to
 * pick a world target, and the knife is launched to reach it in 0.3 seconds under gravity. A
 * tutorial is shown when the player does not touch in time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The game input logic.
/// </summary>
public class ShootFruitsInput : AbsDragInput
{
	/// <summary>
	/// throw the knife by the velocity from finger downstate on the coordinate position which converted to local world position to touch up.
	/// </summary>
    public override void OnThrow(Vector2 screenFrom, Vector2 screenTo)
    {
		base.OnThrow(screenFrom, screenTo);
		
		float distance = Vector2.Distance(screenTo, screenFrom);
		
		// A swipe is dropped only when it is both under 30 pixels and under 5% of screen height;
		// on a 1000-pixel screen, 25 pixels is dropped and 40 is thrown.
		if(distance < 30.0f && distance/Screen.height < 0.05f) return;
        
		Vector3 position = knife.transform.position;
        Vector2 knifeScreenPosition = CameraManager.Instance.WorldToScreenPoint(knife.transform.position);
        Vector2 screenVelocity = screenTo - screenFrom;
        Vector2 targetScreenPosition = knifeScreenPosition + screenVelocity;
        Vector3 targetHitWorldPoint = CameraManager.Instance.ScreenToHitWorldPoint(targetScreenPosition);
        
        Vector3 wordlVelocity =  targetHitWorldPoint - position;
        const float targetTime = 0.3f;

        float velocityx = wordlVelocity.x / targetTime;
        // Solves dy = vy t + g t²/2 for vy: with dy 1, g -9.81 and t 0.3, this gives (1 + 0.441) /
        // 0.3 ≈ 4.8.
        float velocityy = (wordlVelocity.y - Physics.gravity.y * 0.5f * targetTime * targetTime)/ targetTime;

        Vector3 velocity = knifeGo.rigidbody.velocity;
        velocity.x = velocityx;
        velocity.y = velocityy;

        knifeGo.rigidbody.isKinematic = false;
        knifeGo.rigidbody.useGravity = true;
        knifeGo.rigidbody.velocity = velocity;

        // The colliders stay triggers for the first 0.05 seconds of flight.
        Handler.Instance.HandleDelay(() =>
        {
            knife.SetColliderIsTrigger(false);
        }, 0.05f);
		
        Vector3 angularVelocity = knifeGo.rigidbody.angularVelocity;
        angularVelocity.z = (wordlVelocity.x > 0) ? -20 : 20;
        // Raised so the 20 rad/s spin is not clipped by the engine's lower default cap; the spin
        // runs against the horizontal direction of travel.
        knifeGo.rigidbody.maxAngularVelocity = 100.0f;
        knifeGo.rigidbody.angularVelocity = angularVelocity;

        //停止触摸检测
        enabled = false;

        if (knife.weaponTrail != null) {
            knife.weaponTrail.enabled = true;
            knife.weaponTrail.SetTime (1.2f, 0.0f, 1.0f);
        }

        SoundManager.Instance.PlayEffect ("flip");
    }

    public override IEnumerator ShowTutorialC ()
    {
		//start game can has touch
		yield return new WaitForSeconds (0.1f);
		touched = false;
		
		//start showtutorial time
		yield return new WaitForSeconds (5f);
		// Shows the tutorial only if no touch came within five seconds, this game mode is running
		// and the playing screen is current.
		if (touched==false&&GameManager.Instance.currentGame is ShootFruitsGame) {
				if (playingState == NGUIManager.Instance.CurrentState) {
						playingState.ShowTutorial (new Vector2 (0.2f, 0.2f), new Vector2 (0.7f, 0.5f));
				}
		}
    }
}
