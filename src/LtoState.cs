/*
 * Screen for a limited-time offer with a countdown. Init registers Update with Handler's per-frame
 * actions, and Destroy removes it. Reset looks up the stored "LTO_TIMER" timer, and Update writes
 * the time left to a label while that timer has not yet run out. The buy button leaves the screen
 * and then starts platform purchase 6.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Legion.UI;
using System;

public class LtoState : AbsNGUIPanelState
{
    public TopBarHolder topBarHolder;
    public NGUICompHolder uiHolder;

    public UILabel ltoLabel;

    public TimeProvider.BgTimer ltoTimer;

    public override void Init()
    {
        topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));

        uiHolder = AddCompHolder(new NGUICompHolder("specialpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));

        ltoLabel = uiHolder.GetComponent<UILabel>("special_time");

        Handler.Instance.AddUpdateAction(Update);
    }

    public override void Destroy()
    {
        base.Destroy();
        Handler.Instance.RemoveUpdateAction(Update);
    }

    public override void Reset(params object[] messages)
    {
        DoodlePlatform.HideFeatureview();
        topBarHolder.Reset(messages); 

        // The timer is looked up again on every Reset, so a timer created after Init (MainState
        // creates it) is picked up here.
        ltoTimer = TimeProvider.Instance.GetBgTimer("LTO_TIMER");
    }

    void Update()
    {
        // Update runs every frame from Init onward, so it must handle the case where Reset has not
        // set a timer yet.
        if (ltoTimer != null)
        {
            TimeSpan timeSpan = ltoTimer.time - DateTime.UtcNow;
            // Rebuilding the span from hours, minutes and seconds drops whole days and fractions
            // of a second. A remaining 1 day 2 hours 5 minutes shows as 02:05:00.
            timeSpan = new TimeSpan(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);

            // Once the offer time has passed the span is negative and the label is left unchanged,
            // keeping its last text.
            if (timeSpan.TotalSeconds >= 0)
            {
                ltoLabel.text = "TIME LEFT:" + timeSpan.ToString();
            }
        }
    }


    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
            case "special_buy":

                // The screen goes back before the purchase is started.
                DoodleLegion.Instance.UILast();

                DoodlePlatform.Purchase(6);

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
