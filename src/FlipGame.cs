/*
 * Runs the knife-flip mode. OnInit loads or reuses its light, input, base, walls and reward items,
 * then hides them. OnStart shows them, resets the camera and places the knife. OnUpdate ends the
 * attempt once the knife leaves a fixed area. Scoring callbacks from GameManager move the knife to
 * a new spot and may spawn a coin or chest above it, spaced by randomised success intervals. The
 * canCheck flag limits each attempt to one failure report, and input is held off briefly around
 * each reset.
 */
using UnityEngine;

public class FlipGame : AbsGame {
	public GameObject lightGo;
	public GameObject wallGo;
	public GameObject hitWallGo;
	public FlipBaseItem baseItem;
	public GoldItem goldItem;
	public GoldItem chestItem;
	/// <summary>
	/// Number of successes that must pass between rewards. OnStart and each spawn redraw these, so
	/// the initial values only matter before the first OnStart.
	/// </summary>
	public int goldMode = 3;
	public int chestMode = 6;
	/// <summary>
	/// Success counts at which the last coin and the last chest appeared. The gap from
	/// og_success_count to these decides the next reward.
	/// </summary>
	public int lastGoldCount = 0;
	public int lastChestCount = 0;
	private float lastScoreTime = 0f;
	
	public override void OnInit ()
	{
		base.OnInit ();
		// Each object is loaded only when it is not already assigned, so references set in the
		// scene are kept. Every object starts hidden until OnStart.
		if (lightGo == null) {
			lightGo = jalriNor.Legion.Routers.Common.ResourcesProvider.Instantiate<GameObject> ("FlipGame/Directional light_mission01");
		}
		lightGo.SetActiveRecursively (false);
		if (input == null) {
			input = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<AbsInput> ("FlipGame/FlipInput");
		}
		input.gameObject.SetActiveRecursively (false);
		if (baseItem == null) {
			// High-level systems get the full base prefab, others the low variant.
			if (jalriNor.Unity.SysInfoManager.IsSysLevelHigh) {
				baseItem = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<FlipBaseItem> ("FlipGame/FlipBaseItem");
			} else {
				baseItem = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<FlipBaseItem> ("FlipGame/FlipBaseItem_low");
			}
		}
		baseItem.gameObject.SetActiveRecursively (false);
		if (wallGo == null) {
			wallGo = jalriNor.Legion.Routers.Common.ResourcesProvider.Instantiate<GameObject> ("FlipGame/Wall_Gray_01");
		}
		wallGo.SetActiveRecursively (false);
		if (hitWallGo == null) {
			hitWallGo = jalriNor.Legion.Routers.Common.ResourcesProvider.Instantiate<GameObject> ("ShootFruitsGame/HitWall");
		}
		hitWallGo.SetActiveRecursively (false);
		if (goldItem == null) {
			goldItem = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<GoldItem> ("Knife/coin_01");
		}
		goldItem.gameObject.SetActiveRecursively (false);
		if (chestItem == null) {
			chestItem = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<GoldItem> ("Knife/chest_01");
		}
		chestItem.gameObject.SetActiveRecursively (false);
	}
	
