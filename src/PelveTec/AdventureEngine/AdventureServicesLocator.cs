/*
 * Builds the logic, view and UI objects for an Adventure. The concrete type is chosen from static
 * enum settings and created through its public parameterless constructor by reflection. Every enum
 * value currently maps to a single type, because each switch's default matches its one case. Each
 * object gets its parentAdventure before being returned. Only GetUI does further setup by loading
 * custom components; initializing logic and view is left to callers such as
 * Adventure.CreateLogicFromDef.
 */
using System;

using PelveTec.AdventureEngine.UIs.PC;
using PelveTec.AdventureEngine.ViewModes.Default;

namespace PelveTec.AdventureEngine
{
	public class AdventureServicesLocator
	{
		public static ViewImplementations viewImplementation = ViewImplementations.DEFAULT;
		public static UIImplementation uiImplementation = UIImplementation.PC;
		
		public static LogicImplementations logicImplementation = LogicImplementations.DEFAULT;
		
		public static T GetLogic<T>(Adventure adventureInstance) where T : IAdventureLogic
		{
			Type type;
			switch(logicImplementation)
			{
				case LogicImplementations.DEFAULT: type = typeof(AdventureLogic);break;
				default : type = typeof(AdventureLogic);break;
			}
			// If the chosen type lacks a public parameterless constructor, GetConstructor returns
			// null and Invoke throws. A type not implementing T fails the cast.
			T t = (T)type.GetConstructor(Type.EmptyTypes).Invoke(new object[]{});
			t.parentAdventure = adventureInstance;
			return t;
		}
		
		public static T GetView<T>(Adventure adventureInstance) where T : IAdventureView
		{
			Type type;
			switch(viewImplementation)
			{
				case ViewImplementations.DEFAULT : type = typeof(PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default);break;
				default : type = typeof(PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default);break;
			}
			T t = (T)type.GetConstructor(Type.EmptyTypes).Invoke(new object[]{});
			t.parentAdventure = adventureInstance;
			return t;
		}
		
		public static T GetUI<T>(Adventure adventureInstance) where T : IAdventureUI
		{
			Type type;
			switch(uiImplementation)
			{
				case UIImplementation.PC : type = typeof(PelveTec.AdventureEngine.UIs.PC.AdventureUI_PC);break;
				default : type = typeof(PelveTec.AdventureEngine.UIs.PC.AdventureUI_PC);break;
			}
			T t = (T)type.GetConstructor(Type.EmptyTypes).Invoke(new object[]{});
			t.parentAdventure = adventureInstance;
			t.LoadCustomComponents();
			return t;
		}
	}
}
