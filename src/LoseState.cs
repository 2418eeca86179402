/*
 * Screen shown after a lost round. Reset takes a KnifeInfo as the first message and shows its gold
 * cost. The restart button spends that gold to start another round, but only while the knife's
 * progress is below 1, or sends the player to the shop if they cannot pay. LastState always
 * returns MainState, so going back from here lands on the main menu.
 */
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.UI;
using jalriNor.Legion.UI;

public class LoseState : AbsNGUIPanelState
{
    public TopBarHolder topBarHolder;
    public NGUICompHolder uiHolder;
    public KnifeInfo knifeInfo;

    public override void Init()
    {
        topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));

        uiHolder = AddCompHolder(new NGUICompHolder("losepanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
    }

    public override void Reset(params object[] messages)
    {
        topBarHolder.Reset(messages);
        uiHolder.Reset(messages);
        
        // The first message must be a KnifeInfo. Reset fails if messages is empty or holds another
        // type.
        knifeInfo = (KnifeInfo)messages[0];

        uiHolder.GetComponent<UILabel>("lose_start/lose_num").text = knifeInfo.GetGoldCost().ToString();

        DoodlePlatform.HideFeatureview();
    }

    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
            case "lose_restart":
                // A knife whose progress has reached 1 or more makes the restart button do
                // nothing.
                if (knifeInfo.ScoreRateProgress() < 1f)
                {
                    // The gold balance is compared with the cost before anything changes, so a
                    // player who cannot pay loses nothing and goes to ShopState.
                    if (GameData.Instance.GetItemInfo(GameData.ID_GOLD).count >= knifeInfo.GetGoldCost())
                    {
                        SingletonScript<GameManager>.Instance.ChangeGame(4);
                        DoodleLegion.Instance.UINext<PlayingState>();

                        // The gold is taken after the game change and the screen change, and it is
                        // passed to UpdateItemInfo as a negative amount.
                        GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, -knifeInfo.GetGoldCost());
                    }
                    else
                    {
                        DoodleLegion.Instance.UINext<ShopState>();
                    }
                }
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
    /// The getter ignores the stored value and always returns MainState. The setter still passes
    /// assignments to the base class.
    /// </summary>
    public override IUIState LastState
    {
        get
        {
            return NGUIManager.Instance.GetState<MainState>();
        }
        set
        {
            base.LastState = value;
        }
    }
}
