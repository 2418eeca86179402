/*
 * Knife-selection screen: a top bar above a full-screen panel whose KnifeAdapter lists the knives.
 * Init builds both holders and takes the adapter from the panel's GameObject. Each Reset loads a
 * new knife list from GameData into the adapter before rebuilding it, so ownership and prices are
 * current every time the screen opens.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Legion.UI;

public class KnifeState : AbsNGUIPanelState
{
    public TopBarHolder topBarHolder;
    public NGUICompHolder uiHolder;
    public KnifeAdapter knifeAdapter;

    public override void Init()
    {
        topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f , 0.95875f), new Vector2(1.058333f, 0.0825f)));

        uiHolder = AddCompHolder(new NGUICompHolder("knifepanel" , new Vector2(0.5f , 0.5f) , new Vector2(1f,1f)));
        // The adapter must already be a component on the panel's GameObject. It is fetched once
        // here and reused on every Reset.
        knifeAdapter = uiHolder.go.GetComponent<KnifeAdapter>();
    }

    public override void Reset(params object[] messages)
    {
        topBarHolder.Reset(messages);
        uiHolder.Reset(messages);

        DoodlePlatform.HideFeatureview();

        // Items are assigned before the adapter's Reset so the rows are built from this list and
        // not the previous one.
        knifeAdapter.Items = GameData.Instance.GetKnifeInfos();
        knifeAdapter.Reset();
    }

    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
            // The slot button is the only named object this screen reacts to directly. Row clicks
            // are handled inside KnifeAdapter.
            case "knife_slotbutton":
                DoodleLegion.Instance.UINext<SlotState>();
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
