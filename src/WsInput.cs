using UnityEngine;

/// <summary>
/// The slicing round's input: a tap drops wsKnife, which carries the equipped knife.
/// </summary>
public class WsInput : AbsDragInput
{
	public WsKnife wsKnife;

	public override void LoadKnife ()
	{
		base.LoadKnife ();
		// The knife rides on wsKnife, blade down; wsKnife's own collider meets the food and bombs.
		knife.SetColliderIsTrigger (true);
		knifeGo.transform.parent = wsKnife.transform;
		knifeGo.transform.localPosition = Vector3.zero;
		knifeGo.transform.localEulerAngles = Vector3.zero;
	}

	public override void OnThrow (Vector2 screenFrom, Vector2 screenTo)
	{
		base.OnThrow (screenFrom, screenTo);
		wsKnife.Drop ();
	}
}
