/*
 * Shows the map with a back button in the bottom-right corner that returns to the previous state.
 * Initialize builds the button under GUIID, makes it selectable on the mini-game accessibility
 * layer and plays the map audio; on a user's first visit it also adds the spoken guide after a
 * short delay. Destroy removes every GUI component under GUIID. Mouse clicks and accessibility OK
 * both route to hIconClick.
 */
using UnityEngine;
using PelveTec.AdventureEngine.ViewModes.Default;
using PelveTec.Accessibiliy;

namespace PelveTec.AdventureEngine.ViewModes.Default
{
	public class AdventureView_Default_State_Map : AdventureView_Default_State
	{
		private EvilGuiImageButton backIcon;
        /// <summary>
        /// Icon size in pixels for a 1024-wide screen, scaled to the real screen width in
        /// Initialize.
        /// </summary>
        private int SIZE = 80;
        private string GUIID = "MAP_STATE";

		#region implemented abstract members of IState
		
		public override void Initialize ()
		{
			base.Initialize ();

            Texture2D texture = ResourcesManager.Self.LoadGUICustomTexture("backIcon") as Texture2D;
            // The integer maths multiplies before it divides: on a 1366-pixel screen, 80 * 1366 /
            // 1024 gives 106.
            int actionIconSize = SIZE * EvilGuiComponent.ScreenWidth / 1024;
            backIcon = EvilGuiImageButton.create(GUIID + ".backIcon", texture, 0, 0, actionIconSize, actionIconSize, actionIconSize, actionIconSize, null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
            backIcon.setSkin("EmptyImageButton");
            backIcon.registerDelegate("onMouseEnter", hIconOver);
            backIcon.registerDelegate("onMouseExit", hIconOut);
            backIcon.registerDelegate("onMouseUp", hClickUp);

            // Lets accessibility navigation reach the button on the mini-game layer and press it
            // through OnOk.
            AccessibleSelectableGUIComponent accessibleSelectableGUIComponent = backIcon.gameObject.AddComponent<AccessibleSelectableGUIComponent>();
            accessibleSelectableGUIComponent.layerPreset = AdventureViewNames.ACCESSIBILITYLAYER_MINIGAME;
            accessibleSelectableGUIComponent.OnOk += hIconClick;

            GameObjectUtils.SetColorOfGameObjectRecursive(Color.white, backIcon.gameObject.transform);

			// The flag is set to true right after, so the delayed guide only plays on this user's
			// first map visit; the map audio plays either way.
			if(AdventureLogicUtils.Self.currentUserElement.variables.GetString("AccessibilityHelpListened_map", "false") == "false")
            {
				AdventureAccessibility.PlayAudioTalkByDescriptiveID("audio_Map");

                Easing.easeFloat(0f, 1f, 0.75f, EasingType.Linear)
                .setOnEasingComplete(()=>{
					
                    PlayHelp();
                });

                AdventureLogicUtils.Self.currentUserElement.variables.SetString("AccessibilityHelpListened_map", "true");
            }
            else
            {
				AdventureAccessibility.PlayAudioTalkByDescriptiveID("audio_Map");
            }
        }
		
		public override void Update ()
		{
			base.Update ();

            ManageAccessibilityTouches();

            if(AdventureAccessibility.OnKeyUp_0())
            {
                PlayHelp();
            }
        }
		
		public override void Destroy ()
		{
			base.Destroy ();
            EvilGui.instance().destroyGui(GUIID);
            backIcon = null;
		}

		protected override void PlayHelp ()
		{
			if(AdventureConfig.AccessibilityToggle)
			{
                SentenceReader.Self.PlaySentence("_guide_map_mobile");
			}
		}
		
		#endregion 
		
		#region implemented abstract members of AdventureView_Default_State
		
		public override void ManageInput ()
        {

		}

        public void hClickUp(Vector3 coords, EvilGuiComponent cmp)
        {
            hIconClick();
        }
		#endregion

        public void hIconClick()
        {
            // Clicks during the first half second of the state are ignored.
            if (time > 0.5f)
            {
                CommonBackToPrevious();
            }
        }

        public void hIconOver(Vector3 coords, EvilGuiComponent cmp)
        {
			// Brightens the icon above white, flashes it and selects this state in the selection
			// manager; hIconOut sets the color back to plain white.
			GameObjectUtils.SetColorOfGameObjectRecursive(Color.white * 1.2f, backIcon.gameObject.transform);
            GameObjectUtils.FlashFxOn(backIcon.gameObject);
            Adventure.current.view.selectionManager.Select(this);
        }

        public void hIconOut(Vector3 coords, EvilGuiComponent cmp)
        {
			GameObjectUtils.SetColorOfGameObjectRecursive(Color.white, backIcon.gameObject.transform);
        }
	}
}
