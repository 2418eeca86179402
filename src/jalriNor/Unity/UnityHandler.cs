using System;

namespace jalriNor.Unity
{
	/// <summary>
	/// The object the Android side sends messages to, by its name "UnityHandler"; each message is
	/// raised as an event.
	/// </summary>
	public class UnityHandler : SingletonScript<UnityHandler>
	{
		public enum Message
		{
			onFullScreenClosed
		}

		public event Action<Message> onHandle;
		public event Action<int> onPurchaseSuccess;
		public event Action<long> onGetServerTime;

		/// <summary>
		/// A purchase went through; arg is the product id.
		/// </summary>
		public void OnPurchaseSuccess (string arg)
		{
			if (onPurchaseSuccess != null) {
				onPurchaseSuccess (int.Parse (arg));
			}
		}

		/// <summary>
		/// The server's time, arg in seconds since TimeProvider.sFromTime.
		/// </summary>
		public void OnGetServerTime (string arg)
		{
			if (onGetServerTime != null) {
				onGetServerTime (long.Parse (arg));
			}
		}

		public void OnFullScreenClosed (string arg)
		{
			if (onHandle != null) {
				onHandle (Message.onFullScreenClosed);
			}
		}
	}
}