	public override void OnStart ()
	{	
		base.OnStart ();
		lastGoldCount = 0;
		lastChestCount = 0;
		// Integer Random.Range excludes its maximum, so chests come every 6 to 11 successes and
		// coins every 3 to 6.
		chestMode = Random.Range (6, 12);
		goldMode = Random.Range (3, 7);
		lightGo.SetActiveRecursively (true);
		input.gameObject.SetActiveRecursively (true);
		baseItem.gameObject.SetActiveRecursively (true);
		goldItem.gameObject.SetActiveRecursively (false);
		chestItem.gameObject.SetActiveRecursively (false);
		// NewKnifePosition reads the knife position to place rewards, so it runs after ResetKnife
		// has handed the knife to baseItem.SetPosition.
		ResetKnife ();
		NewKnifePosition ();
		jalriNor.Unity.SingletonScript<CameraManager>.Instance.transform.position = new Vector3 (0, 1.04512f, -7.420874f);
		jalriNor.Unity.SingletonScript<CameraManager>.Instance.transform.eulerAngles = new Vector3 (0, 0, 0);
		jalriNor.Unity.SingletonScript<CameraManager>.Instance._camera.fieldOfView = 20;
		wallGo.transform.localPosition = jalriNor.Unity.SingletonScript<CameraManager>.Instance.transform.position;
		wallGo.SetActiveRecursively (true);
		hitWallGo.SetActiveRecursively (true);
		// Input and the out-of-bounds check resume after 0.1 s. After a fail, canCheck stays false
		// until then, so repositioning cannot report a second failure.
		jalriNor.Unity.SingletonScript<Handler>.Instance.HandleDelay (delegate {
			input.enabled = true;
			canCheck = true;
		}, 0.1f);
	}
	
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		lightGo.SetActiveRecursively (false);
		input.gameObject.SetActiveRecursively (false);
		baseItem.gameObject.SetActiveRecursively (false);
		wallGo.SetActiveRecursively(false);
		hitWallGo.SetActiveRecursively (false);
		goldItem.gameObject.SetActiveRecursively (false);
		chestItem.gameObject.SetActiveRecursively (false);
	}
	
	public override void OnUpdate ()
	{	
		base.OnUpdate ();
		if (input.knife != null) {
			// Out of bounds means x outside -1..1 or y outside -2..5. For example, a knife at x
			// 1.2 fails even while still in flight.
			if (input.knife.transform.position.x > 1 || input.knife.transform.position.x < -1 || input.knife.transform.position.y < -2 || input.knife.transform.position.y > 5) {
				// Clearing canCheck here stops the knife from calling GameManager.OnFail again on
				// later frames while it stays out of bounds.
				if (canCheck) {
					canCheck = false;
					input.knife.gameObject.SetActiveRecursively (false);
					input.knife._rigidbody.isKinematic = true;
					input.knife._rigidbody.useGravity = false;
					jalriNor.Unity.SingletonScript<SoundManager>.Instance.PlayEffect ("cut_wrong", false);
					jalriNor.Unity.SingletonScript<CameraManager>.Instance.Shake (0.2f, 0.4f);
					jalriNor.Unity.SingletonScript<GameManager>.Instance.OnFail ();
					baseItem.SetPosition (input.knife);
				}
			}
		}
	}
	
	/// <summary>
	/// Restarts the round through OnStart, then holds input off for 0.1 s. OnStart's own delayed
	/// callback also re-enables input and canCheck.
	/// </summary>
	public override void OnFail ()
	{
		base.OnFail ();
		OnStart ();
		input.enabled = false;
		jalriNor.Unity.SingletonScript<Handler>.Instance.HandleDelay (delegate {
			input.enabled = true;
		}, 0.1f);
	}
	
	/// <summary>
	/// Continues the same run. After 0.1 s the knife is reset and re-placed and failure checking is
	/// re-armed, without OnStart's counter and camera reset.
	/// </summary>
	public override void OnSaveMe ()
	{
		base.OnSaveMe ();
		input.enabled = false;
		jalriNor.Unity.SingletonScript<Handler>.Instance.HandleDelay (delegate {
			ResetKnife ();
			NewKnifePosition ();
			input.enabled = true;
			canCheck = true;
		}, 0.1f);
	}
	
	public override void OnScore (int score)
	{	
		base.OnScore (score);
		input.enabled = false;
		// Keeps the larger of the stored best flip score and the current og_score. The daily combo
		// below follows the same rule.
		jalriNor.Cs.Singleton<GameContext>.Instance.st_max_score_flip = Mathf.Max (jalriNor.Cs.Singleton<GameContext>.Instance.st_max_score_flip, jalriNor.Cs.Singleton<GameContext>.Instance.og_score);
		NewKnifePosition ();
		jalriNor.Unity.SingletonScript<Handler>.Instance.HandleDelay (delegate {
			input.enabled = true;
		}, 0.5f);
		jalriNor.Cs.Singleton<GameContext>.Instance.daily_combo_flip = Mathf.Max (jalriNor.Cs.Singleton<GameContext>.Instance.daily_combo_flip, jalriNor.Cs.Singleton<GameContext>.Instance.og_combo);
	}
	
	/// <summary>
	/// Makes the knife kinematic, gravity-free and a trigger so it stays where it is placed, then
	/// gives it to baseItem and shows it.
	/// </summary>
	void ResetKnife ()
	{
		input.knife._rigidbody.isKinematic = true;
		input.knife._rigidbody.useGravity = false;
		input.knife.SetColliderIsTrigger (true);
		baseItem.SetPosition (input.knife);	
		baseItem.Reset ();
		input.knife.gameObject.SetActiveRecursively (true);
	}
	
	Vector3 knifeOffset = new Vector3 (0, 1.3f, 0);
	void NewKnifePosition ()
	{
		baseItem.Reset ();
		input.knife._rigidbody.isKinematic = true;
		input.knife._rigidbody.useGravity = false;
		input.knife.SetColliderIsTrigger (true);	
		input.knife.Rotate (false, 0);
		
		Vector3 knifeV3 = input.knife._transform.position;
		// x is set outright within -0.3..0.3, while y is raised 1 to 1.2 above the knife, so the
		// reward floats above it.
		knifeV3.x = Random.Range (-0.3f, 0.3f);
		knifeV3.y += Random.Range (1f, 1.2f);
		
		// Both rewards are hidden first, so at most one shows per placement.
		goldItem.gameObject.SetActiveRecursively (false);
		chestItem.gameObject.SetActiveRecursively (false);
		// A chest takes priority over a coin. A chest needs a gap of at least chestMode, a coin a
		// gap of strictly more than goldMode. For example, with lastGoldCount 2 and goldMode 3, a
		// coin appears at 6 successes, not 5.
		if (jalriNor.Cs.Singleton<GameContext>.Instance.og_success_count - lastChestCount >= chestMode) {
			lastChestCount = jalriNor.Cs.Singleton<GameContext>.Instance.og_success_count;
			// A chest holds 5 to 9 coins.
			chestItem.goldCount = Random.Range (5, 10);
			chestItem.gameObject.SetActiveRecursively (true);
			chestItem._transform.position = knifeV3;
			
			chestMode = Random.Range (6, 12);
		} else if (jalriNor.Cs.Singleton<GameContext>.Instance.og_success_count - lastGoldCount > goldMode) {	
			lastGoldCount = jalriNor.Cs.Singleton<GameContext>.Instance.og_success_count;
			goldItem.gameObject.SetActiveRecursively (true);
			goldItem._transform.position = knifeV3;
			
			goldMode = Random.Range (3, 7);
		}
	}
	
	void UpdateLevel ()
	{
	}
	
	bool canCheck = true;
	
	public override void OnScoreItem (AbsScoreItem scoreItem)
	{	
		base.OnScoreItem (scoreItem);
		lastScoreTime = Time.realtimeSinceStartup;
	}
}
