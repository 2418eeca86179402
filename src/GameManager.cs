/*
 * Holds the game modes and drives the current one. Awake builds the mode list for the device
 * level, runs each OnInit and starts the saved default through ChangeGame; Update forwards every
 * frame to the current mode. Score, rotate and fail events arrive here, which update GameContext
 * counters and experience, pay coin bonuses and call back into the current mode. Failure runs in
 * two steps: OnFail offers SaveMe or calls Fail, and Fail restarts the mode and picks a rate
 * prompt or ad, analytics and a level reward. LoadKnife builds knife objects from KnifeInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.Legion.Routers.Common;

public class GameManager : SingletonScript<GameManager>
{
	public AbsGame currentGame;
	public List<AbsGame> games = new List<AbsGame> ();
	
	public bool jumpMove = true;
	public float jumpTime = 3f;
	public Vector2 jumpFromRangeX = new Vector2 (-0.8f, -1.1f);
	public Vector2 jumpToRangeX = new Vector2 (1f, 2f);
	public Vector2 jumpRangeX = new Vector2 (0.8f, 1.1f);
	public Vector2 jumpRangeY = new Vector2 (0.7f, 1.5f);
	
	public Vector2 jumpSizeX = new Vector2 (0.5f, 1.5f);
	public Vector2 jumpSizeY = new Vector2 (0.5f, 1.5f);
	
	public int fruitCount = 3;
	public bool fruitMove = true;
	public float fruitTime = 3f;
	public Vector2 frutisFromRangeY = new Vector2 (-0.5f, 1f);
	public Vector2 fruitsToRangeY = new Vector2 (1, 2);
	
	public override void Awake ()
	{
		base.Awake ();
		
		// Low-level devices get only FlipGame, so there any index other than 0 makes GetGame
		// throw. default_game_index must fit the list built here.
		if (SysInfoManager.IsSysLevelHigh) {
			games.Add (new FlipGame ());
			games.Add (new GameThree ());
			games.Add (new ShootFruitsGame ());
			games.Add (new JumpGame ());
			games.Add (new LavaGame ());
			games.Add (new SharpenGame ());
		} else {
			games.Add (new FlipGame ());
		}
		
		// Every mode is initialised up front, so its objects exist and are hidden before any
		// ChangeGame.
		for (int i = 0; i < games.Count; i++) {
			games [i].OnInit ();
		}
		
		ChangeGame (Singleton<GameContext>.Instance.default_game_index);
	}
	
	void Update ()
	{
		if (currentGame != null) {
			currentGame.OnUpdate ();
		}
		
	}
	
	/// <summary>
	/// A coin bonus fires when og_success_count is a positive multiple of this. With 10, that is at
	/// 10, 20, 30 and so on.
	/// </summary>
	public int successMode = 10;
	
	public AbsGame GetGame (int index)
	{
		return games [index];
	}
	
	/// <summary>
	/// The old mode's OnDestroy hides its objects first. The new mode's knife is loaded before
	/// OnStart, which uses input.knife.
	/// </summary>
	public virtual void ChangeGame (int index)
	{
		AbsGame game = GetGame (index);
		
		if (currentGame != null) {
			currentGame.OnDestroy ();
		}
		
		currentGame = game;
		currentGame.input.LoadKnife ();
		currentGame.input.enabled = true;
		currentGame.OnStart ();
	}
	
	public virtual void StartGame (AbsGame game)
	{
		currentGame.OnStart ();
		currentGame.input.enabled = true;
	}
	
	float lastScoreTime;
	float lastComboTime;
	public virtual void OnScore (AbsScoreItem scoreItem)
	{
		// The item score is scaled by the knife's score_rate. For example, score 2 with rate 3
		// passes 6 to the mode and to experience.
		var score = scoreItem.score;
		score = score * currentGame.input.knife.knifeInfo.score_rate;
		// Items hit within 0.5 s of the last counted hit add no success or combo, so they count as
		// one success.
		if (Time.realtimeSinceStartup - lastComboTime > 0.5f) {
			Singleton<GameContext>.Instance.og_success_count++;
			Singleton<GameContext>.Instance.og_combo++;
			lastComboTime = Time.realtimeSinceStartup;
		}
		currentGame.input.enabled = true;
		currentGame.OnScore (score);
		currentGame.OnScoreItem (scoreItem);
		
		// The coin bonus has its own 0.5 s gate, so one success count cannot pay out twice.
		if (Time.realtimeSinceStartup - lastScoreTime > 0.5f) {
			lastScoreTime = Time.realtimeSinceStartup;
			if (Singleton<GameContext>.Instance.og_success_count > 0 && Singleton<GameContext>.Instance.og_success_count % successMode == 0) {
				// Gives 3 to 9 coins. They are shown, added to gold and daily coin totals, and
				// played with sound and an effect 10 units ahead of the camera.
				var count = UnityEngine.Random.Range (3, 10);
				
				jalriNor.Unity.SingletonScript<NGUIManager>.Instance.GetState <PlayingState> ().ShowGold (new Vector2 (0.6f, 0.6f), new Vector2 (0.95f, 0.95f), count);
				GameData.Instance.UpdateItemInfo (GameData.ID_GOLD, count);
				jalriNor.Unity.SingletonScript<SoundManager>.Instance.PlayEffect ("coins_drop", false);
				jalriNor.Unity.SingletonScript<EffectManager>.Instance.Play ("FX_gold_upgrade_01", 
					jalriNor.Unity.SingletonScript<CameraManager>.Instance._camera.transform.position + jalriNor.Unity.SingletonScript<CameraManager>.Instance._camera.transform.rotation * new Vector3 (0, 1, 10), Vector3.zero, null, 1);
				
				Singleton<GameContext>.Instance.daily_coin_collect += count;
			}
		}

		// The trail is cleared after a score in every mode except FlipGame.
		if (currentGame.input.knife.weaponTrail != null && !(currentGame is FlipGame)) {
			currentGame.input.knife.weaponTrail.ClearTrail ();
			currentGame.input.knife.weaponTrail.enabled = false;
		}

		GameData.Instance.UpdateItemInfo (GameData.ID_EXP, score);
	}
	
	public void OnUpgradeScore (int score)
	{
		Singleton<GameContext>.Instance.og_upgrade_score += score;
	}
	
	public virtual void OnRotate (AbsKnife knife)
	{
		// Each rotation adds twice the knife's score_rate to og_score and experience.
		var scroe = currentGame.input.knife.knifeInfo.score_rate * 2;
		
		Singleton<GameContext>.Instance.og_score += scroe;
		jalriNor.Unity.SingletonScript<NGUIManager>.Instance.GetState<PlayingState> ().ShowRotate (knife);
		GameData.Instance.UpdateItemInfo (GameData.ID_EXP, scroe);
	}
	
	public virtual void OnFail ()
	{	
		int pre_score = Singleton<GameContext>.Instance.og_score;
		// A score of 6 or more opens SaveMeState with the score. A lower score fails at once and
		// allows the rate prompt.
		if (pre_score >= 6) {
			Singleton<DoodleLegion>.Instance.UINext<SaveMeState> (Singleton<GameContext>.Instance.og_score);
		} else {
			Fail (true);
		}

		if (currentGame.input.knife.weaponTrail != null) {
			currentGame.input.knife.weaponTrail.ClearTrail ();
			currentGame.input.knife.weaponTrail.enabled = false;
		}

		// The daily best score and play count update on both branches.
		Singleton<GameContext>.Instance.daily_score = Mathf.Max (Singleton<GameContext>.Instance.daily_score, pre_score);
		Singleton<GameContext>.Instance.daily_play++;
	}
	
	float lastFailedTime;
	
	public virtual void Fail (bool rate)
	{
		var pre_score = Singleton<GameContext>.Instance.og_score;
		currentGame.OnFail ();
		// Failures within 1 s of the last counted one do not increase os_failed_count.
		if (Time.realtimeSinceStartup - lastFailedTime > 1f) {
			lastFailedTime = Time.realtimeSinceStartup;
			Singleton<GameContext>.Instance.os_failed_count++;
		}
			
		if (SysInfoManager.IsSysLevelHigh) {
			// The rate prompt shows once, gated by the TMP_RATE pref, and only when rate is true
			// and the score is 6 or more. Otherwise an ad shows on every fifth counted failure or
			// at a score of 12 or more. For example, os_failed_count 10 shows an ad.
			if (pre_score >= 6 && !Singleton<GameContext>.Instance.GetKvPref ("TMP_RATE", false) && rate) {
				SingletonScript<Handler>.Instance.HandleDelay (delegate {
					Singleton<DoodleLegion>.Instance.UINext<RateState> ();
					Singleton<GameContext>.Instance.SetKvPref ("TMP_RATE", true);
				}, 0.1f);
			} else if (Singleton<GameContext>.Instance.os_failed_count % 5 == 0 || pre_score >= 12) {
				DoodlePlatform.ShowAds ();
			}
		} else {
			if (Singleton<GameContext>.Instance.os_failed_count % 5 == 0 || pre_score >= 12) {
				DoodlePlatform.ShowAds ();
			}
		}
		
		// Only these three modes log their score to FlurryLogger.
		if(currentGame is JumpGame) {
			Singleton<FlurryLogger>.Instance.Mode_1_Score (pre_score);
		} else if(currentGame is ShootFruitsGame) {
			Singleton<FlurryLogger>.Instance.Mode_2_Score (pre_score);
		} else if(currentGame is GameThree) {
			Singleton<FlurryLogger>.Instance.Mode_3_Score (pre_score);
		}
		
		var playerLevel = GameData.Instance.GetRewardPlayerLevel ();
		// An unrewarded level with an exchange id is rewarded now. The collect screen opens 0.1 s
		// later, only if rewards came back.
		if (!playerLevel.is_rewarded && !string.IsNullOrEmpty (playerLevel.exchange_id)) {
			var exchangeInfos = GameData.Instance.RewardPlayerLevel (playerLevel);
			if (exchangeInfos != null && exchangeInfos.Count > 0) {
				SingletonScript<Handler>.Instance.HandleDelay (delegate {
					Singleton<DoodleLegion>.Instance.UINext<CollectState> ("Level Up! Lv." + playerLevel.level, exchangeInfos);
					Singleton<FlurryLogger>.Instance.Player_Level (playerLevel.level);
				}, 0.1f);
			}
		}
	}
	
	public virtual void SaveMe ()
	{
		currentGame.OnSaveMe ();
	}
	
	public static AbsKnife LoadKnife ()
	{
		// Loads the knife whose id is stored as default_knife_id in GameContext.
		var knifeInfo = GameData.Instance.GetKnifeInfo (Singleton<GameContext>.Instance.default_knife_id);
		return LoadKnife (knifeInfo);
	}
	
	public static AbsKnife LoadKnife (KnifeInfo knifeInfo)
	{
		var knifeGo = ResourcesProvider.Instantiate<GameObject> ("Knife/" + knifeInfo.model_id);
		// Freezing Z position and X/Y rotation keeps the knife moving in the XY plane and spinning
		// only about Z.
		knifeGo.GetComponentOrNew<Rigidbody> ().constraints |= RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		AbsKnife knife = knifeGo.GetComponentOrNew<Knife>();
		knife.knifeInfo = knifeInfo;
		
		// A trail is added only on high-level systems and only when the knife has no Point_FX
		// child. It is attached at the Point_Trail child with zero local offset and rotation.
		if (SysInfoManager.IsSysLevelHigh && knife.transform.Find ("Point_FX") == null) {
			var trailPrefab = ResourcesProvider.Instantiate<GameObject> ("Knife/FX_Trail_01");
			trailPrefab.transform.parent = knife.transform.Find("Point_Trail").transform;
			trailPrefab.transform.localPosition = Vector3.zero;
			trailPrefab.transform.localEulerAngles = Vector3.zero;
			
			knife.weaponTrail = trailPrefab.GetComponent<WeaponTrail>();
		}
		
		return knife;
	}
}
