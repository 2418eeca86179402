using System;
using System.Collections.Generic;
using jalriNor.Unity;
using UnityEngine;

/// <summary>
/// Sound effects by name. There is no audio here: each call prints a line. A sound played again on
/// the next frame keeps playing, and only a playing sound stops, so callers of every frame print once.
/// </summary>
public class SoundManager : SingletonScript<SoundManager>
{
	private readonly Dictionary<string, int> playing = new Dictionary<string, int> ();

	public void PlayEffect (string name, bool loop = false)
	{
		int frame;
		if (!playing.TryGetValue (name, out frame) || Time.frameCount - frame > 1) {
			Console.WriteLine ("[sound] " + name);
		}
		playing [name] = Time.frameCount;
	}

	public void StopEffect (string name)
	{
		if (playing.Remove (name)) {
			Console.WriteLine ("[sound] stop " + name);
		}
	}

	public void StopAllEffect ()
	{
		playing.Clear ();
		Console.WriteLine ("[sound] stop all");
	}
}
