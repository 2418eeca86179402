using System;
using System.Collections.Generic;

/// <summary>
/// A condition on a GameContext value, written as KEY OP NUMBER, e.g. "DAILY_PLAY&gt;=3"
/// (OP one of &gt;=, &lt;=, ==, &gt;, &lt;). values holds both sides, so values[1] is the target number;
/// gameContextKeys holds the key that is read.
/// </summary>
public class GameContextBoolExpression
{
	private static readonly string[] sOperators = { ">=", "<=", "==", ">", "<" };
	private static readonly Dictionary<string, GameContextBoolExpression> sExpressions = new Dictionary<string, GameContextBoolExpression>();

	public string[] gameContextKeys;
	public string[] values;
	public string op;

	public static GameContextBoolExpression Get(string condition_key)
	{
		GameContextBoolExpression expression;
		if (!sExpressions.TryGetValue(condition_key, out expression)) {
			expression = new GameContextBoolExpression();
			foreach (string op in sOperators) {
				int at = condition_key.IndexOf(op, StringComparison.Ordinal);
				if (at > 0) {
					expression.op = op;
					expression.values = new string[] { condition_key.Substring(0, at).Trim(), condition_key.Substring(at + op.Length).Trim() };
					expression.gameContextKeys = new string[] { expression.values[0] };
					break;
				}
			}
			sExpressions[condition_key] = expression;
		}
		return expression;
	}

	/// <summary>
	/// Compares the context value of the key with the target number.
	/// </summary>
	public bool Value()
	{
		int current = Convert.ToInt32(GameContext.Instance.GetValue(gameContextKeys[0]));
		int target = int.Parse(values[1]);
		switch (op) {
			case ">=": return current >= target;
			case "<=": return current <= target;
			case "==": return current == target;
			case ">": return current > target;
			default: return current < target;
		}
	}
}
