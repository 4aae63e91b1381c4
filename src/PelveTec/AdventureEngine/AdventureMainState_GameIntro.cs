using UnityEngine;

namespace PelveTec.AdventureEngine
{
	public class AdventureMainState_GameIntro : AdventureMainState
	{
		protected bool _sceneLoaded = false;
		
		protected FMVScript fmvscript;
		
		public override void Initialize ()
		{
			base.Initialize ();

			CreateSplash();

            if (SubVersioningDef.CurrentVersion.NoGfx && EvilGui.instance().guiCamera != null && EvilGui.instance().guiCamera.cullingMask != 0)
            {
                EvilGui.instance().guiCamera.cullingMask = 0;
            }
		}
		
		public void hSceneLoaded(string sceneName)
		{
			fmvscript = Camera.main.GetComponent<FMVScript>();
			fmvscript.OnEnd += hPlay;
			_sceneLoaded = true;
		}
		
		public override void Update ()
		{
			base.Update ();
			
			if (!_sceneLoaded) return;
			
			if (!AdventureConfig.AccessibilityToggle) hPlay();

		}
		
		public override void Destroy ()
		{
			if (fmvscript != null) fmvscript.OnEnd -= hPlay;
			base.Destroy ();
		}
		
		private bool alreadyLaunched = false;		
		public void hPlay()
		{
			if (alreadyLaunched) return;
			AdventureMainState_Menu.DrawLoading().setOnEasingComplete(() => {
				AdventureMainState_Game a = StateManager.Change<AdventureMainState_Game>() as AdventureMainState_Game;
				a.NewGame();
				AdventureMainState_Menu.HideLoading();
			});
			alreadyLaunched = true;
		}


		private void CreateSplash()
		{
			#if (UNITY_IPAD || UNITY_IPHONE || UNITY_ANDROID) && (!UNITY_EDITOR)
			bool _gfxDisable = true;
			#else
			bool _gfxDisable = true;
			#endif

			if (AdventureConfig.AccessibilityToggle) _gfxDisable = false;
			
			
			if (_gfxDisable)
			{
				string sufix = "SPLASHGUI";
				
				EvilGuiLabel title01 = EvilGuiLabel.create(sufix + ".Title01", "Anno Domini", -AspectRatioScript.offsetX, -40, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
				EvilGuiLabel title02 = EvilGuiLabel.create(sufix + ".Title02", "1364", -AspectRatioScript.offsetX, 0, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
				EvilGuiLabel title03 = EvilGuiLabel.create(sufix + ".Title03", "Carcassonne", -AspectRatioScript.offsetX, 40, null, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
				
				title01.setSkin("SplashText01");	
				title02.setSkin("SplashText02");
				title03.setSkin("SplashText01");		
				
				Easing.easeFloat(0.0f, 1.0f, 0.90f, EasingType.InCubic).setOnEasingProgressFloat((easing,val) => {
					if (title01 != null) 
					{
						title01.setColor(new Color(1,1,1, val));
					}
				});
				
				Easing.easeFloat(0.0f, 1.0f, 1.50f, EasingType.InCubic).setOnEasingProgressFloat((easing,val) => {
					if (title02 != null) 
					{
						title02.setColor(new Color(1,1,1, val));
					}
					
				});
				
				Easing.easeFloat(0.0f, 1.0f, 2.75f, EasingType.InCubic).setOnEasingProgressFloat((easing,val) => {
					if (title03 != null) 
					{
						title03.setColor(new Color(1,1,1, val));
					}
					
				});
				
				Easing.easeFloat(0.0f, 1.0f, 4.00f, EasingType.Linear).setOnEasingComplete(() => {
					Easing.easeFloat(1.0f, 0.0f, 1.0f, EasingType.OutQuintic).setOnEasingProgressFloat((easing,val) => {
						if (title01 != null) title01.setColor(new Color(1,1,1, val));
						if (title02 != null) title02.setColor(new Color(1,1,1, val));
						if (title03 != null) title03.setColor(new Color(1,1,1, val));
					}).setOnEasingComplete(() => {
						UnityLevelLoader.Self.Load("MenuVideo", hSceneLoaded);
					});
				});
			}
			else
			{
				UnityLevelLoader.Self.Load("MenuVideo", hSceneLoaded);
			}
		}

	}
}
