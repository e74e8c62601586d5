/*
 * Wraps an Android Java dislike object: it calls showDislikeDialog and registers a listener
 * through a DislikeInteractionCallback adapter.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public sealed class AdDislike
	{
		private readonly AndroidJavaObject ad;

		internal AdDislike(AndroidJavaObject ad)
		{
			this.ad = ad;
		}

		public void ShowDislikeDialog()
		{
			ad.Call("showDislikeDialog");
		}

		public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
		{
			DislikeInteractionCallback obj = new DislikeInteractionCallback(listener);
			ad.Call("setDislikeInteractionCallback", obj);
		}
	}
}
