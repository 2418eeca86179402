using System.Collections;
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// An input played with a finger: while enabled, a finger down and then up gives OnThrow with both
/// screen positions (pixels). Each time it is enabled it starts ShowTutorialC.
/// </summary>
public class AbsDragInput : AbsInput
{
	/// <summary>
	/// Set by every finger down; the tutorials clear it and look at it later.
	/// </summary>
	public bool touched;
	public PlayingState playingState;

	private bool fingerDown;
	private Vector2 downPosition;

	public override void Awake ()
	{
		base.Awake ();
		playingState = SingletonScript<NGUIManager>.Instance.GetState<PlayingState> ();
	}

	public virtual void OnEnable ()
	{
		// A finger that went down while disabled does not throw when it comes up.
		fingerDown = false;
		DoodleLegion.Instance.EventRegister<FingerDownEvent> (OnFingerDown);
		DoodleLegion.Instance.EventRegister<FingerUpEvent> (OnFingerUp);
		StartCoroutine (ShowTutorialC ());
	}

	public virtual void OnDisable ()
	{
		DoodleLegion.Instance.EventUnregister<FingerDownEvent> (OnFingerDown);
		DoodleLegion.Instance.EventUnregister<FingerUpEvent> (OnFingerUp);
		// Only the tutorial of the latest enabling counts its 5 seconds untouched.
		StopAllCoroutines ();
	}

	void OnFingerDown (FingerDownEvent e)
	{
		touched = true;
		fingerDown = true;
		downPosition = e.Position;
		playingState.HideTutorial ();
	}

	void OnFingerUp (FingerUpEvent e)
	{
		if (fingerDown) {
			fingerDown = false;
			OnThrow (downPosition, e.Position);
		}
	}

	public virtual void OnThrow (Vector2 screenFrom, Vector2 screenTo)
	{
	}

	public virtual IEnumerator ShowTutorialC ()
	{
		yield break;
	}
}
