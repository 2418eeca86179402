/*
 * Runs a jumping round in which the knife must land on boards that appear one after another,
 * offset from its current height. OnInit builds or reuses the scene objects and a pool of board
 * objects, and OnStart, OnFail and OnSaveMe put the knife, camera and boards back into a playable
 * state. OnUpdate watches for the knife leaving the view and reports a fail once, guarded by
 * canCheck until a delayed callback re-arms it. Each accepted score leads, after a short delay, to
 * NewBoard, which reads difficulty from the mode table, keeps up to four boards alive in a queue
 * and sometimes places a gold or chest reward.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Excel;
using jalriNor.Legion.Routers.Common;
public class JumpGame : AbsGame
{
	public GameObject lightGo;
	
	public GameObject hitWallGo;
	
	public GameObject wallGo;
	
	public BaseItem baseItem;
	
	public GoldItem goldItem;
	
	public GoldItem chestItem;
	
	/// <summary>
	/// Boards currently taken from the pool, oldest first; NewBoard releases from the front so at
	/// most four stay out, and ClearBoard empties it.
	/// </summary>
	public Queue<GameObjectRecycle.GoRecycleItem> jumpBoardGos = new Queue<GameObjectRecycle.GoRecycleItem>();
	
	/// <summary>
	/// og_success_count at the last gold placement; gold appears again once the count has grown by
	/// goldMode.
	/// </summary>
	public int lastGoldCount;
	
	public int lastChestCount;
	
	/// <summary>
	/// Gap in successes before the next gold item, re-rolled to 3..6 after each placement and in
	/// OnStart, since integer Random.Range excludes its upper bound.
	/// </summary>
	public int goldMode = 3;
	
	/// <summary>
	/// Same as goldMode but for chests, re-rolled to 6..11.
	/// </summary>
	public int chestMode = 6;
	
	/// <summary>
	/// Real-time stamp of the latest OnScoreItem call, used to drop score calls that arrive within
	/// one second of the previous one.
	/// </summary>
	private float lastScoreTime;
	
	/// <summary>
	/// Board the knife last landed on; a fail or save-me puts the knife back on it, or on baseItem
	/// when it is null.
	/// </summary>
	public BoardScoreItem lastScoreItem;
	
	/// <summary>
	/// Lets OnUpdate report one fail; cleared when it fires and set again 0.1 s after OnStart or
	/// OnSaveMe.
	/// </summary>
	private bool canCheck = true;
	/// <summary>
	/// Each scene object is created only if not already assigned, so repeated calls reuse it, and
	/// all are left hidden until OnStart; the board pool, however, is created on every call.
	/// </summary>
	public override void OnInit()
	{
		base.OnInit();
		if (lightGo == null)
		{
			lightGo = ResourcesProvider.Instantiate<GameObject>("JumpGame/Directional light_mission01");
		}
		lightGo.SetActiveRecursively(false);
		if (input == null)
		{
			input = ResourcesProvider.InstantiateComponent<AbsInput>("JumpGame/JumpInput");
		}
		input.gameObject.SetActiveRecursively(false);
		if (baseItem == null)
		{
			baseItem = ResourcesProvider.InstantiateComponent<BaseItem>("JumpGame/BaseItem");
		}
		baseItem.gameObject.SetActiveRecursively(false);
		if (wallGo == null)
		{
			wallGo = ResourcesProvider.Instantiate<GameObject>("JumpGame/Wall_Gray_01");
		}
		wallGo.SetActiveRecursively(false);
		if (hitWallGo == null)
		{
			hitWallGo = ResourcesProvider.Instantiate<GameObject>("ShootFruitsGame/HitWall");
		}
		hitWallGo.SetActiveRecursively(false);
		if (goldItem == null)
		{
			goldItem = ResourcesProvider.InstantiateComponent<GoldItem>("Knife/coin_01");
		}
		goldItem.gameObject.SetActiveRecursively(false);
		if (chestItem == null)
		{
			chestItem = ResourcesProvider.InstantiateComponent<GoldItem>("Knife/chest_01");
		}
		chestItem.gameObject.SetActiveRecursively(false);
		GameObject go = ResourcesProvider.Instantiate<GameObject>("JumpGame/JumpBoard");
		// Strips the suffix Unity adds to instantiated objects before the pool is created;
		// ClearBoard and NewBoard look the pool up by the name JumpBoard.
		go.name = go.name.Replace("(Clone)", string.Empty);
		Global.Instance.objectPoolProvider.CreateRecyclePool(go, 10);
	}
	
	public override void OnStart()
	{
		base.OnStart();
		lastGoldCount = 0;
		lastChestCount = 0;
		chestMode = Random.Range(6, 12);
		goldMode = Random.Range(3, 7);
		
		lastScoreItem = null;
		
		lightGo.SetActiveRecursively(true);
		input.gameObject.SetActiveRecursively(true);
		input.enabled = true;
		baseItem.gameObject.SetActiveRecursively(true);
		goldItem.gameObject.SetActiveRecursively(false);
		chestItem.gameObject.SetActiveRecursively(false);
		input.knife._transform.parent = input._transform;
		
		baseItem.SetPosition(input.knife);
		input.knife.gameObject.SetActiveRecursively(true);
		// The camera centres on the knife horizontally and sits one unit above it, at a fixed
		// depth.
		Vector3 cameraPosition = new Vector3();
		cameraPosition.x = input.knife._transform.position.x;
		cameraPosition.z = -10.27843f;
		cameraPosition.y = input.knife._transform.position.y + 1;
		SingletonScript<CameraManager>.Instance.transform.position = cameraPosition;
		SingletonScript<CameraManager>.Instance.transform.eulerAngles = new Vector3(0, 0, 0);
		SingletonScript<CameraManager>.Instance._camera.fieldOfView = 20;
		
		// The wall and hit wall are parented to the camera so they follow it as CameraMoveTo
		// scrolls; the hit wall sits 10 units ahead along the camera's local z.
		wallGo.transform.parent = SingletonScript<CameraManager>.Instance._camera.transform;
		wallGo.transform.localPosition = Vector3.zero;
		wallGo.SetActiveRecursively(true);
		hitWallGo.transform.parent = SingletonScript<CameraManager>.Instance._camera.transform;
		hitWallGo.transform.localPosition = new Vector3(0, 0, 10);
		hitWallGo.SetActiveRecursively(true);
		
		// Old boards are released before the first new board is built, and the camera then glides
		// to one unit above the knife.
		ClearBoard();
		NewBoard();
		CameraMoveTo();
		
		// The fail check is restored only after 0.1 s, giving the repositioned knife a moment
		// before the out-of-view test can fire again.
		SingletonScript<Handler>.Instance.HandleDelay(() =>{
			canCheck = true;
		}, 0.1f, true);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		lightGo.SetActiveRecursively(false);
		input.gameObject.SetActiveRecursively(false);
		baseItem.gameObject.SetActiveRecursively(false);
		wallGo.SetActiveRecursively(false);
		hitWallGo.SetActiveRecursively(false);
		goldItem.gameObject.SetActiveRecursively(false);
		chestItem.gameObject.SetActiveRecursively(false);
		ClearBoard();
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		if(input.knife != null)
		{
			// Fail test: the knife is more than 1.8 units below the camera, or beyond 1.3 units
			// either side of x = 0. For example, camera y 5 and knife y 3.1 gives -1.9, which
			// fails.
			if((input.knife.transform.position.y - SingletonScript<CameraManager>.Instance._camera.transform.position.y < -1.8f) || input.knife.transform.position.x > 1.3f || input.knife.transform.position.x < -1.3f)
			{
				if(canCheck)
				{
					canCheck = false;
					// The knife is hidden and its rigidbody frozen with trigger colliders so it
					// stops falling while the fail is handled.
					input.knife.gameObject.SetActiveRecursively(false);
					input.knife._rigidbody.isKinematic = true;
					input.knife._rigidbody.useGravity = false;
					input.knife.SetColliderIsTrigger(true);
					SingletonScript<SoundManager>.Instance.PlayEffect("cut_wrong", false);
					SingletonScript<CameraManager>.Instance.Shake(0.2f, 0.4f);
					SingletonScript<GameManager>.Instance.OnFail();
					// Returning the knife to the last landed board, or the base, prepares it for a
					// save-me, which resumes from that board.
					if(lastScoreItem != null)
					{
						lastScoreItem.SetPosition(input.knife);
					}
					else
					{
						baseItem.SetPosition(input.knife);
					}
				}
			}
		}
	}
	
	public override void OnFail()
	{
		base.OnFail();
		// A fail restarts the round through OnStart, then keeps input off for 0.1 s after the
		// restart.
		OnStart();
		input.enabled = false;
		SingletonScript<Handler>.Instance.HandleDelay(() =>{
			input.enabled = true;
		}, 0.1f, true);
	}
	
	public override void OnSaveMe()
	{
		base.OnSaveMe();
		input.knife.gameObject.SetActiveRecursively(true);
		// Every board still queued is reset before the knife goes back to the last one; with no
		// board reached yet, the round simply restarts.
		foreach(GameObjectRecycle.GoRecycleItem boardItem in jumpBoardGos)
		{
			boardItem.go.GetComponent<BoardScoreItem>().Reset();
		}
		if(lastScoreItem != null)
		{
			lastScoreItem.SetPosition(input.knife);
		}
		else
		{
			OnStart();
		}
		SingletonScript<Handler>.Instance.HandleDelay(() =>{
			input.enabled = true;
			canCheck = true;
		}, 0.1f, true);
	}
	
	public override void OnScore(int score)
	{
		base.OnScore(score);
		// The stored best jump score keeps the larger of itself and the current og_score.
		Singleton<GameContext>.Instance.st_max_score_jump = Mathf.Max(Singleton<GameContext>.Instance.st_max_score_jump, Singleton<GameContext>.Instance.og_score);
	}
	
	private void UpdateLevel()
	{
		//获取基础数据
		ModeInfo modeInfo = GameData.Instance.GetModeInfo(Singleton<GameContext>.Instance.og_success_count);
		// No mode row for the current success count falls back to row 0.
		if(modeInfo == null)
		{
			modeInfo = GameData.Instance.GetModeInfo(0);
		}
		UpdateLevels(modeInfo);
	}
	
	private void UpdateLevels(ModeInfo modeInfo)
	{
		if(modeInfo != null)
		{
			// Each range is widened by 0.01 at both ends; JumpSizeX_Min 0.5 and JumpSizeX_Max 1.0
			// give (0.49, 1.01).
			SingletonScript<GameManager>.Instance.jumpSizeX = new Vector2(modeInfo.JumpSizeX_Min - 0.01f, modeInfo.JumpSizeX_Max + 0.01f);
			SingletonScript<GameManager>.Instance.jumpSizeY = new Vector2(modeInfo.JumpSizeY_Min - 0.01f, modeInfo.JumpSizeY_Max + 0.01f);
			
			SingletonScript<GameManager>.Instance.jumpRangeX = new Vector2(modeInfo.JumpRangeX_Min - 0.01f, modeInfo.JumpRangeX_Max + 0.01f);
			SingletonScript<GameManager>.Instance.jumpRangeY = new Vector2(modeInfo.JumpRangeY_Min - 0.01f, modeInfo.JumpRangeY_Max + 0.01f);
			// The start and end x of a moving board are narrow ±0.01 bands around JumpToX_Min and
			// JumpToX_Max, so a moving board travels roughly between those two values.
			SingletonScript<GameManager>.Instance.jumpFromRangeX = new Vector2(modeInfo.JumpToX_Min - 0.01f, modeInfo.JumpToX_Min + 0.01f);
			SingletonScript<GameManager>.Instance.jumpToRangeX = new Vector2(modeInfo.JumpToX_Max - 0.01f, modeInfo.JumpToX_Max + 0.01f);
			SingletonScript<GameManager>.Instance.jumpTime = modeInfo.JumpTime;
			// With a positive JumpTime the board moves about half the time, chosen anew on every
			// NewBoard call; otherwise it stays still.
			if(modeInfo.JumpTime > 0)
			{
				if(Random.Range(0f, 1f) > 0.5f)
				{
					SingletonScript<GameManager>.Instance.jumpMove = true;
				}
				else
				{
					SingletonScript<GameManager>.Instance.jumpMove = false;
				}
			}
			else
			{
				SingletonScript<GameManager>.Instance.jumpMove = false;
			}
		}
	}
	
	public override void OnScoreItem(AbsScoreItem scoreItem)
	{
		base.OnScoreItem(scoreItem);
		// The cast requires every scored item in this game to be a BoardScoreItem.
		lastScoreItem = (BoardScoreItem)scoreItem;
		// Calls within one second of the previous one update lastScoreItem but spawn no board;
		// lastScoreTime moves on every call, so calls under a second apart keep being suppressed.
		if(Time.realtimeSinceStartup - lastScoreTime > 1f)
		{
			SingletonScript<Handler>.Instance.HandleDelay(() =>{
				// The 0.5 s callback checks the current game so nothing moves if another game has
				// taken over meanwhile.
				if(SingletonScript<GameManager>.Instance.currentGame is JumpGame)
				{
					lastScoreItem.SetPosition(input.knife);
					NewBoard();
					CameraMoveTo();
					input.enabled = true;
				}
			}, 0.5f, true);
			// The daily best combo keeps the larger of itself and og_combo.
			Singleton<GameContext>.Instance.daily_combo_jump = Mathf.Max(Singleton<GameContext>.Instance.daily_combo_jump, Singleton<GameContext>.Instance.og_combo);
		}
		lastScoreTime = Time.realtimeSinceStartup;
	}
	
	public void CameraMoveTo()
	{
		Vector3 nextPos = new Vector3();
		nextPos.x = SingletonScript<CameraManager>.Instance._camera.transform.position.x;
		nextPos.z = SingletonScript<CameraManager>.Instance._camera.transform.position.z;
		// Only y follows the knife, one unit above it; x and z stay where the camera is, and the
		// move takes 0.5 s.
		nextPos.y = input.knife.transform.position.y + 1;
		SingletonScript<CameraManager>.Instance.MoveTo(nextPos, 0.5f);
	}
	
	public void ClearBoard()
	{
		jumpBoardGos.Clear();
		// Releases every board the pool handed out, whether or not it was still queued.
		Global.Instance.objectPoolProvider.GetRecyclePool("JumpBoard").ReleaseAll();
	}
	
	/// <summary>
	/// Refreshes difficulty first, then trims the queue, takes a pooled board and places it as a
	/// mover or at a static position, rescales its first child, and puts the reward point at the
	/// midpoint between the board and the knife.
	/// </summary>
	public void NewBoard()
	{
		UpdateLevel();
		// Trims to three before adding, so at most four boards are out at once; with four queued,
		// the oldest is released and the new one becomes the fourth.
		while(jumpBoardGos.Count >= 4)
		{
			jumpBoardGos.Dequeue().Release();
		}
		GameObjectRecycle.GoRecycleItem goItem = Global.Instance.objectPoolProvider.GetRecyclePool("JumpBoard").Retain();
		goItem.go.SetActiveRecursively(true);
		jumpBoardGos.Enqueue(goItem);
		goItem.go.GetComponent<AbsScoreItem>().Reset();
		BoardScoreItem boardScoreItem = goItem.go.GetComponent<BoardScoreItem>();
		if(SingletonScript<GameManager>.Instance.jumpMove)
		{
			//移动
			float time = SingletonScript<GameManager>.Instance.jumpTime;
			float fromPosX = Random.Range(SingletonScript<GameManager>.Instance.jumpFromRangeX.x, SingletonScript<GameManager>.Instance.jumpFromRangeX.y);
			float toPosX = Random.Range(SingletonScript<GameManager>.Instance.jumpToRangeX.x, SingletonScript<GameManager>.Instance.jumpToRangeX.y);
			// Board height is offset from the knife by a jumpRangeY roll, not from any earlier
			// board.
			float posY = input.knife.transform.position.y + Random.Range(SingletonScript<GameManager>.Instance.jumpRangeY.x, SingletonScript<GameManager>.Instance.jumpRangeY.y);
			Vector3 posFrom = new Vector3(fromPosX, posY, boardScoreItem._transform.position.z);
			Vector3 posTo = new Vector3(toPosX, posY, boardScoreItem._transform.position.z);
			boardScoreItem.MoveTo(posFrom, posTo, time, false);
		}
		else
		{
			boardScoreItem.move = false;
			goItem.go.transform.position = NewStaticBoardPosition();
		}
		//奖励点位置
		Vector3 chestPos = (goItem.go.transform.position + input.knife._transform.position)/2;
		
		// Only the first child is rescaled, leaving the pooled root's scale as it was; width and
		// height are rolled from jumpSizeX and jumpSizeY each time.
		Vector3 scale = goItem.go.transform.GetChild(0).localScale;
		scale.x = Random.Range(SingletonScript<GameManager>.Instance.jumpSizeX.x, SingletonScript<GameManager>.Instance.jumpSizeX.y);
		scale.y = Random.Range(SingletonScript<GameManager>.Instance.jumpSizeY.x, SingletonScript<GameManager>.Instance.jumpSizeY.y);
		goItem.go.transform.GetChild(0).localScale = scale;
		// Both rewards are hidden first, so at most one shows per board.
		goldItem.gameObject.SetActiveRecursively(false);
		chestItem.gameObject.SetActiveRecursively(false);
		// A chest wins over gold; when both are due, only the chest is placed and gold keeps
		// waiting. Example: success count 9, lastChestCount 0 and chestMode 8 give 9 >= 8, so a
		// chest appears and lastChestCount becomes 9.
		if(Singleton<GameContext>.Instance.og_success_count - lastChestCount >= chestMode)
		{
			lastChestCount = Singleton<GameContext>.Instance.og_success_count;
			// Chest value is 5..9 coins.
			chestItem.goldCount = Random.Range(5, 10);
			//奖励点出现在点与点之间
			chestItem.gameObject.SetActiveRecursively(true);
			chestItem._transform.position = chestPos;
			chestMode = Random.Range(6, 12);
		}
		else if(Singleton<GameContext>.Instance.og_success_count - lastGoldCount >= goldMode)
		{
			lastGoldCount = Singleton<GameContext>.Instance.og_success_count;
			//奖励点出现在点与点之间
			goldItem.gameObject.SetActiveRecursively(true);
			goldItem._transform.position = chestPos;
			goldMode = Random.Range(3, 7);
		}
	}
	
	public Vector3 NewStaticBoardPosition()
	{
		// x is absolute within jumpRangeX, while y is offset from the knife and z matches the
		// knife's depth.
		float posX = Random.Range(SingletonScript<GameManager>.Instance.jumpRangeX.x, SingletonScript<GameManager>.Instance.jumpRangeX.y);
		float posY = input.knife.transform.position.y + Random.Range(SingletonScript<GameManager>.Instance.jumpRangeY.x, SingletonScript<GameManager>.Instance.jumpRangeY.y);
		float posZ = input.knife.transform.position.z;
		return new Vector3(posX, posY, posZ);
	}
}
