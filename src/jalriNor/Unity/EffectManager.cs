using System.Collections.Generic;
using UnityEngine;
using jalriNor.Legion.Routers.Common;
using jalriNor.Unity;

/// <summary>
/// Plays effects from a pool per effect, each loaded once from Resources "Effects/NAME".
/// </summary>
public class EffectManager : SingletonScript<EffectManager>
{
	private Dictionary<string, GameObjectRecycle> effects = new Dictionary<string, GameObjectRecycle> ();

	/// <summary>
	/// The effect's pool, or null when there is no such effect.
	/// </summary>
	public GameObjectRecycle GetEffectRecycle (string name)
	{
		GameObjectRecycle recycle;
		if (!effects.TryGetValue (name, out recycle)) {
			if (Resources.Load ("Effects/" + name) != null) {
				GameObject go = ResourcesProvider.Instantiate<GameObject> ("Effects/" + name);
				go.name = name;
				recycle = new GameObjectRecycle (go, 1);
			}
			effects [name] = recycle;
		}
		return recycle;
	}

	/// <summary>
	/// Shows the effect at position and euler (under parent when given) for seconds, then puts it
	/// back in its pool.
	/// </summary>
	public void Play (string name, Vector3 position, Vector3 euler, Transform parent = null, float seconds = 2f)
	{
		GameObjectRecycle recycle = GetEffectRecycle (name);
		if (recycle == null) {
			return;
		}
		GameObjectRecycle.GoRecycleItem item = recycle.Retain ();
		item.go.transform.parent = parent;
		item.go.transform.position = position;
		item.go.transform.eulerAngles = euler;
		item.go.SetActiveRecursively (true);
		SingletonScript<Handler>.Instance.HandleDelay (item.Release, seconds);
	}
}
