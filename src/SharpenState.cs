/*
 * Sharpen panel for the current default knife. Reset looks that knife up and records its id under
 * TMP_KNIFE. It then fills the progress bar and its colour, the exp label, the gold cost and the
 * icon, and copies the knife's exp and its level bounds into the og_upgrade fields of GameContext.
 * There are two layouts: below the maximum score rate the sharpen button and counter show, and at
 * the maximum they hide and the change button moves up. Sharpening takes gold and starts game 4,
 * or opens the shop when gold is short.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Excel;
using jalriNor.Legion.UI;

public class SharpenState :  AbsNGUIPanelState{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;
	/// <summary>
	/// Reset must run before OnClick, which reads the knife chosen there.
	/// </summary>
	public KnifeInfo knifeInfo = null;

	public override void Init ()
	{
		topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
		uiHolder = AddCompHolder(new NGUICompHolder("sharpenpanel", new Vector2(0.5f, 0.5f), new Vector2(1, 1)));

	}

	public override void Destroy ()
	{
		base.Destroy ();
	}

	public override void Reset(params object[] messages)
	{
		topBarHolder.Reset(messages);
		DoodlePlatform.HideFeatureview();
		knifeInfo = GameData.Instance.GetKnifeInfo(Singleton<GameContext>.Instance.default_knife_id);
		Singleton<GameContext>.Instance.SetKv<string>("TMP_KNIFE", knifeInfo.ID);

		UIStretch progressbarStretch = uiHolder.GetComponent<UIStretch>("sharpen_knife_game/sharpen_knife_game");
		// The bar width is the knife's score-rate progress as a fraction of the full width. The
		// same value picks the bar colour below.
		progressbarStretch.relativeSize.x = knifeInfo.ScoreRateProgress();

		// 校正颜色
		uiHolder.GetComponent<UISprite>("sharpen_knife_game/sharpen_knife_game").color = KnifeInfo.ScoreRateProgressColor(knifeInfo.ScoreRateProgress());
		
		// Both branches set the same five elements with opposite values. At the maximum, the
		// change button's anchor rises from 0.235 to 0.4 to fill the space left by the hidden
		// sharpen button.
		if(!knifeInfo.IsScoreRateMax()){
			uiHolder.GetComponent<UILabel>("sharpen_txt").enabled = (true);
			uiHolder.GetComponent<UILabel>("sharpen_max").enabled = (false);
			uiHolder.GetChild("sharpen_sharpen").SetActiveRecursively(true);
			uiHolder.GetComponent<UIAnchor>("sharpen_change").relativeOffset = new Vector2(0.5f, 0.235f);
			uiHolder.GetComponent<UILabel>("sharpen_knife_game/sharpen_txt").enabled = (true);
		}else{
			uiHolder.GetComponent<UILabel>("sharpen_txt").enabled = (false);
			uiHolder.GetComponent<UILabel>("sharpen_max").enabled = (true);
			uiHolder.GetChild("sharpen_sharpen").SetActiveRecursively(false);
			uiHolder.GetComponent<UIAnchor>("sharpen_change").relativeOffset = new Vector2(0.5f, 0.4f);
			uiHolder.GetComponent<UILabel>("sharpen_knife_game/sharpen_txt").enabled = (false);
		}
		
		// These are the exp bounds of the current and next level. The label shows progress within
		// the level: for example, exp 130 between 100 and 160 reads 30/60.
		int cur_lower = knifeInfo.GetCurrentLevel().exp;
		int cur_upper = knifeInfo.GetNextLevel().exp;
		int cur_exp = knifeInfo.GetExpCurrent();
		
		Singleton<GameContext>.Instance.og_upgrade_score = cur_exp;
		// The tmp copy starts equal to the score, so both begin at the knife's current exp.
		Singleton<GameContext>.Instance.og_upgrade_score_tmp = Singleton<GameContext>.Instance.og_upgrade_score;
		Singleton<GameContext>.Instance.og_upgrade_target_lower = cur_lower;
		Singleton<GameContext>.Instance.og_upgrade_target_upper = cur_upper;
		
		uiHolder.GetComponent<UILabel>("sharpen_knife_game/sharpen_txt").text = string.Format("{0}/{1}", Singleton<GameContext>.Instance.og_upgrade_score-Singleton<GameContext>.Instance.og_upgrade_target_lower, Singleton<GameContext>.Instance.og_upgrade_target_upper-Singleton<GameContext>.Instance.og_upgrade_target_lower);
		
		int cost = knifeInfo.GetGoldCost();
		// A cost of zero is shown as FREE instead of 0.
		uiHolder.GetComponent<UILabel>("sharpen_sharpen/sharpen_sharpen_num_gold").text = (cost==0)?("FREE"):(cost.ToString());
		
		NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("sharpen_knife"), GameData.Instance.GetItemInfo(knifeInfo.ID).icon);


	}
	
	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
		case "sharpen_sharpen":
			// At the maximum rate the click does nothing, which matches the hidden button.
			if(!knifeInfo.IsScoreRateMax()){
				// Gold must cover the cost, and an exactly equal count passes.
				if (GameData.Instance.GetItemInfo(GameData.ID_GOLD).count >= knifeInfo.GetGoldCost()) {
					SingletonScript<GameManager>.Instance.ChangeGame(4);
					Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
					
					// The cost is deducted after the game switch. The TMP_UPGRADE counter kept
					// through SetKvPref then rises by one for each paid sharpen.
					GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, -knifeInfo.GetGoldCost());
					Singleton<GameContext>.Instance.SetKvPref<int>("TMP_UPGRADE", Singleton<GameContext>.Instance.GetKvPref<int>("TMP_UPGRADE")+1);
				} else {
					Singleton<DoodleLegion>.Instance.UINext<ShopState>();
				}
			}
			break;
		case  "sharpen_change":
			Singleton<DoodleLegion>.Instance.UINext<KnifeState>();
			break;
		}
	}
	
	public override void OnDrag(GameObject go, Vector2 delta)
	{
		
	}
	
	public override void OnPress(GameObject go, bool pressed)
	{
		
	}
	
	public override void OnHover(GameObject go, bool isOver)
	{
		
	}
}
