/*
 * Interstitial ads shown between scenes, on only in a sub-version whose AdMob flag is set. This
 * build holds no ad service, so a begun interstitial shows nothing and closes on the next frame:
 * OnCloseInterstitial then fires and the scene change waiting for it goes on. EndInterstitial drops
 * the handlers of the closed interstitial, and ResetInserstitial (a new game session) drops those
 * of one still open.
 */
namespace PelveTec.AdventureEngine
{
	public class AdventureAd
	{
		protected static AdventureAd _instance;

		public event Adventure.GenericDelegateVOID OnCloseInterstitial;

		public static AdventureAd Self
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AdventureAd();
				}
				return _instance;
			}
		}

		public bool IsInterstitialEnabled()
		{
			return SubVersioningDef.CurrentVersion.AdMob;
		}

		public void ResetInserstitial()
		{
			OnCloseInterstitial = null;
		}

		public void BeginInterstitial()
		{
			Easing.easeFloat(0f, 1f, 0f, EasingType.Linear).setOnEasingComplete(CloseInterstitial);
		}

		public void EndInterstitial()
		{
			OnCloseInterstitial = null;
		}

		protected void CloseInterstitial()
		{
			if (OnCloseInterstitial != null)
			{
				OnCloseInterstitial();
			}
		}
	}
}
