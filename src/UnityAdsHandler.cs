using UnityEngine;
using jalriNor.Cs;

/// <summary>
/// Sits on UnityHandler's object, which the Android side messages, and hands the video ad's
/// replies on to UnityAdsHelper.
/// </summary>
public class UnityAdsHandler : MonoBehaviour
{
	public void UnityAdsReady (string str)
	{
		Singleton<UnityAdsHelper>.Instance.UnityAdsReady (str);
	}

	public void UnityAdsStart (string str)
	{
		Singleton<UnityAdsHelper>.Instance.UnityAdsStart (str);
	}

	public void UnityAdsError (string str)
	{
		Singleton<UnityAdsHelper>.Instance.UnityAdsError (str);
	}

	public void UnityAdsFinish (string str)
	{
		Singleton<UnityAdsHelper>.Instance.UnityAdsFinish (str);
	}
}
