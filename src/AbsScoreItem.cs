using UnityEngine;

using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Legion;

/// <summary>
/// The abstract score item.
/// </summary>
public abstract class AbsScoreItem : AbsItem
{
	/// <summary>
	/// The score flag.
	/// </summary>
    public bool scored;
	
	/// <summary>
	/// The score add.
	/// </summary>
    public int score;
	
	/// <summary>
	/// Reset this instance.
	/// </summary>
    public virtual void Reset()
    {
        scored = false;
    }

	/// <summary>
	/// Score this instance.
	/// </summary>
    public virtual void Score()
    {
        // The scored flag keeps scoring and event posting to once until Reset.
        if (!scored)
        {
            scored = true;
            GameManager.Instance.OnScore(this);
            DoodleLegion.Instance.EventPost<AbsScoreItem>(this);
        }
    }
}
