using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// The grinder round's input: each drag spins the grinder (grinderItem.goRotater) by its length,
/// while the grinder runs; the first drag of a round starts the 15-second "SharpenTimer".
/// </summary>
public class SharpenInput : AbsDragInput
{
	public GrinderItem grinderItem;

	public override void OnThrow (Vector2 screenFrom, Vector2 screenTo)
	{
		base.OnThrow (screenFrom, screenTo);
		// SharpenGame stops the grinder when the time is up; drags after that do nothing.
		if (!grinderItem.isRunning) return;

		// 100 degrees a second of spin for each pixel dragged.
		grinderItem.goRotater.velocity.z -= Vector2.Distance (screenFrom, screenTo) * 100f;

		TimeProvider.Timer timer = SingletonScript<TimeProvider>.Instance.GetTimer ("SharpenTimer");
		if (!timer.isRunning) {
			timer.Start (15f);
		}
	}
}
