/*
 * Turns typed text into an adventure action on an element of the current scene or inventory, and
 * suggests completions while the player types. Refresh gathers the scene's children and then the
 * character's inventory. It builds a TextCommandAction for each distinct action ID and a
 * TextCommandLogEl for each element from localized text, and for "lat" it also expands every full
 * phrase through RefreshCommands. ParseCommand first calls UpdateElements, which reruns Refresh
 * when the elements or their actions changed, then matches the words and stores the IDs and hint
 * in fields. ExecuteCommand reads those fields, so it acts on whatever the last completed
 * ParseCommand found.
 */
using UnityEngine;
using System.Collections.Generic;
using PelveTec.Accessibiliy;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;

public class TextCommandInput2 {
	public string currentLang = "eng";
	public bool simpleparser = true;
		
	/// <summary>
	/// Scene children first, then inventory children. textcomLogEl is built in the same order, and
	/// UpdateElements compares the two lists index by index.
	/// </summary>
	protected List<AdventureElementLogic> logicElements;
	/// <summary>
	/// Holds one entry per distinct action ID across all elements: the first ActionLogic found for
	/// it.
	/// </summary>
	protected List<ActionLogic> availableActions;
	protected List<ActionLogic> currentActions;
	/// <summary>
	/// Precomputed word sequences for the phrase parser. commands has one per element, case slot
	/// and synonym of every non-drag action; commands_actions has one per ordered pair of elements
	/// for dragging.
	/// </summary>
	protected List<TextCommandCom> commands;
	protected List<TextCommandCom> commands_actions;

	public List<TextCommandAction> textcomActions;
	public List<TextCommandLogEl> textcomLogEl;

	protected static Dictionary<string, int> fk;

	/// <summary>
	/// Result of the last ParseCommand that got past its empty-input check; ExecuteCommand reads
	/// the action and element IDs from here.
	/// </summary>
	protected string _IDaction = string.Empty;
	protected string _IDlogicelement = string.Empty;
	protected string _IDlogicelementDest = string.Empty;
	protected string _hint = string.Empty;
		
	public TextCommandInput2() {
		this.availableActions = new List<ActionLogic>();
		this.textcomLogEl = new List<TextCommandLogEl>();
		this.textcomActions = new List<TextCommandAction>();
		this.commands = new List<TextCommandCom>();
		this.commands_actions = new List<TextCommandCom>();
		this.logicElements = new List<AdventureElementLogic>();
	}

