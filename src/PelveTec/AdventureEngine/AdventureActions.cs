/*
 * Declares the adventure engine's definition types as empty subclasses: none of them adds members,
 * and each only gives command, character, inventory, item, scene and root definitions a distinct
 * type, loaded and built through AdventureElementDef. They have implicit parameterless
 * constructors, so AdventureElementDef.Create can instantiate any of them by type.
 */
using System.Xml.Serialization;
using PelveTec.AdventureEngine;
using PelveTec.Variables;
using UnityEngine;

namespace PelveTec.AdventureEngine {
	// /////////////////////////////////
	// ////  ADVENTURE COMMAND
	// /////////////////////////////////
	
	public class AdventureCommandDef : AdventureElementDef {
		
	}
	
	// SPECIALIZATION
	public class AdventureCommand_MoveToDef : AdventureElementDef {
		
	}

	public class AdventureCommand_ObserveDef : AdventureElementDef {
		
	}

	public class AdventureCommand_TalkDef : AdventureElementDef {
		
	}

	public class AdventureCommand_TakeDef : AdventureElementDef {
		
	}

	public class AdventureCommand_ChangeSceneDef : AdventureElementDef {
		
	}

	public class AdventureCommand_CrushDef : AdventureElementDef {
		
	}
	
	public class AdventureCommand_RunMiniGameDef : AdventureElementDef {
		
	}	
	
	public class AdventureCommand_UseDef : AdventureElementDef {
		
	}	
	
	public class AdventureCommand_UseOnDef : AdventureElementDef {
		
	}
	
	public class AdventureCommand_EmptyDef : AdventureElementDef {
		
	}
	
	public class AdventureCommand_OpenDef : AdventureElementDef {
		
	}
	
	public class AdventureCommand_KickDef : AdventureElementDef {
		
	}

	public class AdventureCommand_PushDef : AdventureElementDef {
		
	}

	public class AdventureCommand_AnimStopDef : AdventureElementDef {
		
	}	
	
	public class AdventureCommand_DanceDef : AdventureElementDef {
		
	}	
	
	
	// ///////////////////////////////
	public class AdventureCommandManagerDef : AdventureElementDef {
		
	}
	
	public class AdventureCharacterDef : AdventureElementDef {
		
	}
	
	public class AdventureInventoryDef : AdventureElementDef {
		
	}
	
	/// <summary>
	/// Derives from AdventureInventoryDef, so a hand definition is accepted wherever an inventory
	/// definition is expected.
	/// </summary>
	public class AdventureHandDef : AdventureInventoryDef {
		
	}
	
	public class AdventureItemDef : AdventureElementDef {
		
	}
	
	/// <summary>
	/// Derives from AdventureItemDef, so game-info definitions also count as items.
	/// </summary>
	public class AdventureGameInfoDef : AdventureItemDef {
		
	}
	
	/// <summary>
	/// Derives from AdventureSceneDef rather than directly from AdventureElementDef, so a mini-game
	/// definition is also a scene definition.
	/// </summary>
	public class AdventureMiniGameDef : AdventureSceneDef {
		
	}
	
	public class AdventureRootDef : AdventureElementDef {
		
	}
	
	public class AdventureSceneDef : AdventureElementDef {
		
	}
	
	public class AdventureUserDef : AdventureElementDef {
		
	}
}
