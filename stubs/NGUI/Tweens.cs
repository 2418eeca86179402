// Stands in for NGUI's tweens: UITweener (moves a factor 0..1 over duration, by real time, each frame
// while enabled) and TweenRotation, TweenScale. A subclass applies the factor in OnUpdate.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1;
	float factor, perDelta = 1000, lastDuration;

	float amountPerDelta
	{
		get
		{
			if (lastDuration != duration)
			{
				lastDuration = duration;
				perDelta = Mathf.Abs(duration > 0 ? 1 / duration : 1000) * Mathf.Sign(perDelta);
			}
			return perDelta;
		}
	}

	void Start() { Update(); }

	/// <summary>Once: stops (enabled = false) at the end; Loop: starts over; PingPong: turns back.</summary>
	void Update()
	{
		factor += amountPerDelta * Time.realDelta;
		if (style == Style.Loop) { if (factor > 1) factor -= Mathf.Floor(factor); }
		else if (style == Style.PingPong)
		{
			if (factor > 1) { factor = 1 - (factor - Mathf.Floor(factor)); perDelta = -perDelta; }
			else if (factor < 0) { factor = -factor; factor -= Mathf.Floor(factor); perDelta = -perDelta; }
		}
		if (style == Style.Once && (duration == 0 || factor > 1 || factor < 0))
		{
			factor = Mathf.Clamp01(factor);
			OnUpdate(factor, true);
			enabled = false;
		}
		else OnUpdate(Mathf.Clamp01(factor), false);
	}

	/// <summary>Back to the start of the current direction, applied at once.</summary>
	public void ResetToBeginning()
	{
		factor = amountPerDelta < 0 ? 1 : 0;
		OnUpdate(factor, false);
	}

	public void PlayForward() => Play();

	public void Play()
	{
		perDelta = Mathf.Abs(amountPerDelta);
		enabled = true;
		Update();
	}

	/// <summary>Applies the tween at factor (0..1).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished) =>
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) => transform.localScale = from * (1 - factor) + to * factor;
}