	/// <summary>
	/// Expands localized synonyms into complete phrases so the phrase parser can match typed words
	/// position by position. Element synonyms are read in groups of five, one per case in the order
	/// NOM, ACC, GEN, DAT, ABL, so the slot for case k sits at k, k+5, k+10 and so on.
	/// </summary>
	protected void RefreshCommands() {
		int shift = 5;

		string tmpCommPart = string.Empty;
		string actionName = string.Empty;

		string[] tmpCommSplit = null;

		this.commands.Clear();
		this.commands_actions.Clear();

		for (int j = 0; j < this.textcomActions.Count; ++j) {
			// Dragging has a fixed shape: the first word of a drag synonym, the ABL form of an
			// element that has a DRAG action, the literal word "cum", then the ABL form of another
			// element.
			if ( this.textcomActions[j].ID == "ACTION_DRAG") {
				for ( int d = 0; d < this.textcomActions[j].act_synonyms.Count; ++d ) {
					for ( int li = 0; li < this.textcomLogEl.Count; ++li ) {
						if ( Adventure.current.logic.GetElementByID(this.textcomLogEl[li].ID).actions.GetActionByID( "DRAG" ) != null ) {
							// Index 4 is the ABL slot; an element with ten synonyms gives phrases
							// from indices 4 and 9.
							for ( int li1 = (4); li1 < this.textcomLogEl[li].logel_synonyms.Count; li1 += shift) {
								for ( int li2 = 0; li2 < this.textcomLogEl.Count; ++li2 ) {
									// The destination only has to differ from the source; it needs
									// no DRAG action of its own.
									if ( this.textcomLogEl[li2].ID != this.textcomLogEl[li].ID ) {
										for ( int li12 = (4); li12 < this.textcomLogEl[li2].logel_synonyms.Count; li12 += shift ) {
											TextCommandCom tmpTAC = new TextCommandCom();
											tmpTAC.IDaction = "ACTION_DRAG";
											tmpTAC.IDlogEl1 = this.textcomLogEl[li].ID;
											tmpTAC.IDlogEl2 = this.textcomLogEl[li2].ID;

											tmpTAC.parts.Add( this.textcomActions[j].act_synonyms[d].action_parts[0] );
											
											// Logel 1
											tmpCommSplit = this.textcomLogEl[li].logel_synonyms[li1].Split(' ');
											// Words come from splitting on single spaces; empty
											// tokens from doubled spaces are dropped here and in
											// every similar loop below.
											if( tmpCommSplit != null) {
												for( int i = 0; i < tmpCommSplit.Length; ++i ) {
													if( tmpCommSplit[i] != string.Empty) {
														tmpTAC.parts.Add( tmpCommSplit[i] );	
													} 
												}
											} 

											// Aggiungo la congiunzione tra l'azione di drag sull'oggetto 1 e l'oggetto 2
											tmpTAC.parts.Add( "cum" );

											// Logel 2
											tmpCommSplit = this.textcomLogEl[li2].logel_synonyms[li12].Split(' ');
											if( tmpCommSplit != null) {
												for( int i = 0; i < tmpCommSplit.Length; ++i ) {
													if( tmpCommSplit[i] != string.Empty) {
														tmpTAC.parts.Add( tmpCommSplit[i] );	
													} 
												}
											} 

											commands_actions.Add( tmpTAC );
										}
									}
								}
							}	
						}
					}
				}

			} else {
				
				for ( int c = 0; c < this.textcomActions[j].act_synonyms.Count; ++c ) {
					
					for ( int d = 0; d < this.textcomActions[j].act_synonyms[c].action_parts.Count; ++d ) {
						
						tmpCommPart = this.textcomActions[j].act_synonyms[c].action_parts[d];
						
						// A part naming a case is the placeholder where an element's name goes,
						// and every synonym in that case slot produces a separate command.
						if ( tmpCommPart == "NOM" || tmpCommPart == "GEN" || tmpCommPart == "DAT" || tmpCommPart == "ACC" || tmpCommPart == "ABL" ) {

							int init = 0;
							switch( tmpCommPart ) {
							case "NOM": init = 0; break;
							case "ACC": init = 1; break;
							case "GEN": init = 2; break;
							case "DAT": init = 3; break;
							case "ABL": init = 4; break;
							default: break;
							}

							// Strips the seven-character "ACTION_" prefix that Refresh put on the
							// ID, leaving the action ID the element logic knows.
							actionName = this.textcomActions[j].ID.Remove(0,7);
							for ( int li = 0; li < this.textcomLogEl.Count; ++li ) {
								if ( Adventure.current.logic.GetElementByID(this.textcomLogEl[li].ID).actions.GetActionByID( actionName ) != null ) {
									for ( int li1 = (init); li1 < this.textcomLogEl[li].logel_synonyms.Count; li1 += shift) {
										TextCommandCom tmpTAC = new TextCommandCom();
										// Example: parts "X", "ACC" with an element whose ACC slot
										// holds "a b" give the command words "X", "a", "b".
										for ( int l = 0; l < d; ++l) {
											tmpCommPart = this.textcomActions[j].act_synonyms[c].action_parts[l];
											// A part starting with PREP is a resource key after
											// those four letters, and its localized text goes in
											// as one entry without splitting; the length check
											// keeps Substring(0, 4) in range.
											if( tmpCommPart.Length > 3 && tmpCommPart.Substring(0, 4) == "PREP" ) {
												tmpTAC.parts.Add( ResourcesManager.Self.GetText( this.currentLang, tmpCommPart.Substring(4, tmpCommPart.Length-4)) );	
											} else {
												tmpCommSplit = tmpCommPart.Split(' ');	
												if( tmpCommSplit != null) {
													for( int i = 0; i < tmpCommSplit.Length; ++i ) {
														if( tmpCommSplit[i] != string.Empty) {
															tmpTAC.parts.Add( tmpCommSplit[i] );	
														} 
													}
												} 
											}
										}
										tmpCommSplit = this.textcomLogEl[li].logel_synonyms[li1].Split(' ');
										if( tmpCommSplit != null) {
											for( int i = 0; i < tmpCommSplit.Length; ++i ) {
												if( tmpCommSplit[i] != string.Empty) {
													tmpTAC.parts.Add( tmpCommSplit[i] );	
												} 
											}
										} 
										for ( int l = (d+1); l < this.textcomActions[j].act_synonyms[c].action_parts.Count; ++l) {
											tmpCommPart = this.textcomActions[j].act_synonyms[c].action_parts[l];
											if( tmpCommPart.Length > 3 && tmpCommPart.Substring(0, 4) == "PREP" ) {
												tmpTAC.parts.Add( ResourcesManager.Self.GetText( this.currentLang, tmpCommPart.Substring(4, tmpCommPart.Length-4)) );	
											} else {
												tmpCommSplit = tmpCommPart.Split(' ');	
												if( tmpCommSplit != null) {
													for( int i = 0; i < tmpCommSplit.Length; ++i ) {
														if( tmpCommSplit[i] != string.Empty) {
															tmpTAC.parts.Add( tmpCommSplit[i] );	
														} 
													}
												} 
											}
										}

										tmpTAC.IDaction = this.textcomActions[j].ID;
										tmpTAC.IDlogEl1 = this.textcomLogEl[li].ID;
										// Non-drag commands name only one element.
										tmpTAC.IDlogEl2 = string.Empty;

										commands.Add( tmpTAC );
									}
								}
							}
						}
					}
				}
			}
			
		}
	}


