/// <summary>
/// A score item of the hammer round; the round scores through its buttons (LavaButtonManager).
/// </summary>
public class LavaScoreItem : AbsScoreItem
{
}
