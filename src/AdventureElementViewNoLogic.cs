/*
 * Turns a plain scene object into a clickable adventure element without a predefined logic
 * definition, and only when accessibility mode is off. CreateElement builds a view element named
 * from the GameObject. It adds OBSERVE and GO_LONG actions per character binder set in the
 * inspector, then registers the view and its logic after a short ease. When those actions fire,
 * hObserve and hGo find the first binder whose character ID matches the action's source. hObserve
 * makes that character talk, and hGo sends the character to a target scene.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.ViewModes.Default;

public class AdventureElementViewNoLogic : MonoBehaviour
{
	/// <summary>
	/// One entry per character that gets actions on this object; the first entry matching an
	/// action's source wins.
	/// </summary>
	public AEVNL_CharacterActionGroupBinder[] characters;
	protected IAdventureElementView viewElement;
	protected AdventureElementView viewElementImplementation;
		
	public bool isCamerasLink;
	
	/// <summary>
	/// Both accessibility branches remove this component, so with accessibility on the object gets
	/// no element at all.
	/// </summary>
	private void Start ()
	{
		if(!AdventureConfig.AccessibilityToggle)
		{
			CreateElement();
		}
		else
		{
			if(!isCamerasLink)
			{
				Destroy(this);
			}
			else
			{
				Destroy(this);
			}
		}
	}
	
	protected void CreateElement()
	{
		// The ID is the fixed prefix plus the GameObject name, so two objects with the same name
		// share an ID.
		string id = AdventureViewNames.ONLYVIEW_PREFIX + gameObject.name;
		viewElement = MiniGamesUtils.CreateNewActiveViewElementOnGameObject(id, gameObject.name);
		(viewElement as AdventureElementViewBehaviour).accessibilityLayer = AdventureViewNames.ACCESSIBILITYLAYER_SCENE;
				
		// An OBSERVE action is added only when there is a text ID, and a GO_LONG action only when
		// there is a target.
		foreach( AEVNL_CharacterActionGroupBinder actionGoup in characters )
		{
			if(actionGoup.observe != null)
			{
				if(!string.IsNullOrEmpty(actionGoup.observe.TextID))
				{
					viewElement.logic.actions.Add(actionGoup.characterID, "OBSERVE").OnFire += hObserve;
				}
			}
			
			if(actionGoup.go != null)
			{
				if(!string.IsNullOrEmpty(actionGoup.go.Target))
				{
					// The character's running commands are stopped while the action is being set
					// up, if the character exists.
					AdventureCharacterLogic c = Adventure.current.logic.GetElementByID(actionGoup.characterID) as AdventureCharacterLogic;
					if(c != null)
					{
						c.commandManager.StopAllCommands();
					}				
					viewElement.logic.actions.Add(actionGoup.characterID, "GO_LONG").OnFire += hGo;
				}
			}
		}		
		
		// The view implementation is tied to this existing GameObject rather than to a new one.
		viewElementImplementation = ((AdventureView_Default)Adventure.current.view).CreateElementViewFromLogic(viewElement.logic);
		viewElementImplementation.gameObject = this.gameObject;
		viewElementImplementation.SetUpInteractionsPoints();
		// A 0.1-second linear ease serves as a delay; only when it completes is the view added and
		// the logic placed under the current scene.
		Easing.easeFloat(0f, 1f, 0.1f, EasingType.Linear ).setOnEasingComplete(
		delegate{
			Adventure.current.view.AddElement(viewElementImplementation);
			AdventureLogicUtils.Self.currentSceneElement.AddChild(viewElement.logic);
		});		
		
		if(string.IsNullOrEmpty(ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(), id)))
		{
		}		
	}
	
	public void hObserve(ActionLogic a)
	{
		foreach( AEVNL_CharacterActionGroupBinder actionGoup in characters )
		{
			// IDs are compared after trimming, so stray spaces in the inspector still match.
			if(a.sourceID.Trim() == actionGoup.characterID.Trim())
			{
				AdventureCharacterView c = Adventure.current.view.GetElementByID(a.sourceID) as AdventureCharacterView;
				if(c != null)
				{
					AdventureCharacterView characterView = c;
					AEVNL_CharacterActionGroupBinder character = actionGoup;
					// The talk starts 0.1 seconds later, and is skipped if the character view is
					// gone by then.
					AutomationTimer timer = new AutomationTimer(0.1f);
					timer.SetOnEnd(	delegate{ 
						if(characterView != null)
						{
							characterView.Talk(character.observe.TextID, character.observe.AudioID);
						}
					});	
				}
				// Only the first matching binder is handled, even if no character view was found.
				return;
			}
		}
	}
	
	public void hGo(ActionLogic a)
	{
		foreach( AEVNL_CharacterActionGroupBinder actionGoup in characters )
		{	
			if(a.sourceID.Trim() == actionGoup.characterID.Trim())
			{
				AdventureCharacterView c = Adventure.current.view.GetElementByID(a.sourceID) as AdventureCharacterView;
				if(c != null)
				{
					string destID = actionGoup.go.Target;
					AdventureElementLogic aes = Adventure.current.logic.GetElementByID(destID);
					if(aes != null)
					{
						// Only targets that are scene logic elements start a scene change; any
						// other target type leaves the character alone.
						if(aes is AdventureSceneLogic)
						{
							(c.logic as AdventureCharacterLogic).commandManager.StopAllCommands();
							(c.logic as AdventureCharacterLogic).commandManager.AddCommandFromScript("AdventureCommand_ChangeSceneLogic", destID);
						}					
					}
				}
				// Stops at the first binder with a matching ID.
				return;
			}
		}
	}
}

/// <summary>
/// Serializable so the inspector can edit the character binders.
/// </summary>
[System.Serializable]
public class AEVNL_CharacterActionGroupBinder
{
	public string characterID;
	public AEVNL_ObserveBinder observe;
	public AEVNL_GoBinder go;
}

/// <summary>
/// Text and audio IDs passed to Talk when the observe action fires.
/// </summary>
[System.Serializable]
public class AEVNL_ObserveBinder
{
	public string TextID;
	public string AudioID;
}

/// <summary>
/// Holds the element ID that hGo looks up as a destination scene.
/// </summary>
[System.Serializable]
public class AEVNL_GoBinder
{
	public string Target;
}
