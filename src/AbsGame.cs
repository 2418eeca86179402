using jalriNor.Cs;

/// <summary>
/// One play mode. GameManager calls OnInit once for every mode and OnStart whenever the mode begins
/// a round (ChangeGame, and the modes' own restarts after a fail); OnUpdate runs every frame while
/// the mode is current.
/// </summary>
public class AbsGame
{
	public AbsInput input;

	public virtual void OnInit ()
	{
	}

	/// <summary>
	/// A new round: its score, combo and success count start again from zero. GameManager.Fail
	/// reads the score before it calls OnFail, so a restart may run this.
	/// </summary>
	public virtual void OnStart ()
	{
		GameContext.Instance.og_score = 0;
		GameContext.Instance.og_combo = 0;
		GameContext.Instance.og_success_count = 0;
		Singleton<FlurryLogger>.Instance.Mode (GetType ().Name);
	}

	public virtual void OnDestroy ()
	{
	}

	public virtual void OnUpdate ()
	{
	}

	public virtual void OnFail ()
	{
	}

	public virtual void OnSaveMe ()
	{
	}

	public virtual void OnScore (int score)
	{
		GameContext.Instance.og_score += score;
	}

	public virtual void OnScoreItem (AbsScoreItem scoreItem)
	{
	}
}
