// Stands in for the FingerGestures plugin: each frame turns Input's touches into finger down, motion
// and up events, raised on static events.
using System;
using UnityEngine;

public class FingerEvent
{
	/// <summary>Screen pixels, origin bottom left.</summary>
	public Vector2 Position;
}

public class FingerDownEvent : FingerEvent { }

public class FingerMotionEvent : FingerEvent { }

public class FingerUpEvent : FingerEvent { }

public class FingerGestures : MonoBehaviour
{
	public static event Action<FingerDownEvent> OnFingerDown;
	public static event Action<FingerMotionEvent> OnFingerMove;
	public static event Action<FingerUpEvent> OnFingerUp;

	/// <summary>Began: down; Moved: move; Ended: up; Stationary: nothing.</summary>
	void Update()
	{
		foreach (var t in Input.touches)
			switch (t.phase)
			{
				case TouchPhase.Began: OnFingerDown?.Invoke(new FingerDownEvent { Position = t.position }); break;
				case TouchPhase.Moved: OnFingerMove?.Invoke(new FingerMotionEvent { Position = t.position }); break;
				case TouchPhase.Ended: OnFingerUp?.Invoke(new FingerUpEvent { Position = t.position }); break;
			}
	}
}
