// Stands in for the Flurry analytics agent: an event prints one line instead of being sent.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAgent
{
	/// <summary>Prints "[analytics] name {key: value, ...}".</summary>
	public static void LogEvent(string name, Dictionary<string, string> parameters) =>
		Console.WriteLine("[analytics] " + name + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}");
}
