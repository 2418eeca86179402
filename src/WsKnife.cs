using UnityEngine;

/// <summary>
/// The slicing round's knife: dropped, it falls straight down at speed until it reaches the table
/// at tableY, then tells the manager (KnifeDown). It falls once until Reset puts it back up and
/// gives the input back. A knife itself, so that coins and boxes (GoldItem) take it too.
/// </summary>
public class WsKnife : AbsKnife
{
	public GameThreeManager gameManager;
	public WsInput input;
	public float speed;
	public float tableY;

	private Vector3 startPosition;
	private bool isDropped;
	private bool isFalling;

	public override void Awake ()
	{
		base.Awake ();
		startPosition = transform.localPosition;
	}

	public void Reset ()
	{
		isDropped = false;
		isFalling = false;
		transform.localPosition = startPosition;
		input.enabled = true;
	}

	public void Drop ()
	{
		if (!isDropped) {
			isDropped = true;
			isFalling = true;
		}
	}

	void Update ()
	{
		if (isFalling) {
			Vector3 position = transform.position;
			position.y = Mathf.Max (tableY, position.y - speed * Time.deltaTime);
			transform.position = position;
			if (position.y <= tableY) {
				isFalling = false;
				gameManager.KnifeDown ();
			}
		}
	}
}
