/*
 * Shop panel with the shared top bar. Reset refreshes both holders and hides the feature view.
 * Every buy button has the same name, so OnClick tells the six gem packs apart by the name of the
 * button's grandparent. It then passes that pack's index to the platform purchase call.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.UI;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class ShopState :  AbsNGUIPanelState{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;

	public override void Init ()
	{
		topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
		uiHolder = AddCompHolder(new NGUICompHolder("shoppanel", new Vector2(0.5f, 0.5f), new Vector2(1, 1)));

	}

	public override void Reset(params object[] messages)
	{
		topBarHolder.Reset(messages);
		uiHolder.Reset(messages);
		DoodlePlatform.HideFeatureview();
	}
	
	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
		case "shop_buybutton":
			// The index -1 marks an unknown pack. shop_gem1 to shop_gem6 map to 0 to 5, so a
			// button under shop_gem3 buys pack 2.
			int gemIndex = -1;
			// The button sits two levels below its pack object. Any other hierarchy leaves the
			// index at -1.
			switch (go.transform.parent.parent.name) {
			case "shop_gem1":
				gemIndex = 0;
				break;
			case "shop_gem2":
				gemIndex = 1;
				break;
			case "shop_gem3":
				gemIndex = 2;
				break;
			case "shop_gem4":
				gemIndex = 3;
				break;
			case "shop_gem5":
				gemIndex = 4;
				break;
			case "shop_gem6":
				gemIndex = 5;
				break;
			}
			// Unmatched packs buy nothing.
			if (gemIndex >= 0) {
				DoodlePlatform.Purchase(gemIndex);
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
}