	/// <summary>
	/// Rebuilds every list from the current scene and inventory; ParseCommand reaches it through
	/// UpdateElements. Only "lat" turns simpleparser off and builds the phrase lists.
	/// </summary>
	public void Refresh() {
		this.simpleparser = true;
		if( this.currentLang == "lat") {
			this.simpleparser = false;
		}

		this.textcomLogEl.Clear();
		this.textcomActions.Clear();
		this.availableActions.Clear();
		this.logicElements.Clear();

		for (int i = 0; i < AdventureLogicUtils.Self.currentSceneElement.childs.Count; ++ i) {
			this.logicElements.Add(AdventureLogicUtils.Self.currentSceneElement.childs[i]);
		}
		for (int i = 0; i < AdventureLogicUtils.Self.currentCharacterElement.inventory.childs.Count; ++ i) {
			this.logicElements.Add(AdventureLogicUtils.Self.currentCharacterElement.inventory.childs[i]);
		}

		bool alreadyin = false;
		// Action lookups are linear scans, so the first element carrying a given action ID decides
		// which ActionLogic is kept.
		for(int i = 0; i < this.logicElements.Count; ++ i) {
			this.currentActions = this.logicElements[i].actions.GetAllActions();
			for(int j = 0; j < this.currentActions.Count; ++j) {

				alreadyin = false;
				for(int k = 0; k < this.availableActions.Count; ++k) {
					if(this.availableActions[k].actionID == this.currentActions[j].actionID) {
						alreadyin = true;
						break;
					}
				}
				if(!alreadyin) {
					this.availableActions.Add(this.currentActions[j]);

					TextCommandAction tmpTCA = new TextCommandAction();
					tmpTCA.currentLang = this.currentLang;
					// The "ACTION_" prefix is also the localization key, and it is stripped again
					// wherever the ID is matched against element actions.
					tmpTCA.ID = "ACTION_" + this.currentActions[j].actionID;
					tmpTCA.ExtractActionSynonyms(ResourcesManager.Self.GetText(this.currentLang, tmpTCA.ID), this.simpleparser);
				
					this.textcomActions.Add( tmpTCA );
				}
			}

			TextCommandLogEl tmpTLE = new TextCommandLogEl();
			tmpTLE.currentLang = this.currentLang;
			tmpTLE.ID = this.logicElements[i].Def.ID;
			// The element's Def.ID is the key of its comma-separated synonym text.
			tmpTLE.ExtractLogElSynonyms(ResourcesManager.Self.GetText(this.currentLang, tmpTLE.ID));

			textcomLogEl.Add(tmpTLE);
		}


		if( !this.simpleparser ) {
			// Refresh dei comandi specifici per ogni LogicElement che ha l'azione
			this.RefreshCommands();
		}

		return;
	}

