/*
 * Main menu state. Init builds the top bar, the menu panel and a score panel, sets up two pulsing
 * tweens and registers Update as a per-frame action. Each Reset refreshes the labels, starts the
 * selected game mode, marks which mode is active and schedules delayed actions: the feature view,
 * then ads, a daily reward or a limited-time offer. Update keeps the gift button and the offer
 * countdown current every frame. Entering the state plays background music and leaving it stops
 * the music, and LastState always points to QuitState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion.UI;
using jalriNor.Unity;

public class MainState : AbsNGUIPanelState
{
	/// <summary>
	/// The default knife, loaded in each Reset and passed to SharpenState by the sharpen button.
	/// </summary>
	private KnifeInfo currentKnife;

	public TopBarHolder topBarHolder;

	public jalriNor.Legion.UI.NGUICompHolder uiHolder;

    public NGUICompHolder defaultHolder;
    public UILabel scorelabel;
    public UILabel bestscorelabel;
    public UILabel knifelabel;

    /// <summary>
    /// Set only when the daily screen is opened. Because it is never cleared, the automatic daily
    /// popup opens at most once while this instance lives, and pressing the gift button also stops
    /// it.
    /// </summary>
    public bool hasShown;


	public UILabel giftTime;

	public UISprite giftUs;

	public TweenStretchRelative slotTween;

	public TweenStretchRelative sessionTween;

	public UISprite giftBtn;
	public UISprite slotbtn;

	public UnityEngine.GameObject ltoGo;
	public UILabel ltoLabel;

	public TimeProvider.BgTimer ltoTimer;
	/// <summary>
	/// The first delayed popup check after creation only shows ads and sets this flag. Daily and
	/// offer popups are considered only from the next Reset onward.
	/// </summary>
	private bool showAds = false;


	public bool showDaily = false;
	/// <summary>
	/// Counts Reset calls. The offer popup needs more than three of them.
	/// </summary>
	private int resetCount;

	public override void Init ()
	{
		topBarHolder = AddCompHolder (new TopBarHolder ("main_page_top", new Vector2 (0.4958333f, 0.95875f), new Vector2 (1.058333f, 0.0825f))) as TopBarHolder;

		uiHolder = AddCompHolder (new jalriNor.Legion.UI.NGUICompHolder ("main_pagepanel", new Vector2 (0.5f, 0.5f), new Vector2 (1, 1)));

        defaultHolder = AddCompHolder(new NGUICompHolder("defaultpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
        scorelabel = defaultHolder.GetComponent<UILabel>("score");
        bestscorelabel = defaultHolder.GetComponent<UILabel>("bestscore");
        knifelabel = defaultHolder.GetComponent<UILabel>("knifelabel");

		jalriNor.Unity.SingletonScript<Handler>.Instance.AddUpdateAction (Update);


		giftTime = uiHolder.GetComponent<UILabel> ("main_page_gift/main_page_txt");
		giftUs = uiHolder.GetComponent<UISprite> ("main_page_gift/main_page_gift_btn");
		giftBtn = uiHolder.GetComponent<UISprite> ("main_page_gift/main_page_gift_yellow");



		slotbtn = uiHolder.GetComponent<UISprite> ("main_page_slot/main_page_slot_blue");

		// Both tweens are created if missing and left disabled. Reset and Update turn them on to
		// pulse between 0.9 and 1.1 when the slot task or the gift is available.
		slotTween = uiHolder.GetChild ("main_page_slot").GetComponentOrNew<TweenStretchRelative> ();
		sessionTween = uiHolder.GetChild ("main_page_gift").GetComponentOrNew<TweenStretchRelative> ();
		slotTween.enabled = false;
		slotTween.from = new Vector2 (0.9f, 0.9f);
		slotTween.to = new Vector2 (1.1f, 1.1f);
		slotTween.style = UITweener.Style.PingPong;


		sessionTween.enabled = false;
		sessionTween.from = new Vector2 (0.9f, 0.9f);
		sessionTween.to = new Vector2 (1.1f, 1.1f);
		sessionTween.style = UITweener.Style.PingPong;


		ltoGo = uiHolder.GetChild ("main_page_lto");
		ltoLabel = uiHolder.GetComponent<UILabel> ("main_page_lto/main_page_ltolabel");
	}

	public override void Destroy ()
	{
		base.Destroy ();
		jalriNor.Unity.SingletonScript<Handler>.Instance.RemoveUpdateAction (Update);
	}


	public override void Reset (params object[] messages)
	{
        DoodleLegion.Instance.ProxyReset(messages);
		topBarHolder.Reset (messages);

        // When the menu follows the loading screen, that screen's marker is put back at its start
        // so the next load begins from the left.
        if (base.LastState != null && base.LastState.GetType() == typeof(LoadingState))
        {
            LoadingState loadingState = (LoadingState)base.LastState;
            loadingState.ClearProgress();
        }

		uiHolder.Reset (messages);
        defaultHolder.Reset(messages);

        // The labels are refreshed after the holders are reset so they show the current values,
        // before ChangeGame below starts a new round.
        UpdateUI();
		topBarHolder.ShowBack (false);
		resetCount++;
		// The default knife is looked up again on every Reset, so a knife chosen on another screen
		// is the one the sharpen button sends.
		currentKnife = GameData.Instance.GetKnifeInfo (Singleton<GameContext>.Instance.default_knife_id);

		// The selected game mode is started behind the menu each time the menu is reset.
		SingletonScript<GameManager>.Instance.ChangeGame (Singleton<GameContext>.Instance.default_game_index);
		// After 0.3 seconds, the feature view is shown only if the menu is still the current
		// state. The player may have left the menu during the delay.
		SingletonScript<Handler>.Instance.HandleDelay (delegate {
            if (SingletonScript<NGUIManager>.Instance.CurrentState is MainState) {
                DoodlePlatform.ShowFeatureview();
            }
        }, 0.3f, true);

		ltoTimer = TimeProvider.Instance.GetBgTimer ("LTO_TIMER");

		// A pulsing tween replaces the plain slot sprite while a task is available. Otherwise the
		// tween is stopped and the stretch is set back to its fixed size of 0.20625 by 0.125.
		if (GameData.Instance.IsTaskAvailable ()) {
			slotTween.enabled = true;
			slotbtn.enabled = false;
		} else {
			slotTween.enabled = false;
			slotTween.GetComponent<UIStretch> ().relativeSize = new Vector2 (0.20625f, 0.125f);
			slotbtn.enabled = true;
		}
		// The checks run in priority order: ads on the first run, then a daily popup (from the
		// TMP_PLAY pref or the daily flag, only if days are available and it has not been shown),
		// then the offer popup. At most one of them happens per Reset.
		SingletonScript<Handler>.Instance.HandleDelay (delegate {
            if (!showAds) {
                showAds = true;
                DoodlePlatform.ShowAds();
                return;
            }

            if (Singleton<GameContext>.Instance.GetKvPref ("TMP_PLAY", false) && !showDaily && SingletonScript<Global>.Instance.daily.GetAvailableDayCount() > 0) {
                showDaily = true;
                Singleton<DoodleLegion>.Instance.UINext<DailyState> ();
                Singleton<GameContext>.Instance.GetKvPref ("TMP_PLAY", true);
            } else if (SingletonScript<Global>.Instance.daily.show && !showDaily && SingletonScript<Global>.Instance.daily.GetAvailableDayCount() > 0) {
                showDaily = true;
                Singleton<DoodleLegion>.Instance.UINext<DailyState> ();
                Singleton<GameContext>.Instance.SetKvPref ("TMP_PLAY", true);
            } else if (!Singleton<GameContext>.Instance.GetKvPref ("TMP_LTO", false) && resetCount > 3) {
                ltoTimer = new TimeProvider.BgTimer ();

                ltoTimer.key = "LTO_TIMER";
                ltoTimer.time = DateTime.UtcNow.AddDays (1);
                TimeProvider.Instance.AddOrUpdateBgTimer (ltoTimer);
                Singleton<DoodleLegion>.Instance.UINext<LtoState> ();
                Singleton<GameContext>.Instance.SetKvPref ("TMP_LTO", true);
            }
        }, 0.1f, true);
	
		// The moregames "new" badge stays on until the moregames button sets TMP_MOREGAMES.
		if (!Singleton<GameContext>.Instance.GetKvPref("TMP_MOREGAMES", false)) {
			uiHolder.GetComponent<UISprite> ("main_page_moregame/main_page_moregame_new").enabled = true;
		} else {
			uiHolder.GetComponent<UISprite> ("main_page_moregame/main_page_moregame_new").enabled = false;
		}

		// The modes and sharpen groups are shown only when the system level is high.
		if (SysInfoManager.IsSysLevelHigh) {
			uiHolder.GetChild("main_page_modes").SetActiveRecursively(true);
			uiHolder.GetChild ("main_page_sharpen").SetActiveRecursively(true);
		}
		else 
		{
			
			uiHolder.GetChild("main_page_modes").SetActiveRecursively(false);
			uiHolder.GetChild ("main_page_sharpen").SetActiveRecursively(false);
		}

		// For indexes 0 to 3, the selected mode shows its "play" sprite and the other three show
		// their normal sprites. Any other index leaves the sprites as they were.
		switch (Singleton<GameContext>.Instance.default_game_index) {
		case 0:
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_flip/main_page_modes_flip_nomarl").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_flip/main_page_modes_flip_play").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_play").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_target/main_page_modes_target_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_target/main_page_modes_target_play").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_jump/main_page_modes_jump_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_jump/main_page_modes_jump_play").enabled = false;
			break;
		case 1:
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_flip/main_page_modes_flip_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_flip/main_page_modes_flip_play").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_nomarl").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_play").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_target/main_page_modes_target_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_target/main_page_modes_target_play").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_jump/main_page_modes_jump_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_jump/main_page_modes_jump_play").enabled = false;
			break;
		case 2:
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_flip/main_page_modes_flip_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_flip/main_page_modes_flip_play").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_play").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_target/main_page_modes_target_nomarl").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_target/main_page_modes_target_play").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_jump/main_page_modes_jump_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_jump/main_page_modes_jump_play").enabled = false;
			break;
		case 3:
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_flip/main_page_modes_flip_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_flip/main_page_modes_flip_play").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_play").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_target/main_page_modes_target_nomarl").enabled = true;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_target/main_page_modes_target_play").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_jump/main_page_modes_jump_nomarl").enabled = false;
			uiHolder.GetComponent<UISprite> ("main_page_modes/main_page_modes_jump/main_page_modes_jump_play").enabled = true;
			break;

		}

		DoodlePlatform.ClearNotification ();
	}

	/// <summary>
	/// Runs every frame from Init until Destroy, whether or not the menu is showing.
	/// </summary>
	private void Update ()
	{
		// When the gift is available, the pulsing gift button is shown. Otherwise the countdown
		// text is shown and the stretch is set back to its fixed size, since the tween is off.
		if (SingletonScript<GameSession>.Instance.IsAvaible()) {
			giftTime.enabled = false;
			giftUs.enabled = true;
			sessionTween.enabled = true;
			giftBtn.enabled = true;
		} else {
			giftTime.enabled = true;
			giftUs.enabled = false;
			
            giftTime.text = SingletonScript<GameSession>.Instance.GetTimeLeftStr();
            sessionTween.enabled = false;
			giftBtn.enabled = false;
		    sessionTween.GetComponent<UIStretch>().relativeSize = new Vector2(0.20625f,0.125f);
        }

		if (ltoTimer != null) {
			// Whole days are dropped from the span, as in LtoState. A negative span (offer
			// expired) or no timer hides the offer button.
			TimeSpan span = ltoTimer.time - DateTime.UtcNow;
			span = new TimeSpan (span.Hours, span.Minutes, span.Seconds);
			if (span.TotalSeconds >= 0) {
				ltoGo.SetActiveRecursively (true);
				ltoLabel.text = span.ToString ();
			} else {
				ltoGo.SetActiveRecursively (false);
			}
		} else {
			ltoGo.SetActiveRecursively (false);
		}

	}

	public override void OnClick (GameObject go)
	{
		switch (go.name) {
            case "start":
                DoodleLegion.Instance.UINext<PlayingState>();
                SingletonScript<GameManager>.Instance.ChangeGame(GameContext.Instance.default_game_index);
                break;
            case "sharp":
                DoodleLegion.Instance.UINext<KnifeState>();
                break;
		// Each mode button saves its index as the default, restarts the game in that mode, then
		// opens the playing screen.
		case "main_page_modes_flip_play":
		case "main_page_modes_flip_nomarl":
			Singleton<GameContext>.Instance.default_game_index = 0;
			SingletonScript<GameManager>.Instance.ChangeGame (Singleton<GameContext>.Instance.default_game_index);
			Singleton<DoodleLegion>.Instance.UINext<PlayingState> ();
			break;
		case "main_page_modes_fruit_play":
		case "main_page_modes_fruit_nomarl":
			Singleton<GameContext>.Instance.default_game_index = 1;
			SingletonScript<GameManager>.Instance.ChangeGame (Singleton<GameContext>.Instance.default_game_index);
			Singleton<DoodleLegion>.Instance.UINext<PlayingState> ();
			break;
		case "main_page_modes_target_play":
		case "main_page_modes_target_nomarl":
			Singleton<GameContext>.Instance.default_game_index = 2;
			SingletonScript<GameManager>.Instance.ChangeGame (Singleton<GameContext>.Instance.default_game_index);
			Singleton<DoodleLegion>.Instance.UINext<PlayingState> ();
			break;
		case "main_page_modes_jump_play":
		case "main_page_modes_jump_nomarl":
			Singleton<GameContext>.Instance.default_game_index = 3;
			SingletonScript<GameManager>.Instance.ChangeGame (Singleton<GameContext>.Instance.default_game_index);
			Singleton<DoodleLegion>.Instance.UINext<PlayingState> ();
			break;
        case "main_page_green":
            SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
            Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
            break;
        case "main_page_sharpen":
			Singleton<DoodleLegion>.Instance.UINext<SharpenState>(currentKnife);
			break;
		case "main_page_knife_yellow":
			Singleton<DoodleLegion>.Instance.UINext<KnifeState> ();
			break;
		case "main_page_slot_yellow":
			Singleton<DoodleLegion>.Instance.UINext<TaskState> ();
			break;
		case "main_page_addbutton":
			Singleton<DoodleLegion>.Instance.UINext<ShopState> ();
			break;
		case "main_page_gift_blue":
			showDaily = true;
			Singleton<DoodleLegion>.Instance.UINext<DailyState> ();
			Singleton<GameContext>.Instance.SetKvPref ("TMP_PLAY", true);
			break;
		case "main_page_moregame_blue":
            DoodlePlatform.MoreGames ();
			uiHolder.GetComponent<UISprite> ("main_page_moregame/main_page_moregame_new").enabled = false;
			Singleton<GameContext>.Instance.SetKvPref("TMP_MOREGAMES", true);
			break;
		case "main_page_setting":
			Singleton<DoodleLegion>.Instance.UINext<OptionState> ();
			break;
		// Left and right change and restart the mode behind the menu without leaving the menu.
		case "main_page_left":
			// Wraps backwards over four modes: index 0 gives (0 - 1 + 4) % 4 = 3.
			Singleton<GameContext>.Instance.default_game_index = ((Singleton<GameContext>.Instance.default_game_index - 1) + 4) % 4;

			SingletonScript<GameManager>.Instance.ChangeGame (Singleton<GameContext>.Instance.default_game_index);
			break;
		case "main_page_right":
			// Wraps forwards over four modes: index 3 gives (3 + 1) % 4 = 0.
			Singleton<GameContext>.Instance.default_game_index = (Singleton<GameContext>.Instance.default_game_index + 1) % 4;
			SingletonScript<GameManager>.Instance.ChangeGame (Singleton<GameContext>.Instance.default_game_index);
			break;
		case "video_btn":
			// The video button's click is passed to the UnityAdsAdapter on its parent.
			go.transform.parent.GetComponent<UnityAdsAdapter> ().OnClick (go);
			break;
		case "main_page_lto":
			Singleton<DoodleLegion>.Instance.UINext<LtoState> ();
			break;

		}
	// Every click is logged after the switch, including names the switch does not handle.
	Singleton<FlurryLogger>.Instance.Main_Page_Btn (go.name);

	}

	public override void OnDrag (GameObject go, Vector2 delta)
	{
	}

    public void UpdateUI()
    {
        scorelabel.text = GameContext.Instance.og_score.ToString();
        // The best score shown is the largest of the four stored per-mode bests.
        bestscorelabel.text = Mathf.Max(GameContext.Instance.st_max_score_flip, GameContext.Instance.st_max_score_fruits_slice, GameContext.Instance.st_max_score_fruits_shoot, GameContext.Instance.st_max_score_jump).ToString();

        // Progress is floored to a whole percent: 0.456 shows as "Sharpen Knife:45%".
        knifelabel.text = "Sharpen Knife:" + Mathf.FloorToInt(GameData.Instance.Current_Knife_Info.ScoreRateProgress() * 100f) + "%";
    }

	public override void OnPress (GameObject go, bool pressed)
	{
	}

	public override void OnHover (GameObject go, bool isOver)
	{
	}

	/// <summary>
	/// The base transition coroutine runs to its end, passing on each step it yields, before the
	/// music starts. The other three transitions work the same way: music plays on push-in and
	/// pop-in and stops on push-out and pop-out.
	/// </summary>
	public override IEnumerator PushIn (IUIState state, params object[] messages)
	{
	var coroutine =	base.PushIn (state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
		SingletonScript<SoundManager>.Instance.PlayEffect ("bgm", false);
	}

	public override IEnumerator PushOut (IUIState state, params object[] messages)
	{
		var coroutine = base.PushOut (state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
		SingletonScript<SoundManager>.Instance.StopEffect ("bgm");
	}

	public override IEnumerator PopIn (IUIState state, params object[] messages)
	{
		var coroutine = base.PopIn (state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
		SingletonScript<SoundManager>.Instance.PlayEffect ("bgm", false);
	}

	public override IEnumerator PopOut (IUIState state, params object[] messages)
	{
		var coroutine = base.PopOut (state, messages);
		while (coroutine.MoveNext()) {
			yield return coroutine.Current;
		}
		SingletonScript<SoundManager>.Instance.StopEffect ("bgm");
	}

	/// <summary>
	/// Going back from the main menu always leads to QuitState, whatever state was stored.
	/// </summary>
	public override IUIState LastState {
		get { return NGUIManager.Instance.GetState<QuitState> (); }
		set { base.LastState = value; }
	}
}
