/*
 * Drives the in-game HUD shown while a mini-game runs: score and best-score labels, the
 * finger-drag trail, gold and rotation popups, tutorial hints, and a countdown and progress panel
 * used by the lava and sharpen games. Init builds three component holders, looks up every widget
 * by child path, and subscribes to key-value changes, input and item events and two named timers;
 * Destroy drops the same subscriptions and depends on the timers fetched in Init. Most data enters
 * through OnScore, which switches on the changed key. Reset arranges the panels for the current
 * game type. Popups hide themselves through delayed callbacks on Handler, timed to their tween's
 * duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Unity;
using jalriNor.Excel;
using UnityEngine;

/// <summary>
/// HUD state for active gameplay. Its back target is always MainState, whatever LastState was
/// assigned.
/// </summary>
public class PlayingState : AbsNGUIPanelState
{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;
	public NGUICompHolder sharpenHolder;
	public UISprite fingerDown;
	public UISprite fingerUp;
	public UISprite fingerMove;
	public UIAnchor upAnchor;
	public UIAnchor moveAnchor;
	public UIStretch moveStretch;
	public UISprite finger;
	public TweenAnchor fingerTween;

	public TweenAnchor goldTween;
	public UILabel scoreRateLabel;
	public UILabel scoreLabel;
	public UILabel scoreMaxLabel;
	public UISprite smile;
	public UILabel addScoreLabel;
	public TweenStretchRelative addScoreTween;
	public TweenStretchRelative scoreTween;
	public TweenStretchRelative scoreMaxTween;
	public TweenStretchRelative smileTween;
	public TweenStretchRelative scoreRateTween;
	public TweenAnchor rotateAnchorTween;
	public UILabel rotateRate;
	public TweenRotation rotateTween;
	public UISprite successCount;
	public UITexture guideTex;
	public UILabel lavaTap1;
	public UILabel lavaTap2;
	public UISprite lavaFinger1;
	public UISprite lavaFinger2;
	public UISprite partBg;
	public UILabel lbPart1;
	public UILabel lbPart2;
	public TimeProvider.Timer lavaTimer;
	public TimeProvider.Timer sharpenTimer;
	public UILabel sharpenTime;
	public TweenScale sharpenTimeTween;
	public UILabel sharpenScore;
	public UILabel sharpenSpeed;
	public UILabel sharpenProgressScore;
	public UISprite sharpenProgressSp;
	public UIStretch sharpenProgress;
	public KnifeInfo knifeInfo;
	/// <summary>
	/// Running total shown in the score-rate popup while it is visible. It is cleared when the
	/// popup hides, so the next popup starts from its own first score.
	/// </summary>
	private int lastScore = 0;
	/// <summary>
	/// Pixel position of the last finger-down. OnFingerMove measures the drag from here.
	/// </summary>
	private Vector2 downPosition;
	/// <summary>
	/// Counts og_score changes and sets how often cheers play. Nothing in this class resets it, so
	/// it keeps counting across games.
	/// </summary>
	private int scoreCount;

	public PlayingState()
	{
	}

	public override void Init()
	{
		// The holders are created first because every lookup below queries them by child path. A
		// renamed prefab child makes its lookup fail.
		this.topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
		this.uiHolder = AddCompHolder(new NGUICompHolder("playingpanel", new Vector2(0.5f, 0.5f), Vector2.one));
		this.sharpenHolder = AddCompHolder(new NGUICompHolder("gamepanel", new Vector2(0.5f, 0.5f), Vector2.one));
		// All eight keys go to OnScore, which switches on the key name. Destroy has to unregister
		// exactly this list.
		GameContext.Instance.RegisterKvListener<int>("og_score", OnScore);
		GameContext.Instance.RegisterKvListener<int>("og_upgrade_score", OnScore);
		GameContext.Instance.RegisterKvListener<int>("og_upgrade_speed", OnScore);
		GameContext.Instance.RegisterKvListener<int>("ST_MAX_SCORE_JUMP", OnScore);
		GameContext.Instance.RegisterKvListener<int>("ST_MAX_SCORE_FRUITS_SHOOT", OnScore);
		GameContext.Instance.RegisterKvListener<int>("ST_MAX_SCORE_FRUITS_SLICE", OnScore);
		GameContext.Instance.RegisterKvListener<int>("ST_MAX_SCORE_FLIP", OnScore);
		GameContext.Instance.RegisterKvListener<int>("OG_SUCCESS_COUNT", OnScore);
		DoodleLegion.Instance.EventRegister<FingerDownEvent>(OnFingerDown);
		DoodleLegion.Instance.EventRegister<FingerMotionEvent>(OnFingerMove);
		DoodleLegion.Instance.EventRegister<FingerUpEvent>(OnFingerUp);
		DoodleLegion.Instance.EventRegister<GoldItem>(OnGoldItem);
		DoodleLegion.Instance.EventRegister<AbsScoreItem>(OnScoreItem);
		this.fingerDown = this.uiHolder.GetComponent<UISprite>("finger_down");
		this.fingerUp = this.uiHolder.GetComponent<UISprite>("finger_up");
		this.fingerMove = this.uiHolder.GetComponent<UISprite>("finger_move");
		this.upAnchor = this.fingerUp.GetComponent<UIAnchor>();
		this.moveAnchor = this.fingerMove.GetComponent<UIAnchor>();
		this.moveStretch = this.fingerMove.GetComponent<UIStretch>();
		this.finger = this.uiHolder.GetComponent<UISprite>("finger");
		this.fingerTween = this.uiHolder.GetComponent<TweenAnchor>("finger");
		this.goldTween = this.uiHolder.GetComponent<TweenAnchor>("playing_gold");
		this.scoreLabel = this.uiHolder.GetComponent<UILabel>("playing_score");
		this.scoreMaxLabel = this.uiHolder.GetComponent<UILabel>("playing_num_best");
		this.addScoreLabel = this.uiHolder.GetComponent<UILabel>("playing_score_add");
		this.scoreRateLabel = this.uiHolder.GetComponent<UILabel>("playing_score_rate");
		// Unlike the three lines after it, this uses plain GetComponent, so no tween is added when
		// the label lacks one.
		this.addScoreTween = this.addScoreLabel.gameObject.GetComponent<TweenStretchRelative>();
		this.scoreTween = this.scoreLabel.gameObject.GetComponentOrNew<TweenStretchRelative>();
		this.scoreMaxTween = this.scoreMaxLabel.gameObject.GetComponentOrNew<TweenStretchRelative>();
		this.scoreRateTween = this.scoreRateLabel.gameObject.GetComponentOrNew<TweenStretchRelative>();
		this.smile = this.uiHolder.GetComponent<UISprite>("smile");
		this.smileTween = this.uiHolder.GetComponent<TweenStretchRelative>("smile");
		this.rotateAnchorTween = this.uiHolder.GetComponent<TweenAnchor>("playing_rotate");
		this.rotateRate = this.uiHolder.GetComponent<UILabel>("playing_rotate/playing_rotate_num");
		this.rotateTween = this.uiHolder.GetComponent<TweenRotation>("playing_rotate/playing_rotate_icon");
		this.successCount = this.uiHolder.GetComponent<UISprite>("success_fg");
		this.guideTex = this.uiHolder.GetComponent<UITexture>("guide");
		this.lavaTap1 = this.uiHolder.GetComponent<UILabel>("lava_tap1");
		this.lavaTap2 = this.uiHolder.GetComponent<UILabel>("lava_tap2");
		this.lavaFinger1 = this.uiHolder.GetComponent<UISprite>("lava_finger1");
		this.lavaFinger2 = this.uiHolder.GetComponent<UISprite>("lava_finger2/lava_finger2");
		this.partBg = this.uiHolder.GetComponent<UISprite>("part_black");
		this.lbPart1 = this.uiHolder.GetComponent<UILabel>("part_part1");
		this.lbPart2 = this.uiHolder.GetComponent<UILabel>("part_part2");
		this.sharpenTime = this.sharpenHolder.GetComponent<UILabel>("game_time");
		this.sharpenTimeTween = this.sharpenHolder.GetComponent<TweenScale>("game_time");
		this.sharpenScore = this.sharpenHolder.GetComponent<UILabel>("game_score");
		this.sharpenSpeed = this.sharpenHolder.GetComponent<UILabel>("game_min");
		this.sharpenProgressScore = this.sharpenHolder.GetComponent<UILabel>("game_txt");
		this.sharpenProgressSp = this.sharpenHolder.GetComponent<UISprite>("main_level_progress");
		this.sharpenProgress = this.sharpenHolder.GetComponent<UIStretch>("main_level_progress");
		// The timers are fetched by name. PopOut fetches the same names again to stop them.
		this.lavaTimer = SingletonScript<TimeProvider>.Instance.GetTimer("LavaTimer");
		this.sharpenTimer = SingletonScript<TimeProvider>.Instance.GetTimer("SharpenTimer");
		this.lavaTimer.onTimerEvent += OnLavaTimer;
		this.sharpenTimer.onTimerEvent += OnSharpenTimer;
	}

	public override void Destroy()
	{
		// Unregistering mirrors Init one for one, so no callback reaches this state after it is
		// destroyed.
		base.Destroy();
		GameContext.Instance.UnregisterKvListener<int>("og_score", OnScore);
		GameContext.Instance.UnregisterKvListener<int>("og_upgrade_score", OnScore);
		GameContext.Instance.UnregisterKvListener<int>("og_upgrade_speed", OnScore);
		GameContext.Instance.UnregisterKvListener<int>("ST_MAX_SCORE_JUMP", OnScore);
		GameContext.Instance.UnregisterKvListener<int>("ST_MAX_SCORE_FRUITS_SHOOT", OnScore);
		GameContext.Instance.UnregisterKvListener<int>("ST_MAX_SCORE_FRUITS_SLICE", OnScore);
		GameContext.Instance.UnregisterKvListener<int>("ST_MAX_SCORE_FLIP", OnScore);
		GameContext.Instance.UnregisterKvListener<int>("OG_SUCCESS_COUNT", OnScore);
		DoodleLegion.Instance.EventUnregister<FingerDownEvent>(OnFingerDown);
		DoodleLegion.Instance.EventUnregister<FingerMotionEvent>(OnFingerMove);
		DoodleLegion.Instance.EventUnregister<FingerUpEvent>(OnFingerUp);
		DoodleLegion.Instance.EventUnregister<GoldItem>(OnGoldItem);
		DoodleLegion.Instance.EventUnregister<AbsScoreItem>(OnScoreItem);
		this.lavaTimer.onTimerEvent -= OnLavaTimer;
		this.sharpenTimer.onTimerEvent -= OnSharpenTimer;
	}

	private void OnGoldItem(GoldItem goldItem)
	{
		// Converts world position to screen pixels, then to a 0..1 fraction of the screen, then
		// clamps each axis to [0.1, 0.9]. Example: x = 20 px on an 800 px screen gives 0.025,
		// which is clamped to 0.1.
		Vector2 screenPos = SingletonScript<CameraManager>.Instance.WorldToScreenPoint(goldItem._transform.position);
		screenPos.x /= Screen.width;
		screenPos.y /= Screen.height;
		screenPos.x = Mathf.Min(0.9f, Mathf.Max(0.1f, screenPos.x));
		screenPos.y = Mathf.Min(0.9f, Mathf.Max(0.1f, screenPos.y));
		ShowGold(screenPos, new Vector2(0.95f, 0.95f), goldItem.goldCount);
	}

	private void OnScoreItem(AbsScoreItem scoreItem)
	{
	}

	public void ShowRotate(AbsKnife knife)
	{
		// Applies the same normalisation as OnGoldItem, but shifts x right by 0.1 before clamping.
		// Example: 0.85 becomes 0.95 and is clamped to 0.9. The value displayed is twice the
		// knife's score_rate.
		Vector2 screenPos = SingletonScript<CameraManager>.Instance.WorldToScreenPoint(knife._transform.position);
		screenPos.x /= Screen.width;
		screenPos.y /= Screen.height;
		screenPos.x = Mathf.Min(0.9f, Mathf.Max(0.1f, screenPos.x + 0.1f));
		screenPos.y = Mathf.Min(0.9f, Mathf.Max(0.1f, screenPos.y));
		ShowRotate(screenPos, new Vector2(0.95f, 0.85f), knife.knifeInfo.score_rate * 2);
	}

	/// <summary>
	/// Restarts the movement and spin tweens from the beginning, shows the rate, and after the
	/// movement tween's duration disables both tweens and hides the object. The spin tween's own
	/// duration does not affect when it stops.
	/// </summary>
	public void ShowRotate(Vector2 from, Vector2 to, int scoreRate)
	{
		rotateAnchorTween.from = from;
		rotateAnchorTween.to = to;
		rotateAnchorTween.enabled = true;
		rotateAnchorTween.ResetToBeginning();
		rotateAnchorTween.PlayForward();

		rotateTween.enabled = true;
		rotateTween.ResetToBeginning();
		rotateTween.PlayForward();

		rotateRate.text = scoreRate.ToString();
		rotateAnchorTween.gameObject.SetActiveRecursively(true);
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			rotateAnchorTween.enabled = false;
			rotateTween.enabled = false;
			rotateAnchorTween.gameObject.SetActiveRecursively(false);
		}, rotateAnchorTween.duration);
	}

	/// <summary>
	/// Activates the finger and replays its tween from the start. HideTutorial only disables the
	/// sprite and the tween and leaves the GameObject active.
	/// </summary>
	public void ShowTutorial(Vector2 from, Vector3 to)
	{
		finger.gameObject.SetActiveRecursively(true);
		finger.enabled = true;
		fingerTween.from = from;
		fingerTween.to = to;
		fingerTween.ResetToBeginning();
		fingerTween.enabled = true;
	}

	public void HideTutorial()
	{
		finger.enabled = false;
		fingerTween.enabled = false;
	}

	/// <summary>
	/// Toggles all four lava hint objects together. Reset uses this to hide them.
	/// </summary>
	public void ShowLavaTutorial(bool isVisible)
	{
		lavaTap1.gameObject.SetActiveRecursively(isVisible);
		lavaTap2.gameObject.SetActiveRecursively(isVisible);
		lavaFinger1.gameObject.SetActiveRecursively(isVisible);
		lavaFinger2.gameObject.SetActiveRecursively(isVisible);
	}

	/// <summary>
	/// Shows only the first tap label and finger, placed below anchorXY. Example: (0.5, 0.6) puts
	/// the label at (0.5, 0.527) and the finger at (0.5, 0.447).
	/// </summary>
	public void ShowLavaTutorial(Vector2 anchorXY)
	{
		lavaTap1.gameObject.SetActiveRecursively(true);
		lavaFinger1.gameObject.SetActiveRecursively(true);

		UIAnchor anchor1 = lavaTap1.GetComponent<UIAnchor>();
		anchor1.relativeOffset = new Vector2(anchorXY.x, anchorXY.y - 0.073f);
		UIAnchor anchor2 = lavaFinger1.GetComponent<UIAnchor>();
		anchor2.relativeOffset = new Vector2(anchorXY.x, anchorXY.y - 0.153f);
	}

	/// <summary>
	/// Index 1 shows part one. Any other value, including 0 or negative numbers, shows part two.
	/// Everything hides after one second.
	/// </summary>
	public void ShowPart(int index)
	{
		lbPart1.gameObject.SetActiveRecursively(index == 1);
		lbPart2.gameObject.SetActiveRecursively(!(index == 1));
		partBg.gameObject.SetActiveRecursively(true);
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			lbPart1.gameObject.SetActiveRecursively(false);
			lbPart2.gameObject.SetActiveRecursively(false);
			partBg.gameObject.SetActiveRecursively(false);
		}, 1f);
	}

	/// <summary>
	/// While the label is already showing, new scores add to the total and the position stays put.
	/// Example: +10 shows "Score + 10", and +5 before it hides shows "Score + 15". The hide delay
	/// is scheduled only on the first call, so the popup ends one tween duration after its first
	/// score.
	/// </summary>
	public void ShowScoreRate(Vector2 relativeOffset, int score)
	{
		if (scoreRateLabel.enabled)
		{
			lastScore += score;
			scoreRateLabel.text = "Score + " + lastScore;
		}
		else
		{
			lastScore = score;
			scoreRateLabel.GetComponent<UIAnchor>().relativeOffset = relativeOffset;
			scoreRateLabel.text = "Score + " + lastScore;
			scoreRateLabel.enabled = true;
			scoreRateTween.enabled = true;
			scoreRateTween.ResetToBeginning();
			scoreRateTween.PlayForward();
			SingletonScript<Handler>.Instance.HandleDelay(delegate
			{
				scoreRateLabel.enabled = false;
				scoreRateTween.enabled = false;
				lastScore = 0;
			}, scoreRateTween.duration);
		}
	}

	/// <summary>
	/// The count label is found by child name on every call. The popup hides after the tween
	/// duration.
	/// </summary>
	public void ShowGold(Vector2 from, Vector2 to, int count)
	{
		goldTween.from = from;
		goldTween.to = to;
		goldTween.enabled = true;
		goldTween.ResetToBeginning();
		goldTween.PlayForward();
		goldTween.gameObject.SetActiveRecursively(true);
		goldTween.transform.Find("playing_num_gold").GetComponent<UILabel>().text = count.ToString();
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			goldTween.gameObject.SetActiveRecursively(false);
		}, goldTween.duration);
	}

	/// <summary>
	/// Sets all three trail sprites to the touch point in screen fractions and sets the trail
	/// length to zero so no old stroke shows. The sprites are switched on only after a 0.02 second
	/// delay.
	/// </summary>
	public virtual void OnFingerDown(FingerDownEvent e)
	{
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			fingerDown.enabled = true;
			fingerUp.enabled = true;
			fingerMove.enabled = true;
		}, 0.02f);
		fingerDown.GetComponent<UIAnchor>().relativeOffset = new Vector2(e.Position.x / Screen.width, e.Position.y / Screen.height);
		fingerMove.GetComponent<UIAnchor>().relativeOffset = new Vector2(e.Position.x / Screen.width, e.Position.y / Screen.height);
		fingerUp.GetComponent<UIAnchor>().relativeOffset = new Vector2(e.Position.x / Screen.width, e.Position.y / Screen.height);
		downPosition = e.Position;
		moveStretch.relativeSize = new Vector2(0f, 0f);
	}

	/// <summary>
	/// Computes the trail angle from the drag vector. A vertical offset under 0.1 px is replaced by
	/// 1, which avoids dividing by zero and counts the drag as upward. Example: dx = 10, dy = 10
	/// gives atan(1) = 45, negated to -45. dx = 10, dy = -10 gives -45, so 180 - (-45) = 225.
	/// </summary>
	public virtual void OnFingerMove(FingerMotionEvent e)
	{
		Vector2 position = e.Position;
		Vector2 delta = position - downPosition;
		if (Mathf.Abs(delta.y) < 0.1f)
		{
			delta.y = 1;
		}
		bool isUp = delta.y > 0;
		float angle = Mathf.Atan(delta.x / delta.y) * 180 / Mathf.PI;
		if (isUp)
		{
			angle *= -1;
		}
		else
		{
			angle = 180 - angle;
		}
		fingerMove.transform.eulerAngles = new Vector3(0f, 0f, angle);

		// Only the up sprite follows the finger; the down and move sprites stay at the press
		// point. The trail height is the drag length as a fraction of screen height. Example: 300
		// px on a 1200 px screen gives 0.25, with the width fixed at 0.1.
		upAnchor.relativeOffset = new Vector2(position.x / Screen.width, position.y / Screen.height);
		moveStretch.relativeSize = new Vector2(0.1f, delta.magnitude / Screen.height);
	}

	/// <summary>
	/// Lifting the finger also hides the guide texture that Reset may have shown.
	/// </summary>
	public virtual void OnFingerUp(FingerUpEvent e)
	{
		guideTex.enabled = false;
		fingerDown.enabled = false;
		fingerUp.enabled = false;
		fingerMove.enabled = false;
	}

	/// <summary>
	/// Handler for every registered key. Reset also calls it directly with equal old and new values
	/// to refresh the sharpen bar.
	/// </summary>
	private void OnScore(string key, int oldValue, int newValue, params object[] messages)
	{
		switch (key)
		{
			case "OG_SUCCESS_COUNT":
				// The fill is the position within the current success cycle. Example: successMode
				// 5 and count 7 give 2, so the fill is 0.4. successMode must be nonzero, because
				// integer modulo by zero throws.
				int successCount = GameContext.Instance.og_success_count % SingletonScript<GameManager>.Instance.successMode;
				this.successCount.fillAmount = successCount * 1f / SingletonScript<GameManager>.Instance.successMode;
				break;
			case "og_upgrade_score":
				// Progress is measured within the band [lower, upper]. Example: lower 100, upper
				// 200, value 250 gives progress 150 and total 100. The band then moves to [200,
				// exp of the level after the level for 201], but only when that exp exceeds 200.
				// The text below still uses the old band, so it shows "150/100".
				int progress = newValue - GameContext.Instance.og_upgrade_target_lower;
				int total = GameContext.Instance.og_upgrade_target_upper - GameContext.Instance.og_upgrade_target_lower;
				if (progress >= total)
				{
					int nextUpper = GameData.Instance.GetKnifeLevelByLevel(
										GameData.Instance.GetKnifeLevelByExp(GameContext.Instance.og_upgrade_target_upper + 1).level + 1).exp;
					if (nextUpper > GameContext.Instance.og_upgrade_target_upper)
					{
						GameContext.Instance.og_upgrade_target_lower = GameContext.Instance.og_upgrade_target_upper;
						GameContext.Instance.og_upgrade_target_upper = nextUpper;
					}
				}
				// Shows only the score gained since og_upgrade_score_tmp was recorded.
				sharpenScore.text = (newValue - GameContext.Instance.og_upgrade_score_tmp).ToString();
				sharpenProgressScore.text = string.Format("{0}/{1}", progress, total);
				float score = progress * 1f / total;
				// The bar is capped at full, but the colour is chosen from the uncapped ratio.
				sharpenProgress.relativeSize.x = Mathf.Min(score, 1);
				sharpenProgressSp.color = KnifeInfo.ScoreRateProgressColor(score);
				break;
			case "og_upgrade_speed":
				sharpenSpeed.text = string.Format("{0}/MIN", newValue);
				break;
			case "og_score":
				scoreLabel.text = newValue.ToString();
				scoreTween.enabled = true;
				scoreTween.ResetToBeginning();
				scoreTween.PlayForward();
				scoreCount++;
				// Integer Random.Range excludes its maximum, so rand is 2, 3 or 4. A cheer plays
				// when the change count is divisible by that draw and the score is positive.
				// Example: a count of 6 cheers for 2 or 3 but not for 4.
				int rand = UnityEngine.Random.Range(2, 5);
				if (scoreCount % rand == 0 && newValue > 0)
				{
					if (UnityEngine.Random.value > 0.5f)
					{
						SingletonScript<SoundManager>.Instance.PlayEffect("cheer1");
					}
					else
					{
						SingletonScript<SoundManager>.Instance.PlayEffect("cheer2");
					}

					// The smile animation plays only on devices reported as high-level; the sound
					// plays on all devices.
					if (SysInfoManager.IsSysLevelHigh)
					{
						smile.enabled = true;
						smileTween.enabled = true;
						smileTween.ResetToBeginning();
						smileTween.PlayForward();
						SingletonScript<Handler>.Instance.HandleDelay(delegate
						{
							smile.enabled = false;
						}, smileTween.duration);
					}
				}
				// Only increases show the "Score +" popup, placed at the current knife's clamped
				// screen position. This needs currentGame.input.knife to be set.
				if (newValue > oldValue)
				{
					Vector2 screenPos = SingletonScript<CameraManager>.Instance.WorldToScreenPoint(SingletonScript<GameManager>.Instance.currentGame.input.knife._transform.position);
					screenPos.x /= Screen.width;
					screenPos.y /= Screen.height;
					screenPos.x = Mathf.Min(0.9f, Mathf.Max(0.1f, screenPos.x));
					screenPos.y = Mathf.Min(0.9f, Mathf.Max(0.1f, screenPos.y));
					ShowScoreRate(screenPos, newValue - oldValue);
				}
				break;
			// Each best-score key changes the label only when its own game is running, so the
			// label always shows the current game's best. Jump and shoot update the text on any
			// change and animate only on increases; slice and flip update only on increases.
			case "ST_MAX_SCORE_JUMP":
				if (SingletonScript<GameManager>.Instance.currentGame is JumpGame)
				{
					scoreMaxLabel.text = newValue.ToString();
					if (newValue > oldValue)
					{
						scoreMaxTween.enabled = true;
						scoreMaxTween.ResetToBeginning();
						scoreMaxTween.PlayForward();
					}
				}
				break;
			case "ST_MAX_SCORE_FRUITS_SHOOT":
				if (SingletonScript<GameManager>.Instance.currentGame is ShootFruitsGame)
				{
					scoreMaxLabel.text = newValue.ToString();
					if (newValue > oldValue)
					{
						scoreMaxTween.enabled = true;
						scoreMaxTween.ResetToBeginning();
						scoreMaxTween.PlayForward();
					}
				}
				break;
			case "ST_MAX_SCORE_FRUITS_SLICE":
				if (SingletonScript<GameManager>.Instance.currentGame is GameThree)
				{
					if (newValue > oldValue)
					{
						scoreMaxLabel.text = newValue.ToString();
						scoreMaxTween.enabled = true;
						scoreMaxTween.ResetToBeginning();
						scoreMaxTween.PlayForward();
					}
				}
				break;
			case "ST_MAX_SCORE_FLIP":
				if (SingletonScript<GameManager>.Instance.currentGame is FlipGame)
				{
					if (newValue > oldValue)
					{
						scoreMaxLabel.text = newValue.ToString();
						scoreMaxTween.enabled = true;
						scoreMaxTween.ResetToBeginning();
						scoreMaxTween.PlayForward();
					}
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Hides every transient widget, reloads the labels from GameContext, and then sets up the
	/// tutorial, level reward and panel layout for the current game.
	/// </summary>
	public override void Reset(params object[] messages)
	{
		this.topBarHolder.Reset(messages);
		this.uiHolder.Reset(messages);
		this.finger.enabled = false;
		this.fingerDown.enabled = false;
		this.fingerUp.enabled = false;
		this.fingerMove.enabled = false;
		this.guideTex.enabled = false;
		rotateAnchorTween.gameObject.SetActiveRecursively(false);
		goldTween.gameObject.SetActiveRecursively(false);
		ShowLavaTutorial(false);
		lbPart1.gameObject.SetActiveRecursively(false);
		lbPart2.gameObject.SetActiveRecursively(false);
		partBg.gameObject.SetActiveRecursively(false);
		DoodlePlatform.HideFeatureview();
		scoreLabel.text = GameContext.Instance.og_score.ToString();
		if (SingletonScript<GameManager>.Instance.currentGame is JumpGame)
		{
			scoreMaxLabel.text = GameContext.Instance.st_max_score_jump.ToString();
		}
		else if (SingletonScript<GameManager>.Instance.currentGame is ShootFruitsGame)
		{
			scoreMaxLabel.text = GameContext.Instance.st_max_score_fruits_shoot.ToString();
		}
		else if (SingletonScript<GameManager>.Instance.currentGame is GameThree)
		{
			scoreMaxLabel.text = GameContext.Instance.st_max_score_fruits_slice.ToString();
		}
        else if (SingletonScript<GameManager>.Instance.currentGame is FlipGame)
        {
            scoreMaxLabel.text = GameContext.Instance.st_max_score_flip.ToString();
        }
		goldTween.gameObject.SetActiveRecursively(false);
		addScoreLabel.text = string.Empty;
		// The flip-game guide shows once per install: the TMP_GUIDE pref is set the first time it
		// appears. The check runs 0.1 seconds after Reset.
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			if ((SingletonScript<GameManager>.Instance.currentGame is FlipGame) &&
			!GameContext.Instance.GetKvPref<bool>("TMP_GUIDE"))
			{
				guideTex.enabled = true;
				GameContext.Instance.SetKvPref("TMP_GUIDE", true);
			}
			else
			{
				guideTex.enabled = false;
			}
		}, 0.1f);

		// A pending level reward is claimed immediately unless the game is the lava game.
		// CollectState opens 0.1 seconds later, and only when the claim returned at least one
		// exchange.
		PlayerLevel exLevelCell = GameData.Instance.GetRewardPlayerLevel();
		if (!(SingletonScript<GameManager>.Instance.currentGame is LavaGame)  && !exLevelCell.is_rewarded && !string.IsNullOrEmpty(exLevelCell.exchange_id))
		{
			List<ExchangeInfo> exchangeInfos = GameData.Instance.RewardPlayerLevel(exLevelCell);
			if (exchangeInfos != null && exchangeInfos.Count > 0)
			{
				SingletonScript<Handler>.Instance.HandleDelay(delegate
				{
					DoodleLegion.Instance.UINext<CollectState>("Level Up! Lv." + exLevelCell.level,exchangeInfos);
					FlurryLogger.Instance.Player_Level(exLevelCell.level);
				}, 0.1f);
			}
		}

		// The lava and sharpen games show the sharpen panel and deactivate the children of the
		// play panel but reactivate its root. Lava hides the speed label and sharpen hides the
		// score label. Every other game hides the sharpen panel.
		if (SingletonScript<GameManager>.Instance.currentGame is LavaGame)
		{
			sharpenHolder.go.SetActiveRecursively(true);
			uiHolder.go.SetActiveRecursively(false);
			uiHolder.go.active = true;
			sharpenSpeed.gameObject.SetActiveRecursively(false);
		}
		else if (SingletonScript<GameManager>.Instance.currentGame is SharpenGame)
		{
			sharpenHolder.go.SetActiveRecursively(true);
			uiHolder.go.SetActiveRecursively(false);
			uiHolder.go.active = true;
			sharpenScore.gameObject.SetActiveRecursively(false);
		}
		else
		{
			sharpenHolder.go.SetActiveRecursively(false);
		}
		// This is the placeholder countdown text until the first timer update overwrites it.
		sharpenTime.text = "15.0";
		// Passing equal values refreshes the sharpen progress text and bar without a real change,
		// and can advance the band if the score already exceeds it.
		OnScore("og_upgrade_score", GameContext.Instance.og_upgrade_score, GameContext.Instance.og_upgrade_score);
	}

	/// <summary>
	/// Remaining time is target minus elapsed, shown to one decimal place. Below 3 seconds the
	/// pulse tween turns on. Example: target 15 and current 12.5 show "2.5" and pulse. The sharpen
	/// timer writes to the same label.
	/// </summary>
	private void OnLavaTimer(TimeProvider.Timer.TimerEvent timerEvent)
	{
		if (timerEvent == TimeProvider.Timer.TimerEvent.OnUpdate)
		{
			float currentTime = lavaTimer.targetTime - lavaTimer.currentTime;
			sharpenTime.text = string.Format("{0:0.0}", currentTime);
			if (currentTime < 3)
			{
				sharpenTimeTween.enabled = true;
			}
			else
			{
				sharpenTimeTween.enabled = false;
			}
		}
	}

	private void OnSharpenTimer(TimeProvider.Timer.TimerEvent timerEvent)
	{
		if (timerEvent == TimeProvider.Timer.TimerEvent.OnUpdate)
		{
			float currentTime = sharpenTimer.targetTime - sharpenTimer.currentTime;
			sharpenTime.text = string.Format("{0:0.0}", currentTime);
			if (currentTime < 3)
			{
				sharpenTimeTween.enabled = true;
			}
			else
			{
				sharpenTimeTween.enabled = false;
			}
		}
	}

	/// <summary>
	/// Buttons are matched by GameObject name. Names not listed here are ignored.
	/// </summary>
	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
			case "playing_back":
				DoodleLegion.Instance.UILast();
				break;
			case "playing_addbutton":
				DoodleLegion.Instance.UINext<ShopState>();
				break;
			default:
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

	/// <summary>
	/// Game input is blocked for 0.1 seconds while this panel returns, except in GameThree. The
	/// base coroutine is stepped by hand so each of its yields passes through unchanged.
	/// </summary>
	public override IEnumerator PopIn(IUIState state, params object[] messages)
	{
		if (!(SingletonScript<GameManager>.Instance.currentGame is GameThree))
		{
			SingletonScript<GameManager>.Instance.currentGame.input.enabled = false;
			SingletonScript<Handler>.Instance.HandleDelay(delegate
			{
				SingletonScript<GameManager>.Instance.currentGame.input.enabled = true;
			}, 0.1f);
		}

		IEnumerator popIn = base.PopIn(state, messages);
		while (popIn.MoveNext())
		{
			yield return popIn.Current;
		}
	}

	/// <summary>
	/// This does the same as PopIn: it briefly blocks input, then forwards the base push coroutine.
	/// </summary>
	public override IEnumerator PushIn(IUIState state, params object[] messages)
	{
		if (!(SingletonScript<GameManager>.Instance.currentGame is GameThree))
		{
			SingletonScript<GameManager>.Instance.currentGame.input.enabled = false;
			SingletonScript<Handler>.Instance.HandleDelay(delegate
			{
				SingletonScript<GameManager>.Instance.currentGame.input.enabled = true;
			}, 0.1f);
		}
		IEnumerator pushIn = base.PushIn(state, messages);
		while (pushIn.MoveNext())
		{
			yield return pushIn.Current;
		}
	}

	/// <summary>
	/// Only when leaving toward MainState: daily_score keeps the higher of itself and this run's
	/// score, both timers stop, and the grinder stops in the sharpen game. The base pop-out then
	/// runs in every case.
	/// </summary>
	public override IEnumerator PopOut(IUIState state, params object[] messages)
	{
		if (state is MainState)
		{
			int score = GameContext.Instance.og_score;
			GameContext.Instance.daily_score = Mathf.Max(GameContext.Instance.daily_score, score);
			SingletonScript<TimeProvider>.Instance.GetTimer("LavaTimer").Stop();
			SingletonScript<TimeProvider>.Instance.GetTimer("SharpenTimer").Stop();
			if (SingletonScript<GameManager>.Instance.currentGame is SharpenGame)
			{
				((SharpenGame)SingletonScript<GameManager>.Instance.currentGame).grinderItem.isRunning = false;
			}
		}
		IEnumerator popOut = base.PopOut(state, messages);
		while (popOut.MoveNext())
		{
			yield return popOut.Current;
		}
	}

	/// <summary>
	/// The getter always returns MainState from NGUIManager. The setter still stores into the base
	/// property, but this getter never reads that value.
	/// </summary>
	public override IUIState LastState
	{
		get
		{
			return SingletonScript<NGUIManager>.Instance.GetState<MainState>();
		}

		set
		{
			base.LastState = value;
		}
	}
}
