/*
 * Shows a reward summary panel. Reset takes a title and either one ItemInfo or a list of
 * ExchangeInfo entries, fills up to three gift slots, centres the visible slots through their
 * UIAnchor offsets and plays a coin sound. The ok button hands control back through UILast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion.UI;
using jalriNor.Unity;

public class CollectState : AbsNGUIPanelState {

	public NGUICompHolder uiHolder;

	public override void Init() {
		// Reset looks up every label, sprite and anchor through this holder, so Init has to run
		// before Reset.
		this.uiHolder = AddCompHolder(new NGUICompHolder("collectpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
	}

	public override void Destroy() {
		base.Destroy();
	}

	/// <summary>
	/// messages[0] must be the title string, and messages[1] must be an ItemInfo or a
	/// List&lt;ExchangeInfo&gt;, since anything else fails the cast in the else branch.
	/// </summary>
	public override void Reset(params object[] messages) {
		DoodlePlatform.HideFeatureview();

		string title = (string)messages[0];

		uiHolder.GetComponent<UILabel>("collect_title").text = title;
		// A single item always uses slot 0, hides slots 1 and 2 and is centred at offset 0.5;
		// exceptions here are logged rather than thrown.
		if (messages[1] is ItemInfo) {
			try {
				SingletonScript<SoundManager>.Instance.PlayEffect("coins_drop", false);
				ItemInfo itemInfo = (ItemInfo)messages[1];
				uiHolder.GetComponent<UILabel>("collect_gift0/collect_num").text = itemInfo.count.ToString();
				NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("collect_gift0/collect_icon_gold5"), itemInfo.icon);
				uiHolder.GetChild("collect_gift0").SetActiveRecursively(true);
				uiHolder.GetChild("collect_gift1").SetActiveRecursively(false);
				uiHolder.GetChild("collect_gift2").SetActiveRecursively(false);

				uiHolder.GetComponent<UIAnchor>("collect_gift0").relativeOffset.x = 0.5f;

			} catch (Exception e) {
				Logger.E(e);
			}

		} else {
			SingletonScript<SoundManager>.Instance.PlayEffect("coins_drop", false);
			List<ExchangeInfo> exchangeInfos = (List<ExchangeInfo>)messages[1];
			// Only the first three exchanges are shown. Slots past the list length are hidden, so
			// an empty list hides all three.
			for (int i = 0; i < 3; ++i) {
				if (i < exchangeInfos.Count) {
					uiHolder.GetChild(string.Format("collect_gift{0}", i)).SetActiveRecursively(true);
					ExchangeInfo exchangeInfo = exchangeInfos[i];
					uiHolder.GetComponent<UILabel>(string.Format("collect_gift{0}/collect_num", i)).text = exchangeInfo.exchange_count.ToString();

					ItemInfo itemInfo = GameData.Instance.GetItemInfo(exchangeInfo.exchange_id);
					NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>(string.Format("collect_gift{0}/collect_icon_gold5", i)), exchangeInfo.icon);

					// Spaces the slots 0.3 apart around 0.5. With three entries, i = 0, 1, 2 gives
					// 0.2, 0.5 and 0.8; with two entries it gives 0.35 and 0.65. The 1f keeps the
					// halving in float.
					uiHolder.GetComponent<UIAnchor>(string.Format("collect_gift{0}", i)).relativeOffset.x = 0.5f + (i - (exchangeInfos.Count - 1) * 1f / 2) * 0.3f;
				} else {
					uiHolder.GetChild(string.Format("collect_gift{0}", i)).SetActiveRecursively(false);
				}
			}
		}
	}

	public override void OnClick(GameObject go) {
		switch (go.name) {
			case "collect_ok":
				Singleton<DoodleLegion>.Instance.UILast();
				break;
		}
	}

	public override void OnDrag(GameObject go, Vector2 delta) {
	}

	public override void OnPress(GameObject go, bool pressed) {
	}

	public override void OnHover(GameObject go, bool isOver) {
	}
}
