/*
 * Runs a tapping game on a column of buttons that move down one sixth of the screen per counted
 * tap. A tap counts only on the button whose index equals curIndex. Each counted tap advances
 * curIndex, scores, swings the hammer on that side and shifts all buttons. The first counted tap
 * starts a 15-second LavaTimer; when it fires, TimeUp stops counting, shows part 2 and switches
 * the game. Awake wires the click and timer handlers once, and Init resets the layout for each
 * start.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Legion.Routers.Common;

public class LavaButtonManager : MonoBehaviour {

    public GameObject[] buttons;

    public int curIndex = 0;

    /// <summary>
    /// Lane centres and jitter, as screen fractions. GetRandX picks a lane, so the defaults give x
    /// between 0.23 and 0.43 or between 0.56 and 0.76.
    /// </summary>
    public float left = 0.33f;
    public float right = 0.66f;
    public float range = 0.1f;
    public int scorePerHit = 1;

    LavaScoreItem _scoreItem;


    /// <summary>
    /// isPart2 turns true on the first counted tap, and isPlaying stays true until time runs out.
    /// Together they let the first tap through and block taps after time is up.
    /// </summary>
    bool isPlaying = false;
    bool isPart2 = false;

    public GameObject hammerGoLeft;
    public GameObject hammerGoRight;
    public Animation foringLeft;
    public Animation foringRight;


    public PlayingState playingState;

    void Awake()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<NGUIClick>().onClick += ClickButton;
        }

        // Hammers are loaded from resources only when they are not assigned. An assigned hammer
        // keeps its assigned Animation field.
        if (hammerGoLeft == null)
        {
            hammerGoLeft = ResourcesProvider.Instantiate<GameObject>("LavaGame/ForingLeft");
            foringLeft = hammerGoLeft.GetComponentInChildren<Animation>();

            hammerGoLeft.transform.position = new Vector3(-0.15f, -0.1f, 0);
        }
        hammerGoLeft.SetActiveRecursively(false);

        if (hammerGoRight == null)
        {
            hammerGoRight = ResourcesProvider.Instantiate<GameObject>("LavaGame/ForingRight");
            foringRight = hammerGoRight.GetComponentInChildren<Animation>();
            hammerGoRight.transform.position = new Vector3(-0.05f , -0.2f, 0);
        }
        hammerGoRight.SetActiveRecursively(false);

        playingState = SingletonScript<NGUIManager>.Instance.GetState<PlayingState>();

        // The timer handler is subscribed once here. Init is the per-start reset and does not
        // subscribe it again.
        SingletonScript<TimeProvider>.Instance.GetTimer("LavaTimer").onTimerEvent += TimeUp;
    }

    public void Init()
    {
        // Holds the offset of the button with index 0, which the tutorial hint points at.
        Vector2 anchorXY = Vector2.zero;

        for(int i = 0; i < buttons.Length; i++)
        {
            UISprite sprite = buttons[i].GetComponent<UISprite>();
            sprite.spriteName = "knife_game4";

            // Rows rise one sixth per index, starting from one third: index 0 sits at 1/3, index 1
            // at 1/2, index 2 at 2/3 and index 3 at 5/6.
            LavaButton lvButton = buttons[i].GetComponent<LavaButton>();
            UIAnchor anchor = buttons[i].GetComponent<UIAnchor>();

            //位置
            anchor.relativeOffset.y = 1f / 3f + lvButton.index / 6f;


            //X
            anchor.relativeOffset.x =  GetRandX();


            TweenAnchor move = buttons[i].GetComponent<TweenAnchor>();
            // Tweens stay off until the first UpdateButton, so the offsets set here hold.
            move.enabled = false;

            if (lvButton.index == 0)
            {
                anchorXY = anchor.relativeOffset;
            }
        }
        curIndex = 0;
        isPlaying = false;
        isPart2 = false;

        hammerGoLeft.SetActiveRecursively(false);
        hammerGoRight.SetActiveRecursively(false);

        // The tutorial appears after 1.2 seconds and part 1 after 0.05 seconds, both through
        // Handler delays.
        SingletonScript<Handler>.Instance.HandleDelay(delegate
         {
             playingState.ShowLavaTutorial(anchorXY);
         }, 1.2f);

        //显示part1
        SingletonScript<Handler>.Instance.HandleDelay (delegate()
         {
             playingState.ShowPart(1);
         }, 0.05f);
    }

    void ClickButton(GameObject go, object obj)
    {
        // Uses real time since startup, so the tap gap holds whatever the time scale is.
        // lastClickTime starts at 0.
        if (Time.realtimeSinceStartup - lastClickTime > 0.2f)//点击间隔0.2秒
        {
            lastClickTime = Time.realtimeSinceStartup;

            LavaButton lvButton = obj as LavaButton;
            // Once the timer has run out, taps no longer count.
            if (lvButton.index == curIndex && (isPlaying || !isPart2))
            {
                // curIndex wraps, so the tap order loops through all the buttons.
                curIndex = (curIndex + 1) % buttons.Length;
                UISprite sprite = lvButton.GetComponent<UISprite>();
                sprite.spriteName = "knife_game6";
                
                // The tapped sprite changes before the shift, so the tapped button moves down with
                // the rest.
                UpdateButton();


                playingState.ShowLavaTutorial(false);
                ShowHammer(lvButton);

                // Spark, shake and sound fire 0.35 seconds later, and only while still playing. On
                // the first tap, isPlaying is set further down, before the delay ends.
                SingletonScript<Handler>.Instance.HandleDelay (delegate {

                    if (isPlaying)
                    {
                        SingletonScript<EffectManager>.Instance.Play("FX_Knife_Hit_Spark", new Vector3(0f, -0.14f, 0f), Vector3.zero);
                        //击中特效
                        SingletonScript<CameraManager>.Instance.Shake(0.1f, 0.1f);
                        //关键帧声音
                        SingletonScript<SoundManager>.Instance.PlayEffect("hammer");
                    }
                    
                }, 0.35f);

                //计分
                SingletonScript<GameManager>.Instance.OnUpgradeScore(scorePerHit);
                // Only the first counted tap starts the timer; later taps leave it running.
                if (!isPart2)
                {
                    isPart2 = true;
                    isPlaying = true;
                    SingletonScript<TimeProvider>.Instance.GetTimer("LavaTimer").Start(15f);

                    Logger.D("start lava timer");
                }
            }
        }
    }

    /// <summary>
    /// Only OnTimeUp acts. Afterwards isPart2 stays true and isPlaying false, so ClickButton
    /// rejects taps until Init runs again.
    /// </summary>
    void TimeUp(TimeProvider.Timer.TimerEvent timerEvent)
    {
        if (timerEvent == TimeProvider.Timer.TimerEvent.OnTimeUp)
        {
            isPlaying = false;

            playingState.ShowPart(2);

            SingletonScript<Handler>.Instance.HandleDelay(delegate
                {
                    SingletonScript<GameManager>.Instance.ChangeGame(5);
                }, 1.0f);
        }
        
    }


    //更新按钮的显示
    void UpdateButton()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            UIAnchor anchor = buttons[i].GetComponent<UIAnchor>();
            // Example: a button at 1/6 would move to 0, which is under 0.1. So it jumps to 1.0
            // with a new lane and the blank sprite, then slides down to 5/6. A button at 1/3
            // simply slides to 1/6.
            Vector2 nextPos = new Vector2(anchor.relativeOffset.x, anchor.relativeOffset.y - 1f /6f );
            if (nextPos.y < 0.1f)
            {
                //循环起点
                
                anchor.relativeOffset.y = 1.0f;
                anchor.relativeOffset.x = GetRandX();

                UISprite sprite = buttons[i].GetComponent<UISprite>();
                sprite.spriteName = "knife_game4";

                TweenAnchor move = buttons[i].GetComponent<TweenAnchor>();
                move.from = anchor.relativeOffset;
                move.to = new Vector2(anchor.relativeOffset.x, 5f/6f);
                move.ResetToBeginning();
                move.enabled = true;
                move.Play();
            }
            else
            {
                TweenAnchor move = buttons[i].GetComponent<TweenAnchor>();
                move.from = anchor.relativeOffset;
                move.to = nextPos;
                move.ResetToBeginning();
                move.enabled = true;
                move.Play();
            }

        }
    }

    /// <summary>
    /// Integer Random.Range(1, 3) is 1 or 2, giving an even choice between the left and right lane.
    /// Each lane is then jittered by up to range.
    /// </summary>
    private float GetRandX()
    {
        int random = Random.Range(1, 3);
        if (random % 2 == 0)
        {
            return left + Random.Range(-range,range);
        }
        else
        {
            return right + Random.Range(-range,range);
        }
    }


    /// <summary>
    /// Time of the last accepted tap, read by ClickButton for its 0.2-second gap.
    /// </summary>
    float lastClickTime = 0;

    //显示锤子
    void ShowHammer(LavaButton button)
    {
        // Picks the hammer by which side of screen centre the button is on. Stopping both
        // animations before playing restarts the swing on repeated taps.
        UIAnchor anchor = button.GetComponent<UIAnchor>();

        if (anchor.relativeOffset.x < 0.5f)
        {
            hammerGoLeft.SetActiveRecursively(true);
            hammerGoRight.SetActiveRecursively(false);

            foringLeft.Stop();
            foringRight.Stop();
            foringLeft.Play();
        }
        else
        {
            hammerGoLeft.SetActiveRecursively(false);
            hammerGoRight.SetActiveRecursively(true);

            foringLeft.Stop();
            foringRight.Stop();
            foringRight.Play();
        }
    }

    /// <summary>
    /// Hides the hammers whenever this UI is disabled, since they are separate scene objects.
    /// </summary>
    void OnDisable()
    {
        hammerGoLeft.SetActiveRecursively(false);
        hammerGoRight.SetActiveRecursively(false);
    }
    
}
