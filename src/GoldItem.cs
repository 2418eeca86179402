/*
 * Collects a coin pickup when a knife's collider enters its trigger. A single coin plays one
 * sound, and larger amounts play another sound with an effect. The pickup then hides itself, posts
 * an event, and adds goldCount to the stored gold and to the daily coin tally.
 */
using UnityEngine;
using jalriNor.Cs;

/// <summary>
/// The gold item.
/// </summary>
public class GoldItem : AbsItem
{
	public int goldCount = 10;
    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        AbsKnife knife = other.GetComponent<AbsKnife>();
        if (knife != null)
        {
			if(goldCount == 1){
            	SoundManager.Instance.PlayEffect("coin");
			}else{
				SoundManager.Instance.PlayEffect("coins_drop");
				EffectManager.Instance.Play("FX_gold_upgrade_01",_transform.position, Vector3.zero);
			}
			gameObject.SetActiveRecursively(false);
            DoodleLegion.Instance.EventPost<GoldItem>(this);

			GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, goldCount);

			Singleton<GameContext>.Instance.daily_coin_collect+=goldCount;
        }
    }
}
