using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// Sits on the game camera: shakes it, moves it, and maps between the screen and the plane z = 0
/// in which the knives move.
/// </summary>
public class CameraManager : SingletonScript<CameraManager>
{
	public Camera _camera;

	private float shakeTime;
	private float shakeStrength;
	private Vector3 shakeOffset;

	private Vector3 moveFrom;
	private Vector3 moveTo;
	private float moveDuration;
	private float moveTime;

	public override void Awake ()
	{
		base.Awake ();
		_camera = gameObject.GetComponentOrNew<Camera> ();
	}

	/// <summary>
	/// Jitters the camera for duration seconds by up to a tenth of strength, easing out.
	/// </summary>
	public void Shake (float duration, float strength)
	{
		shakeTime = duration;
		shakeStrength = strength / duration;
	}

	public void MoveTo (Vector3 position, float seconds)
	{
		moveFrom = transform.position - shakeOffset;
		moveTo = position;
		moveDuration = seconds;
		moveTime = 0;
	}

	public Vector3 WorldToScreenPoint (Vector3 position)
	{
		return _camera.WorldToScreenPoint (position);
	}

	/// <summary>
	/// Where the camera's ray through the screen point meets the plane z = 0.
	/// </summary>
	public Vector3 ScreenToHitWorldPoint (Vector3 screenPoint)
	{
		Ray ray = _camera.ScreenPointToRay (screenPoint);
		return ray.origin + ray.direction * (-ray.origin.z / ray.direction.z);
	}

	void Update ()
	{
		transform.position -= shakeOffset;
		shakeOffset = Vector3.zero;
		if (moveTime < moveDuration) {
			moveTime += Time.deltaTime;
			transform.position = Vector3.Lerp (moveFrom, moveTo, moveTime / moveDuration);
		}
		if (shakeTime > 0) {
			shakeTime -= Time.deltaTime;
			float amplitude = 0.1f * shakeStrength * Mathf.Max (shakeTime, 0);
			shakeOffset = new Vector3 (Random.Range (-amplitude, amplitude), Random.Range (-amplitude, amplitude), 0);
			transform.position += shakeOffset;
		}
	}
}
