using System;
using System.Collections.Generic;
using System.IO;
using jalriNor.Cs;
using jalriNor.Legion.UI;
using jalriNor.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework's rules the screens and rounds rest on: moving between UI states and back, and
/// delays and timers run by game time.
/// </summary>
public class FrameworkTests
{
	public class TestUI : AbsUIManager<TestUI> { }

	public class PanelA : AbsNGUIPanelState
	{
		public List<object[]> resets = new List<object[]> ();

		public override void Reset (params object[] messages)
		{
			resets.Add (messages);
		}
	}

	public class PanelB : PanelA { }

	public class DialogC : AbsNGUIDialogState { }

	[Fact]
	public void NavigationGoesForwardAndBackWithDialogsOverPanels ()
	{
		TestUI ui = new GameObject ("TestUI").AddComponent<TestUI> ();
		PanelA a = new PanelA ();
		PanelB b = new PanelB ();
		DialogC c = new DialogC ();
		ui.uiStates ["PanelA"] = a;
		ui.uiStates ["PanelB"] = b;
		ui.uiStates ["DialogC"] = c;
		DoodleLegion legion = Singleton<DoodleLegion>.Instance;

		legion.UINext<PanelA> ();
		legion.UINext<PanelB> ("score", 3);
		Assert.Same (b, legion.UICurrent ());
		Assert.Same (a, b.LastState);
		Assert.Equal (new object[] { "score", 3 }, b.resets [0]);
		Assert.False (a.go.active);
		Assert.True (b.go.active);

		// A dialog shows over the panel beneath, which stays shown.
		legion.UINext<DialogC> ();
		Assert.Same (c, legion.UICurrent ());
		Assert.True (b.go.active && c.go.active);

		// Back: the dialog hides and the panel beneath is current and reset again.
		legion.UILast ();
		Assert.Same (b, legion.UICurrent ());
		Assert.False (c.go.active);
		Assert.True (b.go.active);
		Assert.Equal (2, b.resets.Count);

		// Back again goes to b's LastState; a is shown and reset, b hidden.
		legion.UILast ();
		Assert.Same (a, legion.UICurrent ());
		Assert.True (a.go.active);
		Assert.False (b.go.active);
		Assert.Equal (2, a.resets.Count);

		// While locked, nothing moves.
		ui.IsLocked = true;
		legion.UINext<PanelB> ();
		Assert.Same (a, legion.UICurrent ());
		ui.IsLocked = false;
		legion.UINext<PanelB> ();
		Assert.Same (b, legion.UICurrent ());
	}

	[Fact]
	public void DelaysAndTimersRunOnGameTime ()
	{
		Time.timeScale = 1;
		int fired = 0;
		SingletonScript<Handler>.Instance.HandleDelay (() => fired++, 0.5f);
		Engine.Step (0.25f);
		Assert.Equal (0, fired);
		Engine.Step (0.25f);
		Assert.Equal (1, fired);
		Engine.Step (0.25f);
		Assert.Equal (1, fired);

		// OnUpdate on every running frame, OnTimeUp once when the time is reached.
		TimeProvider.Timer timer = SingletonScript<TimeProvider>.Instance.GetTimer ("TestTimer");
		List<TimeProvider.Timer.TimerEvent> events = new List<TimeProvider.Timer.TimerEvent> ();
		timer.onTimerEvent += events.Add;
		timer.Start (0.5f);
		for (int i = 0; i < 4; i++) {
			Engine.Step (0.25f);
		}
		Assert.Equal (new[] {
			TimeProvider.Timer.TimerEvent.OnUpdate,
			TimeProvider.Timer.TimerEvent.OnUpdate,
			TimeProvider.Timer.TimerEvent.OnTimeUp
		}, events);
		Assert.Equal (timer.targetTime, timer.currentTime);

		// Stop holds a timer: no more events.
		timer.Start (0.5f);
		timer.Stop ();
		Engine.Step (0.25f);
		Assert.Equal (3, events.Count);
	}

	[Fact]
	public void BackgroundTimersAreKeptInPrefs ()
	{
		TimeProvider provider = SingletonScript<TimeProvider>.Instance;
		DateTime end = DateTime.UtcNow.AddDays (1);
		provider.AddOrUpdateBgTimer (new TimeProvider.BgTimer { key = "TEST_TIMER", time = end });
		Assert.Equal (end, provider.GetBgTimer ("TEST_TIMER").time);
		provider.RemoveBgTimer (provider.GetBgTimer ("TEST_TIMER"));
		Assert.Null (provider.GetBgTimer ("TEST_TIMER"));
	}
}
