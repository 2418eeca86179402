using System;

/// <summary>
/// A condition on a GameContext value, written as KEY&gt;=NUMBER, e.g. "DAILY_PLAY&gt;=3". values
/// holds both sides, so values[1] is the target number; gameContextKeys holds the key that is read.
/// </summary>
public class GameContextBoolExpression
{
	public string[] gameContextKeys;
	public string[] values;

	public static GameContextBoolExpression Get(string condition_key)
	{
		GameContextBoolExpression expression = new GameContextBoolExpression();
		expression.values = condition_key.Split(new string[] { ">=" }, StringSplitOptions.None);
		expression.gameContextKeys = new string[] { expression.values[0] };
		return expression;
	}

	/// <summary>
	/// Whether the context value of the key has reached the target number.
	/// </summary>
	public bool Value()
	{
		return Convert.ToInt32(GameContext.Instance.GetValue(gameContextKeys[0])) >= int.Parse(values[1]);
	}
}
