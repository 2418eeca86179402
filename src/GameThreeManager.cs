/*
 * Runs the slicing round. It places targets on two rows taken from positions, adds up to three
 * bombs, and judges the round through HitTarget, HitBomb and KnifeDown. A round with no bombs
 * succeeds on the hit that leaves no target in use. A round with bombs succeeds only when the
 * knife comes down after all targets are gone, and any other knife-down or bomb hit fails. Success
 * bumps the coin and box counters and schedules RefreshTargetLater, which rolls new difficulty
 * from ModeInfo and lays out the next round. OnInit must run before OnStart.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;
using jalriNor.Excel;

public class GameThreeManager : MonoBehaviour
{

    public int coinNum = 5;
    public int boxNum = 10;

    public WsInput input;
    public WsTarget[] targets;
    public FoodSplit[] foodSplits;
    public Bomb[] bombs;

    /// <summary>
    /// This is the chance of a two-target round. RefreshTargetLater compares a roll in 0..1 with 1
    /// minus this value, so 0.2 gives about one round in five with two targets, unless a coin or
    /// box is due.
    /// </summary>
    public float twoTargetProb = 0.2f;

    public float foodSpeed = 1f;


    /// <summary>
    /// Row anchors: index 0 is the first row and index 1 the second. FoodSplit also uses their y
    /// midpoint to pick its split strength.
    /// </summary>
    public Vector3[] positions;
    public Vector3[] bombPos;

    public GameObject goCoin;
    public GameObject goBox;

    public bool useIndex;
    public int index;

    /// <summary>
    /// Target slots chosen by UpdateLevel and returned by GetTarget(1) and GetTarget(2).
    /// </summary>
    private int index1;
    private int index2 = 1;

    //时候开局
    private bool isPlaying = false;
    //是否弹中目标
    private bool hitTarget = false;
    //刀是否点在桌子上
    private bool isKnifeDown = false;

    private bool showCoin = false;
    private bool showBox = false;
    private int coinCount = 0;
    private int boxCount = 0;

    /// <summary>
    /// Bomb count for the current round, rolled in UpdateLevel. RefreshBomb places at most three.
    /// The count also decides whether HitTarget or KnifeDown ends a successful round.
    /// </summary>
    public int bombCount = 0;

    public bool IsPlaying
    {
        get { return isPlaying; }
        set { isPlaying = value; }
    }

    public void OnInit()
    {
        HideAllTarget();
        input.wsKnife.Reset();
        this.isPlaying = false;
    }

    public void OnStart()
    {
        isPlaying = true;
        hitTarget = false;
        isKnifeDown = false;

        // These count successful rounds since the last coin or box. RefreshTargetLater compares
        // them with coinNum and boxNum.
        coinCount = 0;
        boxCount = 0;

        //隐藏target
        HideAllTarget();

        //重置coinNum与boxNum
        coinNum = Random.Range(3, 6);
        // Integer Random.Range excludes its upper bound, so coins come every 3 to 5 rounds and
        // boxes every 6 to 10.
        boxNum = Random.Range(6, 11);

        //重置刀
        input.wsKnife.Reset();

        //出现第一个Target
        ShowFirstTarget();
    }

    //给玩家复活的
    public void OnSaveMe()
    {
        // Clearing every target and bomb lets the delayed refresh lay out a fresh round. The
        // refresh also re-rolls the level settings.
        HideAllTarget();
        RefreshTarget(0.3f);
    }

    public void OnScore(int score)
    {
    }

    #region 第1关卡
    /// <summary>
    /// The opening target uses only targets[0]. It has speed 0, sits at the midpoint of the two
    /// rows, and no bombs are placed with it.
    /// </summary>
    private void ShowFirstTarget()
    {
        WsTarget target = GetFirstTarget();
        float speed = 0;
        Vector3 position = (positions[0] + positions[1]) / 2;
        InitTarget(target, position, speed, GetStartPos(position), true);
    }

    private WsTarget GetFirstTarget()
    {
        targets[0].IsUsing = true;
        targets[0].Reset();
        return targets[0];
    }

    #endregion

    #region 其他关卡

    private float GetSpeed()
    {
        return foodSpeed;
    }

    /// <summary>
    /// In debug mode (useIndex) the argument is a slot number; if that slot is in use, the next
    /// slot is taken, wrapping at the end. Otherwise 1 means index1, 2 means index2, and any other
    /// value returns null.
    /// </summary>
    private WsTarget GetTarget(int index)
    {
        if (useIndex)
        {//调试模式
            if (!targets[index].IsUsing)
            {
                targets[index].IsUsing = true;
                targets[index].Reset();
                return targets[index];
            }
            else
            {
                targets[(index + 1) % targets.Length].IsUsing = true;
                targets[(index + 1) % targets.Length].Reset();
                return targets[(index + 1) % targets.Length];
            }
        }
        else
        {
            if (index == 1)
            {
                targets[index1].IsUsing = true;
                targets[index1].Reset();
                return targets[index1];
            }
            else if (index == 2)
            {
                targets[index2].IsUsing = true;
                targets[index2].Reset();
                return targets[index2];
            }
        }
        return null;
    }

    /// <summary>
    /// Activates the target, sets its endpoints and speed, then moves it to startPos. To mirrors
    /// From across x = 0, so From (0.8, 1.2, 0) gives To (-0.8, 1.2, 0).
    /// </summary>
    private void InitTarget(WsTarget target, Vector3 position, float speed, Vector3 startPos, bool isLeft)
    {
        target.gameObject.SetActiveRecursively(true);
        target.From = position;
        target.To = new Vector3(-position.x, position.y, 0);
        target.SetSpeed(speed);
        target.SetLeft(isLeft);
        target.gameObject.transform.position = startPos;
    }

    /// <summary>
    /// Only y and z come from position. x becomes a jitter of up to 0.3 around 0, so every start is
    /// near the centre.
    /// </summary>
    private Vector3 GetStartPos(Vector3 position)
    {
        float deltaX = Random.Range(-0.3f, 0.3f);
        return new Vector3(deltaX, position.y, position.z);
    }
    #endregion

    public void HitTarget(WsTarget target)
    {
        hitTarget = true;

        // Setting isKnifeDown here makes a later KnifeDown return early, so a finished bomb-free
        // round cannot also fail when the knife lands.
        if (HitAllTargets() && bombCount == 0)
        {//已经击中所有的target
            isKnifeDown = true;
            coinCount++;
            boxCount++;
            RefreshTarget(1.5f);
        }
        target.gameObject.SetActiveRecursively(false);

        // foodSplits needs an entry for every target index.
        foodSplits[target.index].Split(target.gameObject.transform.position);
    }

    #region 刷新该关卡
    private void UpdateLevel()
    {
        // Difficulty comes from the ModeInfo for the current success count. Integer ranges add 1
        // to their maximum so the maximum can be drawn.
        ModeInfo modeInfo = GameData.Instance.GetModeInfo(GameContext.Instance.og_success_count);
        foodSpeed = Random.Range(modeInfo.FoodSpeed_Min, modeInfo.FoodSpeed_Max);
        index1 = Random.Range(modeInfo.Index_min, modeInfo.Index_max + 1);

        // Example with Index_min 0 and Index_max 3: index1 is 0 to 3, delta is 1 or 2, and index2
        // = (index1 + delta) % 4. So index1 3 with delta 2 gives index2 1, and in this case the
        // two slots always differ. If the wrapped value falls under Index_min, Index_min is added
        // to it.
        int delta = Random.Range(1, modeInfo.Index_max - modeInfo.Index_min);

        index2 = (index1 + delta) % (modeInfo.Index_max + 1);
        if (index2 < modeInfo.Index_min)
        {
            index2 = index2 + modeInfo.Index_min;
        }
        bombCount = Random.Range(modeInfo.BombCount_Min, modeInfo.BombCount_Max + 1);
    }

    private void RefreshTarget(float delay)
    {
        StartCoroutine(RefreshTargetLater(delay));
    }

    IEnumerator RefreshTargetLater(float delay)
    {
        yield return new WaitForSeconds(delay);

        UpdateLevel();

        input.wsKnife.Reset();

        hitTarget = false;
        isKnifeDown = false;

        // A pickup shows when its counter is one less than its period. With boxNum 6, boxCount 5
        // gives 5 % 6 == 5, so the box shows and both its counter and period restart.
        showBox = boxCount % boxNum == boxNum - 1;
        showCoin = coinCount % coinNum == coinNum - 1;

        if (showBox)
        {
            boxNum = Random.Range(6, 11);
            boxCount = 0;
        }

        if (showCoin)
        {
            coinNum = Random.Range(3, 6);
            coinCount = 0;
        }

        // Both pickups are hidden every round, and ShowCoinOrBox re-enables at most one. The box's
        // gold is re-rolled to 5 to 9.
        goCoin.SetActiveRecursively(false);
        goBox.SetActiveRecursively(false);
        goBox.GetComponent<GoldItem>().goldCount = Random.Range(5, 10);

        float prob = Random.Range(0f, 1f);
        if (prob < 1 - twoTargetProb || showBox || showCoin)
        {//出现1个target
            RefreshOneTarget();
        }
        else
        {//出现2个target
            RefreshTwoTarget();
        }
    }
    
    private void RefreshOneTarget()
    {
        WsTarget target = GetTarget(1);
        float speed = GetSpeed();

        float posY;
        // Integer Random.Range(1, 3) is 1 or 2, so this is a coin flip. Rounds with a pickup
        // always use the first row, leaving the second row for the pickup.
        if (Random.Range(1, 3) % 2 == 0 || showBox || showCoin)
        {
            posY = positions[0].y;
        }
        else
        {
            posY = positions[1].y;
        }

        Vector3 position = new Vector3(positions[0].x, posY,0);
        
        int random = Random.Range(1, 3);
        bool isLeft = random % 2 == 0;

        Vector3 startPos = GetStartPos(position);
        InitTarget(target, position, speed, startPos, isLeft);
        ShowCoinOrBox(startPos);

        RefreshBomb(startPos);
    }

    /// <summary>
    /// Both targets get the same speed, since GetSpeed returns foodSpeed. They share a start x, sit
    /// on different rows and face opposite ways. No pickup is shown.
    /// </summary>
    private void RefreshTwoTarget()
    {
        WsTarget target1 = GetTarget(1);
        WsTarget target2 = GetTarget(2);
        float speed = GetSpeed();
        float speed2 = GetSpeed();

        Vector3 startPos = GetStartPos(positions[0]);
        Vector3 startPos2 = new Vector3(startPos.x, positions[1].y, 0);
        InitTarget(target1, positions[0], speed, startPos, true);
        InitTarget(target2, positions[1], speed2, startPos2, false);

        RefreshBomb(startPos);
    }

    //延迟刷新金币or钞票
    private void ShowCoinOrBox(Vector3 position)
    {
        if (showBox)
        {
            goBox.transform.position = new Vector3(position.x + Random.Range(-0.3f, 0.3f), positions[1].y, 0);
            goBox.SetActiveRecursively(true);
        }
        else if (showCoin)
        {
            goCoin.transform.position = new Vector3(position.x + Random.Range(-0.3f, 0.3f), positions[1].y, 0);
            goCoin.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Places the smaller of bombCount and 3 bombs. Each sits on its own bombPos row and starts 0.3
    /// to 0.5 to one side of the target start.
    /// </summary>
    private void RefreshBomb(Vector3 position)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < bombCount)
            {//n枚炸弹

                int index = GetBombIndex();

                Bomb bomb = bombs[index];
                bomb.IsUsing = true;
                int random = Random.Range(1, 3);
                InitBomb(bomb, bombPos[index], GetSpeed(), position, random % 2 == 0);
            }
        }
    }

    /// <summary>
    /// First tries a random slot among the first three. Next it tries a slot one or two further on,
    /// wrapping, then the first free slot. If none is free, it returns 0.
    /// </summary>
    private int GetBombIndex()
    {
        int index = Random.Range(0, 3);
        if (!bombs[index].IsUsing)
        {
            return index;
        }
        index = (index + Random.Range(1, 3)) % bombs.Length;
        if (!bombs[index].IsUsing)
        {
            return index;
        }
        for (int i = 0; i < bombs.Length; i++)
        {
            if (!bombs[i].IsUsing)
            {
                return i;
            }
        }
        return 0;
    }

    private void InitBomb(Bomb bomb, Vector3 position, float speed, Vector3 startPos, bool isLeft)
    {
        bomb.gameObject.SetActiveRecursively(true);
        bomb.From = position;
        bomb.To = new Vector3(-position.x, position.y, 0);
        bomb.SetSpeed(speed);
        bomb.SetLeft(isLeft);
        int random = Random.Range(1, 3);
        if (random % 2 == 0)
        {//+
            bomb.gameObject.transform.position = new Vector3(startPos.x + Random.Range(0.3f, 0.5f), position.y, 0);
        }
        else
        {//-
            bomb.gameObject.transform.position = new Vector3(startPos.x - Random.Range(0.3f, 0.5f), position.y, 0);
        }
    }
    #endregion
    /// <summary>
    /// True when no target has IsUsing set, which includes an empty targets array.
    /// </summary>
    private bool HitAllTargets()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i].IsUsing)
            {//没击中
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Shakes the camera at once and reports the failure to GameManager half a second later.
    /// </summary>
    public void Failed()
    {
        SingletonScript<CameraManager>.Instance.Shake(0.2f, 0.4f);
        SingletonScript<Handler>.Instance.HandleDelay(delegate()
        {
            SingletonScript<GameManager>.Instance.OnFail();
        }, 0.5f);
    }

    /// <summary>
    /// Acts once per round, guarded by isKnifeDown. With bombs in the round, landing after every
    /// target is gone succeeds. Landing while a target is still in use fails, with or without
    /// bombs.
    /// </summary>
    public void KnifeDown()
    {
        if (!isKnifeDown)
        {
            isKnifeDown = true;
            if (HitAllTargets() && bombCount > 0)
            {
                coinCount++;
                boxCount++;

                HideAllTarget();
                RefreshTarget(0.5f);
            }
            else
            {
                HideAllTarget();
                Failed();
            }
        }
    }

    /// <summary>
    /// Clearing IsUsing matters as much as hiding, because HitAllTargets and GetBombIndex read
    /// these flags.
    /// </summary>
    private void HideAllTarget()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].IsUsing = false;
            targets[i].gameObject.SetActiveRecursively(false);
        }
        goCoin.SetActiveRecursively(false);
        goBox.SetActiveRecursively(false);

        for (int i = 0; i < bombs.Length; i++)
        {
            bombs[i].IsUsing = false;
            bombs[i].gameObject.SetActiveRecursively(false);
        }
    }


    /// <summary>
    /// Setting isKnifeDown first stops KnifeDown from reporting a second failure in the same round.
    /// </summary>
    public void HitBomb(Bomb bomb)
    {
        isKnifeDown = true;

        SingletonScript<EffectManager>.Instance.Play("FX_Explosion SoftEdge Air", bomb.transform.position, Vector3.zero);
        
        SingletonScript<SoundManager>.Instance.PlayEffect("bomb");

        Failed();
    }
}
