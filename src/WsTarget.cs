using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// A food of the slicing round. It moves between From and To as Bomb does; the knife cuts it once
/// while it is in use: it scores and the manager takes it (HitTarget), which splits it into
/// foodSplits[index].
/// </summary>
public class WsTarget : AbsScoreItem
{
	public Vector3 From;
	public Vector3 To;

	public GameThreeManager gameManager;
	public int index;

	private bool isUsing;
	private bool isLeft;
	private float speed = 0.5f;

	public bool IsUsing {
		get { return isUsing; }
		set { isUsing = value; }
	}

	public void SetSpeed (float speed)
	{
		this.speed = speed;
	}

	public void SetLeft (bool isLeft)
	{
		this.isLeft = isLeft;
	}

	public override void OnTriggerEnter (Collider other)
	{
		base.OnTriggerEnter (other);
		WsKnife knife = other.gameObject.GetComponent<WsKnife> ();
		if (knife != null && isUsing) {
			// Cleared first: the manager counts a target as cut once no target is in use.
			isUsing = false;
			SingletonScript<SoundManager>.Instance.PlayEffect ("fruit", false);
			Score ();
			gameManager.HitTarget (this);
		}
	}

	void Update ()
	{
		float step = isLeft ? -speed * Time.deltaTime : speed * Time.deltaTime;
		Vector3 pos = transform.position;
		transform.position = new Vector3 (pos.x + step, pos.y, 0);
		// From is the right bound and To the left one, as for Bomb.
		if (transform.position.x >= From.x && !isLeft) {
			isLeft = true;
		} else if (transform.position.x <= To.x && isLeft) {
			isLeft = false;
		}
	}
}