	// Verifica se ci sono stati aggiornamenti degli oggetti nel game manager.
	// Se ci sono stati aggiornamenti li considera nel parsing dei testi dei comandi
	protected void UpdateElements() {
		// Rebuilds logicElements on every call. It reruns Refresh when the element count differs,
		// when an element ID differs at the same index, or when any element has an action ID
		// missing from availableActions. Removed actions alone do not cause a rerun.
		string t = string.Empty;
		bool found = false;
		this.logicElements.Clear();
		for (int i = 0; i < AdventureLogicUtils.Self.currentSceneElement.childs.Count; ++ i) {
			this.logicElements.Add(AdventureLogicUtils.Self.currentSceneElement.childs[i]);
		}
		for (int i = 0; i < AdventureLogicUtils.Self.currentCharacterElement.inventory.childs.Count; ++ i) {
			this.logicElements.Add(AdventureLogicUtils.Self.currentCharacterElement.inventory.childs[i]);
		}

		if(this.logicElements.Count != this.textcomLogEl.Count) {
			this.Refresh();
			return;
		} else {
			for(int i = 0; i < this.logicElements.Count; ++ i) {
				if(this.logicElements[i].Def.ID != this.textcomLogEl[i].ID) {
					this.Refresh();
					return;
				} else {
					List<ActionLogic> acts = this.logicElements[i].actions.GetAllActions();
					for(int j = 0; j < acts.Count; ++j) {
						found = false;
						for(int h = 0; h < this.availableActions.Count; ++h) {
							if(this.availableActions[h].actionID == acts[j].actionID) {
								found = true;
							}
						}
						if(!found) {
							this.Refresh();
							return;
						}
					}
				}
			}
		}
		return;
	}

