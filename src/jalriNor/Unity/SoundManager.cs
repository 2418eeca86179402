using System;
using jalriNor.Unity;

/// <summary>
/// Sound effects by name. There is no audio here: each call prints a line.
/// </summary>
public class SoundManager : SingletonScript<SoundManager>
{
	public void PlayEffect (string name, bool loop = false)
	{
		Console.WriteLine ("[sound] " + name);
	}

	public void StopEffect (string name)
	{
		Console.WriteLine ("[sound] stop " + name);
	}

	public void StopAllEffect ()
	{
		Console.WriteLine ("[sound] stop all");
	}
}
