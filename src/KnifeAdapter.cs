/*
 * Lists every knife as a row in a UI table and binds each row to its knife's state and click
 * action. ResetView fills one row view: icon, score-rate title, durability bar, and one of four
 * looks (equipped, owned, buyable or locked), each with its own click handler. The handlers change
 * the chosen knife, open another screen, or buy the knife. A successful purchase calls Reset,
 * which rebuilds the rows and then repositions the table twice after short delays.
 */
using System;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.UI;

public class KnifeAdapter : AbsListAdapter<KnifeInfo>
{
    public UITable uiTable;

	public KnifeAdapter()
	{
	}

    /// <summary>
    /// Each call finds the row's parts by child path under the given view and sets every one of
    /// them again. The same view can then be filled for a different knife without keeping any look
    /// from before.
    /// </summary>
    public override void ResetView(int index, GameObject view)
    {
		KnifeInfo knifeInfo = GetItem(index);
		UISprite ks = GetChild<UISprite>(view , "knife_buy/knife_buy");
		UISprite klayer = GetChild<UISprite>(view , "knife_buy/knife_layer");
		UISprite klight = GetChild<UISprite>(view , "knife_buy/knife_light");
		UISprite playIcon = GetChild<UISprite>(view , "knife_buy/knife_playicon");
		UISprite lockIcon = GetChild<UISprite>(view , "knife_buy/knife_lockicon");
		UISprite forgingIcon = GetChild<UISprite>(view , "knife_buy/knife_forgingicon");
		GameObject kpbg = GetChild<Transform>(view , "knife_buy/knife_buyinfo").gameObject;

		NGUIClick nc_ks = GetChild<NGUIClick>(view , "knife_buy/knife_buy");
		// The click component carries the KnifeInfo, and each handler below casts its object
		// argument back to it.
		nc_ks.obj = knifeInfo;
		// Listeners are cleared before exactly one branch below adds its handler, so filling a
		// view more than once does not stack handlers from earlier calls.
		nc_ks.ClearListener();

		UISprite ksknife = GetChild<UISprite>(view , "knife_buy/knife_knife");
		NGUIRes.SetIcon(ksknife, knifeInfo.Icon());
		
        UILabel kstitle = GetChild<UILabel>(view, "knife_buy/knife_title");
		kstitle.text = knifeInfo.score_rate + "X SCORE";

		UIStretch ksd = GetChild<UIStretch>(view ,"knife_buy/knife_durability");
		// The bar's relative width is the knife's progress value. A value of 0.5 stretches it to
		// half its full width.
		ksd.relativeSize.x = knifeInfo.ScoreRateProgress();

		UISprite ksdurability = GetChild<UISprite>(view ,"knife_buy/knife_durability");
		ksdurability.color = KnifeInfo.ScoreRateProgressColor(knifeInfo.ScoreRateProgress());

		// The durability bar and its background are shown only for knives the player owns.
		// Equipped knives are owned too, so they show the bar.
		if(knifeInfo.IsOwned())
		{
			GetChild<UISprite>(view , "knife_buy/knife_durability").enabled = true;
			GetChild<UISprite>(view , "knife_buy/knife_durabilitybg").enabled = true;
		}
		else 
		{
			GetChild<UISprite>(view , "knife_buy/knife_durability").enabled = false;
			GetChild<UISprite>(view , "knife_buy/knife_durabilitybg").enabled = false;
		}

        // Equipped is tested before owned, so an owned knife that is also equipped takes the
        // equipped look and handler. The four branches are exclusive and each sets all three
        // sprites, the three icons and the buy-info group.
        if (knifeInfo.IsEquiped())
        {
            NGUIClick equipBtn = GetChild<NGUIClick>(view, "knife_buy/knife_buy");
			equipBtn.onClick += OnEquipClick;

            UISprite inner = GetChild<UISprite>(view, "knife_buy/knife_buy");
            inner.spriteName = "equipped";

            UISprite outer = GetChild<UISprite>(view, "knife_buy/knife_layer");
            outer.spriteName = "equipped2";

            UISprite light = GetChild<UISprite>(view, "knife_buy/knife_light");
            light.spriteName = "light2";

			playIcon.enabled = true;
  	        lockIcon.enabled = false;
			forgingIcon.enabled = false;
			kpbg.SetActiveRecursively(false);
        }
        else if (knifeInfo.IsOwned())
        {
            NGUIClick ownBtn = GetChild<NGUIClick>(view, "knife_buy/knife_buy");
			ownBtn.onClick += OnOwnClick;

            UISprite inner = GetChild<UISprite>(view, "knife_buy/knife_buy");
            inner.spriteName = "owed";

            UISprite outer = GetChild<UISprite>(view, "knife_buy/knife_layer");
            outer.spriteName = "owed2";

            UISprite light = GetChild<UISprite>(view, "knife_buy/knife_light");
            light.spriteName = "light2";

			playIcon.enabled = true;
			lockIcon.enabled = false;
			forgingIcon.enabled = false;
			kpbg.SetActiveRecursively(false);
        }
        else
        {
            // Only a knife that is neither equipped nor owned reaches this test, so the price is
            // read only for a knife that can be bought.
            if (knifeInfo.IsAvailable())
            {
				UILabel goldCost = GetChild<UILabel>(view , "knife_buy/knife_buyinfo/knife_num_gold");
				// The price shown is the item-info price for the knife's ID, looked up fresh on
				// every fill.
				goldCost.text = GameData.Instance.GetItemInfo(knifeInfo.ID).price_count.ToString();

                NGUIClick buyBtn = GetChild<NGUIClick>(view, "knife_buy/knife_buy");
				buyBtn.onClick += OnBuyClick;

                UISprite inner = GetChild<UISprite>(view, "knife_buy/knife_buy");
                inner.spriteName = "buy";

                UISprite outer = GetChild<UISprite>(view, "knife_buy/knife_layer");
                outer.spriteName = "buy2";

                UISprite light = GetChild<UISprite>(view, "knife_buy/knife_light");
                light.spriteName = "light";

				playIcon.enabled = false;
				lockIcon.enabled = false;
				forgingIcon.enabled = false;
				// The buy-info group, with the gold price, is active only in the buyable state.
				kpbg.SetActiveRecursively(true);
            }
            else
            {
                NGUIClick unlockBtn = GetChild<NGUIClick>(view, "knife_buy/knife_buy");
				unlockBtn.onClick += OnUnlockClick;


                UISprite inner = GetChild<UISprite>(view, "knife_buy/knife_buy");
                inner.spriteName = "locked";

                UISprite outer = GetChild<UISprite>(view, "knife_buy/knife_layer");
                outer.spriteName = "locked2";

                UISprite light = GetChild<UISprite>(view, "knife_buy/knife_light");
                light.spriteName = "light2";

				playIcon.enabled = false;
				lockIcon.enabled = true;
				forgingIcon.enabled = false;
                kpbg.SetActiveRecursively(false);
            }
        }

		// The "new" badge is enabled only when the tag is exactly "new" and is disabled in every
		// other case, so a reused view does not keep it.
		if(knifeInfo.tag.Equals("new"))
		{
			UISprite ksknifetag = GetChild<UISprite>(view , "knife_new");
			ksknifetag.enabled = true;
		}
		else 
		{
			GetChild<UISprite>(view , "knife_new").enabled = false;
		}
    }

