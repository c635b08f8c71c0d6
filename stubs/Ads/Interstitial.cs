// Stand-in for an ad network's interstitial ad: closing is reported from a worker thread
using System;
using System.Threading;

namespace Ads
{
	public class Interstitial
	{
		readonly string adUnitId;
		bool loaded;

		public event Action OnAdClosed;

		public Interstitial(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void Load()
		{
			loaded = !string.IsNullOrEmpty(adUnitId);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded) return;
			Console.WriteLine("AD shown " + adUnitId);
			loaded = false;
			new Thread(() => { if (OnAdClosed != null) OnAdClosed(); }).Start();
		}
	}
}
