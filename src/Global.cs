using jalriNor.Unity;

/// <summary>
/// Game-wide helpers: the daily reward cycle and the pools of recycled objects.
/// </summary>
public class Global : SingletonScript<Global>
{
	public Daily daily = new Daily();
	public ObjectPoolProvider objectPoolProvider = new ObjectPoolProvider();
}
