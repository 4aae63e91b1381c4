/*
 * The graphics mode in use: the one the player picked in the options (Fx_GfxMode, whose values
 * are "Low", "Mid" and "Hig"). current follows the option, so a change in the menu applies to
 * the next read.
 */
public static class GfxModes
{
	private static IGfxMode _current;
	private static string _currentValue;

	public static IGfxMode current
	{
		get
		{
			string value = MainMenuOptions.Self.Fx_GfxMode._selectedKeyValue.innerValue;
			if (_current == null || value != _currentValue)
			{
				_currentValue = value;
				switch (value)
				{
					case "Low":
						_current = new GfxMode_Low();
						break;
					case "Mid":
						_current = new GfxMode_Mid();
						break;
					default:
						_current = new GfxMode_Hig();
						break;
				}
			}
			return _current;
		}
	}
}
