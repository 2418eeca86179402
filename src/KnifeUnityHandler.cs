/*
 * Reacts to platform messages relayed by UnityHandler, with its three handlers subscribed in
 * Start. A closed full-screen message leaves the quit screen, a purchase credits gold or a bundle,
 * and a server time that the daily data accepts may open the daily reward screen.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Unity;

/// <summary>
/// The KnifeUnity event handler.
/// </summary>
public class KnifeUnityHandler : MonoBehaviour
{
	
	private void Start() {
		UnityHandler.Instance.onHandle+=OnHandle;
		UnityHandler.Instance.onPurchaseSuccess+=OnPurchaseSuccess;
		UnityHandler.Instance.onGetServerTime+=OnGetServerTime;
	}

	private void OnDestroy() {
	}
	
    private void OnHandle(UnityHandler.Message message)
    {
		switch (message) {
		case UnityHandler.Message.onFullScreenClosed:
			// Only the quit screen is popped; other messages and screens are ignored.
			if (DoodleLegion.Instance.UICurrent().Key().Equals("QuitState")) {
				DoodleLegion.Instance.UILast();
			}
			break;
		}
	}

    public void OnPurchaseSuccess(int id)
    {
        switch (id)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                {
                    // Ids 0 to 5 index the gold rows directly, so the table needs at least id+1
                    // rows; for example, id 2 credits the third row's count.
                    var list = GameData.Instance.SelectAll<jalriNor.Excel.Gold>();
                    jalriNor.Excel.Gold gold = list[id];

                    GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, gold.count);


                    Singleton<FlurryLogger>.Instance.gold_Purchased(gold.description);
                }
                break;
            case 6:
                {
                    // Id 6 credits every item in the bundle, removes its countdown timer, clears
                    // the main screen's reference to it and shows the collected items. Other ids
                    // do nothing.
                    var list = GameData.Instance.GetExchangeInfos("Lto_01");
                    for (int i = 0; i < list.Count; i++)
                    {
                        ExchangeInfo info = list[i];
                        GameData.Instance.UpdateItemInfo(info.exchange_id, info.exchange_count);
                    }
                    TimeProvider.Instance.RemoveBgTimer(TimeProvider.Instance.GetBgTimer("LTO_TIMER"));
                    NGUIManager.Instance.GetState<MainState>().ltoTimer = null;
					
					DoodleLegion.Instance.UINext<CollectState>(string.Empty, list);
					
                    break;
                }
        }

    }

    public void OnGetServerTime(long time)
    {
		Global.Instance.daily.FromServer(time);
		
        if (Global.Instance.daily.FromServer(time))
        {
            // After one second, the daily screen opens only if the main screen is current, the
            // TMP_PLAY preference is set and the screen has not been shown already.
            Handler.Instance.HandleDelay(() =>
            {
                if (DoodleLegion.Instance.UICurrent() is MainState)
                {
                    MainState mainState = NGUIManager.Instance.GetState<MainState>();
                    bool havePlay = Singleton<GameContext>.Instance.GetKvPref<bool>("TMP_PLAY", false);
                    if (havePlay && !mainState.showDaily)
                    {
                        mainState.showDaily = true;
						DoodleLegion.Instance.UINext<DailyState>();
                    }
                }
            }, 1, true);
        }
    }
}