	public bool ExecuteCommand() {
		// Both IDs are needed; a parse that found only an action, or nothing, makes this return
		// false.
		if(this._IDlogicelement == string.Empty || this._IDaction == string.Empty ) { 
			return false;
		}
			
		// For example "ACTION_DRAG" becomes "DRAG".
		string tmpAID = this._IDaction.Remove(0,7);
		ActionLogic tmpAL = Adventure.current.logic.GetElementByID( this._IDlogicelement ).actions.GetActionByID( tmpAID );

		if( tmpAL != null ) {
			// Treats the current character as an AdventureCharacterLogic; StopAllCommands runs on
			// its command manager before the matched action is fired.
			AdventureElementLogic tmpAEL = (AdventureElementLogic)AdventureLogicUtils.Self.currentCharacterElement;
			 ( tmpAEL as AdventureCharacterLogic ).commandManager.StopAllCommands();
			( tmpAEL as AdventureCharacterLogic ).commandManager.FireAction( tmpAL );
				
			// A drag also needs a drop. If the destination resolves and the default view's current
			// state is the dragging state, DropDo is called with it; otherwise only the drag
			// action fires.
			if( tmpAID == "DRAG") {
				AdventureElementLogic toel = Adventure.current.logic.GetElementByID( this._IDlogicelementDest );
				if( toel != null ) {
					AdventureView_Default tmpAVD = (Adventure.current.view as AdventureView_Default );
					if( tmpAVD.StateManager.Current is AdventureView_Default_State_DraggingItems ) { 
						(tmpAVD.StateManager.Current as AdventureView_Default_State_DraggingItems).DropDo( toel );
					}
				}
			}

			AdventureAccessibility.PlayActionAudio( tmpAL );
			AdventureAccessibility.PlayBell();
			
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// This overload discards the IDs, but the full overload still stores them, so ExecuteCommand
	/// can follow this call.
	/// </summary>
	public void ParseCommand(string command, out string hint) {
		hint = string.Empty;

		string IDaction = string.Empty;
		string IDlogicelement = string.Empty;
		string IDlogicelementDest = string.Empty;

		this.ParseCommand(command, out IDaction, out IDlogicelement, out IDlogicelementDest, out hint);
	}

	/// <summary>
	/// Has two modes chosen by simpleparser, and each one handles dragging separately; a command
	/// counts as a drag when its first word equals one of the comma-separated entries of the
	/// localized ACTION_DRAG text. Typed words are lowercased and compared with lowercased
	/// synonyms. hint is the command with its partial word completed.
	/// </summary>
	public void ParseCommand(string command, out string IDaction, out string IDlogicelement, out string IDlogicelementDest, out string hint   ) {

		int shift = 5;
		IDaction = string.Empty;
		IDlogicelement = string.Empty;
		IDlogicelementDest = string.Empty;
		
		hint = string.Empty;

		string tmpCommPart = string.Empty;

		string[] tmpCommSplit = command.Split(' ');
		
		List<string> tmpCommParts = new List<string>();
		List<string> possibleIDaction = new List<string>();

		string tmpD = ResourcesManager.Self.GetText(this.currentLang, "ACTION_DRAG");
		bool tmpIsDrag = false; 

		List<string> tmpActionDragList = new List<string>();
		string[] tmpsplit = tmpD.Split(',');
		for(int i = 0; i < tmpsplit.Length; ++i) {
			if( tmpsplit[i].Trim() != string.Empty ) {
				tmpActionDragList.Add(tmpsplit[i].Trim().ToLower());
			}
		}
		
		// Hints and suffix checks below use the trimmed command. The word list was split before
		// trimming, but empty words are dropped anyway.
		command = command.TrimEnd(' ');	
		
		// UPDATE LISTE
		this.UpdateElements();

		for (int i = 0; i < tmpCommSplit.Length; ++ i) {
			if( tmpCommSplit[i] != string.Empty) {
				tmpCommParts.Add( tmpCommSplit[i].ToLower() );
			}
		}
		
		// With no words it returns before the fields at the end are written, so the previous
		// parse's results stay stored.
		if(tmpCommParts.Count == 0 ) return;

		// analizza se è drag
		for (int i = 0; i < tmpActionDragList.Count; ++ i) {
			if( tmpActionDragList[i] == tmpCommParts[0]) {
				tmpIsDrag = true;
				break;
			}
		}

		if(this.simpleparser ) {
			if( !tmpIsDrag) {
				int tmpD1 = -1;
				int tmpD2 = -1;

				for (int i = 0; i < tmpCommParts.Count; ++ i) {

					// Simple mode, action search: a synonym is considered at word i only if its
					// first i parts equal the first i words. Matching its last part completes the
					// action; several actions with the same words all go into possibleIDaction,
					// and IDaction keeps the last one.
					if(IDaction == string.Empty) {

						for (int j = 0; j < this.textcomActions.Count; ++ j) {
							if (this.textcomActions[j].act_synonyms.Count > 0) {
								for (int c = 0; c < this.textcomActions[j].act_synonyms.Count; ++ c) {
									bool tmpPrefixEq = true;
									for (int p = 0; p < i && p < this.textcomActions[j].act_synonyms[c].action_parts.Count; ++p) {
										if (tmpCommParts[p] != this.textcomActions[j].act_synonyms[c].action_parts[p].ToLower()) {
											tmpPrefixEq = false;
											break;
										}
									}
									if( tmpPrefixEq ) {

										if( this.textcomActions[j].act_synonyms[c].action_parts.Count > i ) {
											tmpCommPart = this.textcomActions[j].act_synonyms[c].action_parts[i];
											
											if(tmpCommParts[i].ToLower() == tmpCommPart.ToLower()) {
												if(i == this.textcomActions[j].act_synonyms[c].action_parts.Count-1) {
													possibleIDaction.Add( this.textcomActions[j].ID );	 
													IDaction = this.textcomActions[j].ID;	
												} else {
													tmpD1 = j;
													tmpD2 = c;
												}
											} else if( ( tmpCommParts[i].Length > 0 ) && ( tmpCommParts[i].Length <= tmpCommPart.Length ) && ( tmpCommParts[i].ToLower() == tmpCommPart.Substring(0, tmpCommParts[i].Length).ToLower()) ) {
												// Example: typing "lo" against the part "look" gives
												// the hint "look"; words before the partial one are
												// kept as typed.
												hint = command.Substring(0, command.Length - tmpCommParts[i].Length) + tmpCommPart;
											}
										}
									}
								}
							}
						}
					}

					// Simple mode, element search: the whole command must end with a space
					// followed by a full synonym, and the element must support one of the
					// candidate actions; the first supporting candidate replaces IDaction. A
					// second match in the same pass fills the destination instead.
					if(IDaction != string.Empty && IDlogicelement == string.Empty) {

						string actionName = IDaction.Remove(0,7);
						bool tmpATROVATA = false;
						for( int lei = 0; lei < this.textcomLogEl.Count; ++lei ) {
							for ( int leis = 0; leis < this.textcomLogEl[lei].logel_synonyms.Count; ++leis ) {
								tmpCommPart = this.textcomLogEl[lei].logel_synonyms[leis];
								if( (command.Length > tmpCommPart.Length) && (command.Substring( command.Length-tmpCommPart.Length-1, 1 ) == " ") && (command.Substring( command.Length-tmpCommPart.Length, tmpCommPart.Length ).ToLower() == tmpCommPart.ToLower() ) ) {
									tmpATROVATA = false;
									for(int r = 0; r < possibleIDaction.Count; ++r ) {
										actionName = possibleIDaction[r].Remove(0,7);
										if( Adventure.current.logic.GetElementByID(this.textcomLogEl[lei].ID).actions.GetActionByID( actionName ) != null ) {
											IDaction = possibleIDaction[r];
											tmpATROVATA = true;
											break;
										}
									}
									if(tmpATROVATA) {
										if(IDlogicelement == string.Empty) {
											IDlogicelement = this.textcomLogEl[lei].ID;
										} else {
											IDlogicelementDest = this.textcomLogEl[lei].ID;
										}
									}
								} else {
									tmpATROVATA = false;
									// Otherwise it looks for the shortest trailing fragment after
									// a space that begins the synonym. For "look ta" and the
									// synonym "table", j = 1 fails because the character before
									// "a" is not a space, and j = 2 matches, giving the hint "look
									// table".
									for( int j=1; j < command.Length-1; ++j) {
										if( (tmpCommPart.Length > j) && (command.Substring( command.Length-j-1, 1 ) == " ") && (command.Substring( command.Length-j, j ).ToLower() == tmpCommPart.Substring(0, j).ToLower() ) ) {
											tmpATROVATA = false;
											for(int r = 0; r < possibleIDaction.Count; ++r ) {
												actionName = possibleIDaction[r].Remove(0,7);
												if( Adventure.current.logic.GetElementByID(this.textcomLogEl[lei].ID).actions.GetActionByID( actionName ) != null ) {
													tmpATROVATA = true;
													break;
												}
											}
											if(tmpATROVATA) {
												hint = command.Substring(0, command.Length-j) + tmpCommPart;
											}
											// Only the first fitting fragment length is tried for
											// this synonym, even when no candidate action applies.
											break;
										}
									}
								}
							}
						}
					}
				}
			} else { 
				bool tmpFound = false;
				int tmpLen = 0;

				// Simple drag mode: the source is the first word, in order, that equals a synonym
				// of an element with a DRAG action. A synonym containing a space never equals a
				// single word, and a partial match is completed only on the last word.
				IDaction = "ACTION_DRAG";

				for (int i = 0; i < tmpCommParts.Count; ++ i) {
					tmpLen = tmpCommParts[i].Length;

					for( int lei = 0; lei < this.textcomLogEl.Count; ++lei ) {
						if( Adventure.current.logic.GetElementByID(this.textcomLogEl[lei].ID).actions.GetActionByID( "DRAG" ) != null ) {
							for ( int leis = 0; leis < this.textcomLogEl[lei].logel_synonyms.Count; ++leis ) {
								if (tmpCommParts[i] == this.textcomLogEl[lei].logel_synonyms[leis].ToLower()) {
									IDlogicelement = this.textcomLogEl[lei].ID;
									tmpFound = true; 
									break;
								} else if ( (i == tmpCommParts.Count-1) && (tmpLen < this.textcomLogEl[lei].logel_synonyms[leis].Length) && (tmpCommParts[i] == this.textcomLogEl[lei].logel_synonyms[leis].Substring(0, tmpLen).ToLower()) ) {
									hint = command.Substring(0, command.Length - tmpLen) + this.textcomLogEl[lei].logel_synonyms[leis];
									tmpFound = true;
									break;
								}
							}
						}
						
						if (tmpFound) {
							break;
						}
					}
					if (tmpFound) {
						break;
					}
				}

			
				tmpFound = false;
				// The destination is searched the same way among all elements other than the
				// source, with no DRAG requirement, and only after a source was found.
				if ( IDlogicelement != string.Empty ) {
					for (int i = 0; i < tmpCommParts.Count; ++ i) {
						tmpLen = tmpCommParts[i].Length;
						
						for( int lei = 0; lei < this.textcomLogEl.Count; ++lei ) {
							if( IDlogicelement != this.textcomLogEl[lei].ID ) {
								for ( int leis = 0; leis < this.textcomLogEl[lei].logel_synonyms.Count; ++leis ) {
									if (tmpCommParts[i] == this.textcomLogEl[lei].logel_synonyms[leis].ToLower()) {
										IDlogicelementDest = this.textcomLogEl[lei].ID;
										tmpFound = true; 
										break;
									} else if ( (i == tmpCommParts.Count-1) && (tmpLen < this.textcomLogEl[lei].logel_synonyms[leis].Length) && (tmpCommParts[i] == this.textcomLogEl[lei].logel_synonyms[leis].Substring(0, tmpLen).ToLower()) ) {
										hint = command.Substring(0, command.Length - tmpLen) + this.textcomLogEl[lei].logel_synonyms[leis];
										tmpFound = true;
										break;
									}
								}
							}
							
							if (tmpFound) {
								break;
							}
						}
						if (tmpFound) {
							break;
						}
					}
				}


			}
		} else {

			int tmpLen = 0;
			bool tmpIsEq = true;

			// Phrase mode: each typed word i is compared with part i of every precomputed phrase
			// at least as long as the input, and all earlier words must match too. Later phrases
			// overwrite what earlier ones set, so the result depends on list order.
			if( tmpIsDrag) {
				IDaction = "ACTION_DRAG";
				for (int i = 0; i < tmpCommParts.Count; ++ i) {
					tmpLen = tmpCommParts[i].Length;

						for(int k = 0; k < this.commands_actions.Count; ++ k) {
							if( tmpCommParts.Count <= this.commands_actions[k].parts.Count ) {
								if (tmpCommParts[i] == this.commands_actions[k].parts[i].ToLower()) {
									tmpIsEq = true;
									for(int j = 0; j < i; ++j) {
										if( tmpCommParts[j] != this.commands_actions[k].parts[j].ToLower() ) {
											tmpIsEq = false;
											break;
										}
									}
									if(tmpIsEq) {
										// avanza
										IDaction = this.commands_actions[k].IDaction;

										// Element IDs are set only when the typed words reach the
										// phrase's last part; with fewer words only the action is
										// known.
										if(i == this.commands_actions[k].parts.Count-1) {
											IDlogicelement = this.commands_actions[k].IDlogEl1;
											IDlogicelementDest = this.commands_actions[k].IDlogEl2;
										}
									}
								} else if ((tmpLen < this.commands_actions[k].parts[i].Length) && (tmpCommParts[i].ToLower() == this.commands_actions[k].parts[i].Substring(0, tmpLen).ToLower())) {
						
									tmpIsEq = true;
									for(int j = 0; j < i; ++j) {
										if( tmpCommParts[j] != this.commands_actions[k].parts[j].ToLower() ) {
											tmpIsEq = false;
											break;
										}
									}
									// A partial word clears the element IDs and offers the
									// completed word as the hint.
									if(tmpIsEq) {
										IDlogicelement = string.Empty;
										IDlogicelementDest = string.Empty;
										hint = command.Substring(0, command.Length - tmpLen) + this.commands_actions[k].parts[i];
									}
								}
							}
						}
					
				}
			} else {
				
				for (int i = 0; i < tmpCommParts.Count; ++ i) {
					tmpLen = tmpCommParts[i].Length;
					
						
					for(int k = 0; k < this.commands.Count; ++ k) {
						if( tmpCommParts.Count <= this.commands[k].parts.Count ) {
							// Example: with the phrase x, a, b, typing "x a" sets only IDaction,
							// while "x a b" also sets IDlogicelement; IDlogicelementDest stays
							// empty because these phrases never carry one.
							if (tmpCommParts[i] == this.commands[k].parts[i].ToLower()) {
								tmpIsEq = true;
								for(int j = 0; j < i; ++j) {
									if( tmpCommParts[j] != this.commands[k].parts[j].ToLower() ) {
										tmpIsEq = false;
										break;
									}
								}
								if(tmpIsEq) {
									// avanza
									IDaction = this.commands[k].IDaction;
									if(i == this.commands[k].parts.Count-1) {
										IDlogicelement = this.commands[k].IDlogEl1;
										IDlogicelementDest = this.commands[k].IDlogEl2;
									}
								}
							} else if ((tmpLen < this.commands[k].parts[i].Length) && (tmpCommParts[i].ToLower() == this.commands[k].parts[i].Substring(0, tmpLen).ToLower())) {

								tmpIsEq = true;
								for(int j = 0; j < i; ++j) {
									if( tmpCommParts[j] != this.commands[k].parts[j].ToLower() ) {
										tmpIsEq = false;
										break;
									}
								}
								if(tmpIsEq) {
									// Unlike the drag branch, a partial match here also records
									// the phrase's action.
									IDaction = this.commands[k].IDaction;
									IDlogicelement = string.Empty;
									IDlogicelementDest = string.Empty;
									hint = command.Substring(0, command.Length - tmpLen) + this.commands[k].parts[i];
								}
							}
						}
					}
				}
			}

		}
		this._IDaction = IDaction;
		this._IDlogicelement = IDlogicelement;
		this._IDlogicelementDest = IDlogicelementDest;
		this._hint = hint;
		
		return;
	}


}
	
public class TextCommandLogEl {
	public List<string> logel_synonyms;

	public string currentLang = "eng";
	public string ID = string.Empty;
	public string logicelement_string = string.Empty;
	
	public TextCommandLogEl() {
		this.logel_synonyms = new List<string>();
	}

	/// <summary>
	/// Passing an empty string parses the stored logicelement_string again. Entries are trimmed but
	/// empty ones are kept, so positions still line up with the five-slot case grouping that
	/// RefreshCommands reads. For example "N, a, b" gives "a" and "b".
	/// </summary>
	public void ExtractLogElSynonyms(string logeltext = "") {
		this.logel_synonyms.Clear();

		if(logeltext != string.Empty) {
			this.logicelement_string = logeltext;
		}

		string[] splschg = this.logicelement_string.Split(',');

		// Considero solo le sinonimie da 1/in poi, lo 0 è il nome del LogicElement che non è necessario a livello di spiegazione da meior support agli utenti.
		for (int i = 1; i < splschg.Length; ++ i ) {
			string tmpSpl = splschg[i].Trim();
			this.logel_synonyms.Add(tmpSpl);
		}
	}
}

public class TextCommandLogElSyn {
	public List<string> logElemSynParts;
	public string logElemSynonymous = string.Empty;

	public TextCommandLogElSyn() {
		this.logElemSynParts = new List<string>();
	}

	/// <summary>
	/// Appends to logElemSynParts without clearing it, so a second call adds the words again; an
	/// empty argument reuses the stored string.
	/// </summary>
	public void ExtractParts(string synstr = "") {
		if(synstr != string.Empty) {
			this.logElemSynonymous = synstr;
		}

		string[] tmpSpl = this.logElemSynonymous.Split(' ');
		for(int i = 0; i < tmpSpl.Length; ++ i) {
			if(tmpSpl[i] != string.Empty) {
				this.logElemSynParts.Add(tmpSpl[i]);
			}
		}
	}
}