    private void OnForgingClick(GameObject go, object obj)
	{
        KnifeInfo knifeInfo = (KnifeInfo)obj;
        DoodleLegion.Instance.UINext<SharpenState>(knifeInfo);
	}

    /// <summary>
    /// Makes the clicked knife the default. If the current screen was reached from SharpenState, it
    /// goes back there after 0.1 seconds. Otherwise it starts play in the current game mode. The
    /// short delay lets the click finish before the screen changes.
    /// </summary>
    private void OnEquipClick(GameObject go, object obj)
    {
        KnifeInfo knifeInfo = (KnifeInfo)obj;

        GameContext.Instance.default_knife_id = knifeInfo.ID;
        if (DoodleLegion.Instance.UICurrent().LastState is SharpenState)
        {
            Handler.Instance.HandleDelay(() =>
                {
                    DoodleLegion.Instance.UILast();
                }, 0.1f);
        }
        else
        {

            Handler.Instance.HandleDelay(() =>
                {
                    DoodleLegion.Instance.UINext<PlayingState>();
                    SingletonScript<GameManager>.Instance.ChangeGame(GameContext.Instance.default_game_index);
                }, 0.1f);
        }
    }

    /// <summary>
    /// Ownership is checked again when clicked. An owned knife is equipped the same way as in
    /// OnEquipClick. A knife that is not owned sends the player to SlotState.
    /// </summary>
    private void OnOwnClick(GameObject go, object obj)
    {
        KnifeInfo knifeInfo = (KnifeInfo)obj;

        if (knifeInfo.IsOwned())
        {
            GameContext.Instance.default_knife_id = knifeInfo.ID;

            if (DoodleLegion.Instance.UICurrent().LastState is SharpenState)
            {
                Handler.Instance.HandleDelay(() =>
                    {
                        DoodleLegion.Instance.UILast();
                    }, 0.1f);
            }
            else 
            {

                Handler.Instance.HandleDelay(() =>
                    {
                        DoodleLegion.Instance.UINext<PlayingState>();
                        SingletonScript<GameManager>.Instance.ChangeGame(GameContext.Instance.default_game_index);
                    }, 0.1f);
            }
        }
        else 
        {
            DoodleLegion.Instance.UINext<SlotState>();
        }
    }

    /// <summary>
    /// Unlike OnOwnClick, this never returns to SharpenState. A locked knife that has become owned
    /// starts play directly, and one that is still locked opens SlotState.
    /// </summary>
    private void OnUnlockClick(GameObject go, object obj)
    {
        KnifeInfo knifeInfo = (KnifeInfo)obj;

		if(knifeInfo.IsOwned())
		{
			GameContext.Instance.default_knife_id = knifeInfo.ID;

			Handler.Instance.HandleDelay(() => 
				{
					DoodleLegion.Instance.UINext<PlayingState>();
					SingletonScript<GameManager>.Instance.ChangeGame(GameContext.Instance.default_game_index);
				}, 0.1f);
		}
        else 
		{
			DoodleLegion.Instance.UINext<SlotState>();
		}
    }

    /// <summary>
    /// When the purchase succeeds, Reset rebuilds the rows so the bought knife shows its owned
    /// look. When it fails, the player is sent to ShopState.
    /// </summary>
    private void OnBuyClick(GameObject go, object obj)
    {
        KnifeInfo knifeInfo = (KnifeInfo)obj;
        if (GameData.Instance.BuyKnife(knifeInfo))
        {
            Reset();
        }
        else
        {
            DoodleLegion.Instance.UINext<ShopState>();
        }
    }

    /// <summary>
    /// The base reset comes first. The table is then repositioned at 0.3 and again at 0.5 seconds,
    /// so the layout is redone after the rows have had time to change.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        Handler.Instance.HandleDelay(() =>
            {
                uiTable.Reposition();
            }, 0.3f);

        Handler.Instance.HandleDelay(() =>
            {
                uiTable.Reposition();
            }, 0.5f);
    }

    /// <summary>
    /// Hands the base class the table's own transform.
    /// </summary>
    public override Transform GetTransform()
    {
        return uiTable.transform;
    }
}
