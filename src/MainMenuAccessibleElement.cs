/*
 * A main-menu entry carries an ID, a label, two optional callbacks and a per-type audio hook.
 * Select raises the OnSelect event, runs the select override callback, then calls PlayMyAudio. Ok
 * raises OnOk and runs the ok override callback, with no audio. The base PlayMyAudio does nothing.
 * The language subclass plays a clip looked up by its label. The save-slot subclass reads that
 * slot's saved name from PlayerPrefs and speaks it.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class MainMenuAccessibleElement  {
    
        public delegate void MainMenuAccessibleElementDelegate();
        public delegate void MainMenuAccessibleElementEvent(MainMenuAccessibleElement element);
        public event MainMenuAccessibleElementEvent OnOk;
    
	public event MainMenuAccessibleElementEvent OnSelect;

	public string ID;
	public string label;
	public MainMenuAccessibleElementDelegate onSelectCallbackOverride = null;
	public MainMenuAccessibleElementDelegate onOkCallbackOverride = null;


	/// <summary>
	/// Builds an element with an object initializer; either callback may be null, and Select and Ok
	/// skip a null one.
	/// </summary>
	public static MainMenuAccessibleElement Create ( string id_ , string label_ 
	                                                ,MainMenuAccessibleElementDelegate onSelectCallbackOverride_ 
	                                                ,MainMenuAccessibleElementDelegate onOkCallbackOverride_ 
	                                                )
	{
		return new MainMenuAccessibleElement () 
			{
				ID = id_ , 
				label = label_ ,
				onSelectCallbackOverride = onSelectCallbackOverride_ ,
				onOkCallbackOverride = onOkCallbackOverride_  
		};
	}

	public static MainMenuAccessibleElement Create ( string id_ , string label_) {
		return MainMenuAccessibleElement.Create (id_, label_, null,null);
	}

    public void Select()
	{
        // Subscribers to the event run before the override callback, and audio plays last, so a
        // handler sees the element before its sound starts.
        if ( this.OnSelect != null ) this.OnSelect( this );
		if ( onSelectCallbackOverride != null )
			onSelectCallbackOverride ();
		PlayMyAudio();
	}

    public void Ok()
	{
        // Unlike Select, confirming plays no audio.
        if (this.OnOk != null) this.OnOk(this);
		if ( onOkCallbackOverride != null )
			onOkCallbackOverride ();
	}


	public virtual void PlayMyAudio() {}


	public override string ToString ()
	{
		// For ID "Play" and label "Go" this returns "[MainMenuAccessibleElement]Play_Go".
		return "[MainMenuAccessibleElement]" + ID + "_" + label;
	}
}

public class MainMenuAccessibleElement_Language : MainMenuAccessibleElement {

	public string langID = string.Empty;

	public static MainMenuAccessibleElement_Language Create ( string id_ , string label_ , string langID_
	                                                         ,MainMenuAccessibleElementDelegate onSelectCallbackOverride_ 
	                                                         ,MainMenuAccessibleElementDelegate onOkCallbackOverride_ 
	)
	{
		
		return new MainMenuAccessibleElement_Language () 
			{
				ID = id_ , 
				label = label_ ,
				langID = langID_ ,
				onSelectCallbackOverride = onSelectCallbackOverride_ ,
				onOkCallbackOverride = onOkCallbackOverride_  
			};
	}

	public override void PlayMyAudio() {
		// The sentence reader is stopped first so the label clip does not overlap speech already
		// playing.
		SentenceReader.Self.Stop() ;
		AdventureAccessibility.PlayAudioByDescriptiveID ( label , "eymerich");
	}
}



public class MainMenuAccessibleElement_SaveSlot : MainMenuAccessibleElement {
	
	public int slotIndex = 0;
	public string slotName = string.Empty;
	
	public static MainMenuAccessibleElement_SaveSlot Create ( string id_ , string label_ , int slotIndex_
	                                                         ,MainMenuAccessibleElementDelegate onSelectCallbackOverride_ 
	                                                         ,MainMenuAccessibleElementDelegate onOkCallbackOverride_ 
	                                                         )
	{
		
		return new MainMenuAccessibleElement_SaveSlot () 
		{
			ID = id_ , 
			label = label_ ,
			slotIndex = slotIndex_ ,
			slotName =  PlayerPrefs.GetString( ResourcesManager.SAVESYSTEMKEYS_SLOTNAME_NAME + slotIndex_ ) ,
			onSelectCallbackOverride = onSelectCallbackOverride_ ,
			onOkCallbackOverride = onOkCallbackOverride_  
		};
	}
	
	public override void PlayMyAudio() {

		// The key is read again here rather than using slotName, so a name saved after creation is
		// spoken. When no name is stored, the value from GetAccessibleSlotName is read instead.
		string labelpp = PlayerPrefs.GetString ( ResourcesManager.SAVESYSTEMKEYS_SLOTNAME_NAME + slotIndex , AdventureAccessibility.GetAccessibleSlotName() );
		SentenceReader.Self.PlaySaving( SentenceReader.Self.GetReaderLangID() , labelpp);
	}
}
