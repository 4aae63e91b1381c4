/*
 * Runs an in-game console that keeps log text in a static buffer of at most bufferLines entries
 * and sends typed commands to registered handlers. Static logging calls append to the shared lines
 * list and set changed. While the console is open and something has changed, Update rebuilds the
 * label from that list and then applies the scroll offset. Awake must run before registerCommand
 * or onCommand, because it creates the static command, help and history collections; any later
 * Awake replaces them. Tab toggles the sliding panel, PageUp, PageDown, Home and End scroll, and
 * Enter in the command line parses and dispatches a command.
 */
using System.Collections.Generic;
using UnityEngine;

using ZallaDex.InputManagemet;

/// <summary>
/// Order matters: lower values are more severe, and log(line, level) keeps a line only when level
/// &lt;= messageThresold. The names in llstring follow this same order.
/// </summary>
public enum ConsoleLogLevel
{
	Error, Warning, Info, DebugMessage
}

public class Console : MonoBehaviour {

	/// <summary>
	/// Maximum number of entries kept in lines; _log drops the oldest entry once the count passes
	/// it. An entry that contains line breaks still counts as one.
	/// </summary>
	public static int bufferLines = 300;

	public bool showConsole;
	[HideInInspector]
	public int windowId = 999;
	[HideInInspector]
	public string windowTitle = "SyderConsole";
	[HideInInspector]
	public int heightScreenPercent = 90;

	/// <summary>
	/// Shared by every console. With Info (2), Error (0), Warning (1) and Info lines are kept and
	/// DebugMessage (3) lines are dropped.
	/// </summary>
	public static ConsoleLogLevel messageThresold = ConsoleLogLevel.Info;

	/// <summary>
	/// Height of the command line box; it is also subtracted from the panel height to size the
	/// scrolling text area.
	/// </summary>
	private int textBoxH = 32;
	/// <summary>
	/// Position in commandBuffer recalled by the arrow keys. It is reset to -1 after each command,
	/// so the first Up press shows entry 0, the newest.
	/// </summary>
	private int bufferIndex = -1;

	private EvilGuiLabel label;
	private EvilGuiPanel cns;
	private EvilGuiText commandLine;

	protected int height;
	private int labH;
	/// <summary>
	/// Scroll distance from the bottom of the text: 0 shows the newest lines and label.h - labH
	/// shows the first ones. Update clamps it into that range.
	/// </summary>
	private int offsetY;

	/// <summary>
	/// Static, so lines logged from any script, or before a console exists, land in the same
	/// buffer.
	/// </summary>
	protected static List<string> lines = new List<string> ();
	/// <summary>
	/// Set on every append or clear. Update redraws only when it is true and then clears it, so the
	/// label text is rebuilt at most once per Update.
	/// </summary>
	protected static bool changed = true;
	protected static bool opened = false;
	/// <summary>
	/// Log level names indexed by the enum's integer value. They are used for display and for
	/// case-insensitive matching in commandLogLevel.
	/// </summary>
	private string[] llstring;

	public delegate void commandDelegate(string command, string param);

	/// <summary>
	/// Keyed by the exact first word of the command line; the help text for the same key is stored
	/// in helps.
	/// </summary>
	protected static Dictionary<string,commandDelegate> commands;
	protected static Dictionary<string,string> helps;
	/// <summary>
	/// Newest command at index 0; onCommand does not store a line equal to the current newest one.
	/// </summary>
	protected static List<string> commandBuffer;

	void Awake() {
		llstring = new string[] {"Error", "Warning", "Info", "DebugMessage"};

		heightScreenPercent = Mathf.Clamp(heightScreenPercent, 0, 100);
		// Integer arithmetic: with Screen.height 1080 and 90 percent, 1080*90/100 gives 972.
		height = Mathf.FloorToInt(Screen.height * heightScreenPercent / 100);
		commands = new Dictionary<string, commandDelegate> ();
		helps = new Dictionary<string, string> ();
		// Text area height is the panel minus 24 pixels and the command box: 972 - 24 - 32 = 916
		// in the example above.
		labH = height - 24 - textBoxH;
		commandBuffer = new List<string> ();

		// Without showConsole no widgets are created, so toggleConsole returns early and opened
		// stays false. Commands are still registered and lines are still collected.
		if(showConsole) {
			// Panel starts at y = -height, which is the closed position that toggleConsole eases
			// back to.
			cns = EvilGuiPanel.create("Console.BGPanel", 0, -height, Screen.width, height, null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
			cns.zorder = 1000;
			EvilGuiPanel bg = EvilGuiPanel.create("Console.BGPanel", 0, 0, Screen.width, labH + 4, cns, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
			// Clips to an area inset by 8 pixels, so text scrolled past it is not drawn.
			bg.setClipArea(8,8,Screen.width -16, labH-16);
			label = EvilGuiLabel.create("Console.Label","Console", 12,12,bg);
			commandLine = EvilGuiText.create("Console.CommandLine",string.Empty, 8, 8, cns.w-16, textBoxH, cns, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Left);
			commandLine.registerDelegate ("onPressEnter", onCommand);
			commandLine.registerDelegate ("onUpArrow", onUpArrow);
			commandLine.registerDelegate ("onDownArrow", onDownArrow);

			cns.setSkin("Evil-Console");
			bg.setSkin("Evil-Console");
			label.setSkin("Evil-Console");
			commandLine.setSkin("Evil-Console-Textbox");
		}
			
		// A second registration of any of these names is rejected by registerCommand with an error
		// line.
		registerCommand ("help", commandHelp, "Shows all available commands");
		registerCommand ("loglevel", commandLogLevel, "Shows and sets actual loglevel.\n     loglevel <Error,Warning,Info,DebugMessage>: sets log level\n     loglevel: shows current loglevel");
		registerCommand ("sysinfo", commandSysInfo, "Show system infos");
		
		registerCommand ("clear", commandClear, "Clears the console");
		registerCommand ("history", commandHistory, "Shows command history");
		registerCommand ("consoletest", commandTest, "A console loglevel test");
	}

	void Update() {
		// Uses the "All" focus, so Tab toggles the console whatever InputDirector focus is active.
		if(InputDirector.getKeyDown("All", KeyCode.Tab)) {
			toggleConsole();
		}
		if(opened) {
			if(InputDirector.getKeyDown("All", KeyCode.PageUp)) {
				upOnePage();
			}
			if(InputDirector.getKeyDown("All", KeyCode.PageDown)) {
				downOnePage();
			}
			if(InputDirector.getKeyDown("All", KeyCode.Home)) {
				firstPage();
			}
			if(InputDirector.getKeyDown("All", KeyCode.End)) {
				lastPage();
			}
			// Lines logged while the console is closed appear when it next opens, because changed
			// stays true until a redraw.
			if(changed ) {
				if(showConsole) {
					drawConsole();
				}
				changed = false;
			}
			// Scrolling applies only when the text is taller than the area. Example: label.h 1000
			// and labH 916 allow offsetY from 0 to 84; offsetY 0 sets label.y to -84 and offsetY
			// 84 sets it to 0.
			if (label.h > labH) {
				offsetY = Mathf.Clamp(offsetY, 0, label.h-labH);
				label.y = -(label.h-labH)+offsetY;
			}
		}
	}

	public void firstPage() {
		offsetY = label.h-labH;
	}

	public void lastPage() {
		offsetY = 0;
	}

	/// <summary>
	/// Moves one text-area height toward older lines; an overshoot is clamped in Update.
	/// </summary>
	public void upOnePage() {
		offsetY += labH;
	}
	
	public void downOnePage() {
		offsetY -= labH;
	}

	/// <summary>
	/// opened flips at once, while the easing callback moves the panel over its duration. A second
	/// Tab during a slide therefore starts a new ease from the current y.
	/// </summary>
	public void toggleConsole() {
		if(!showConsole)
			return;
		if(opened) {
			Easing.easeFloat((float)cns.y,(float)-height,1.0f, EasingType.InOutQuintic).setOnEasingProgressFloat(
				delegate(Easing es, float val) {
					cns.y = (int)val;
				});
			opened = false;
			commandLine.unfocus(commandLine);
		} else {
            Easing.easeFloat((float)cns.y, 0.0f, 1.0f, EasingType.InOutQuintic).setOnEasingProgressFloat(
                delegate(Easing es, float val) {
					cns.y = (int)val;
				});
			opened = true;
			commandLine.focus(commandLine);
		}
	}

	public void slideConsole(float value) {
		cns.y = Mathf.RoundToInt(value);
	}

	//log facilities

	public static void setLogLevel(ConsoleLogLevel level) {
		messageThresold = level;
	}

	/// <summary>
	/// Appends first and then trims, so the list briefly holds bufferLines + 1 entries before the
	/// oldest is removed.
	/// </summary>
	protected static void _log(string line) {
		lines.Add (line);
		changed = true;
		if(lines.Count > bufferLines) {
			lines.RemoveAt (0);
		}
	}

	/// <summary>
	/// Unfiltered: these lines ignore messageThresold, as do the title and systemInfo lines.
	/// </summary>
	public static void log(string line) {
		_log (line);
	}

	public static void log(string line, ConsoleLogLevel level) {
		if(level <= messageThresold)
			_log (line);
	}

	public static void info(string line) {
		log ("[INFO] " + line, ConsoleLogLevel.Info);
	}

	public static void warning(string line) {
		log ("[WARNING] " + line, ConsoleLogLevel.Warning);
	}

	public static void debug(string line) {
		log ("[DEBUG] " + line, ConsoleLogLevel.DebugMessage);
	}

	public static void error(string line) {
		log ("[ERROR] " + line, ConsoleLogLevel.Error);
	}

	/// <summary>
	/// Starts with a line break so the title stands apart from the previous entry.
	/// </summary>
	public static void title(string title) {
		log("\n*** " + title + " ***");
	}

	public static void systemInfo() {
		title ("System Info");
		log ("OS: " + SystemInfo.operatingSystem);
		log ("CPU: " + SystemInfo.processorCount + " core, " + SystemInfo.processorType);
		log ("Mem: " + SystemInfo.systemMemorySize + "Mb" );
		log ("Gfx: " + SystemInfo.graphicsDeviceVendor + " " + SystemInfo.graphicsDeviceVersion + " " + SystemInfo.graphicsMemorySize + "Mb");
		log ("Res: " + Screen.width + "x" + Screen.height);
	}

	/// <summary>
	/// Resets the history position and scroll so the output shows at the bottom, then splits the
	/// line at the first space. Example: "loglevel  Warning" gives cmd "loglevel" and param "
	/// Warning", and the handler trims param itself.
	/// </summary>
	public void onCommand(Vector3 _coords, EvilGuiComponent _component) {
		string line = commandLine.getText ();
		bufferIndex = -1;
		offsetY = 0;
		// Reversing, appending and reversing again puts the line at index 0. A line equal to the
		// current newest one is not stored twice.
		if(commandBuffer.Count == 0 || commandBuffer[0] != line) {
			commandBuffer.Reverse();
			commandBuffer.Add (line);
			commandBuffer.Reverse();
		}
		commandLine.setText (string.Empty);
		
		string[] pieces = line.Trim (new char[] { ' ', '\n', '\t' }).Split (new char[] { ' ' }, 2);

		string cmd = string.Empty;
		string param = string.Empty;
		if(pieces.Length > 0) {
			cmd = pieces[0];
		}
		if(pieces.Length > 1) {
			param = pieces[1];
		}
		// Matching is exact and case-sensitive; an empty line gives an empty cmd.
		if(commands.ContainsKey(cmd)) {
			commands[cmd].Invoke(cmd,param);
		} else {
			log ("ERROR: Command <" + pieces[0] + "> not found");
		}
		// Gives focus back to the command line after the handler runs, so typing can continue.
		commandLine.focus (commandLine);
	}

	/// <summary>
	/// The first registration of a name wins; later ones only log an error.
	/// </summary>
	public static void registerCommand(string command, commandDelegate cmd, string help) {
		if(commands.ContainsKey(command)) {
			log ("ERROR: Command <" + command + "> already exists");
			return;
		}
		commands[command] = cmd;
		helps[command] = help;
	}

	/// <summary>
	/// Rebuilds the whole label text from every buffered line, each followed by a line break.
	/// </summary>
	private void drawConsole() {
		string line = string.Empty;
		foreach(string l in lines) {
			line += l + "\n";
		}
		label.setText(line);
	}
	//COMMANDS
	
	public void commandHelp(string command, string param) {
		title ("Available commands");
		foreach(KeyValuePair<string,string> item in helps) {
			if(item.Value.Trim (new char[]{' ','\t'}) != string.Empty)
				log (item.Key + ":  " + item.Value);
		}
	}

	/// <summary>
	/// Reverses the newest-first history to print it oldest first, then restores the order that
	/// onUpArrow and onCommand rely on.
	/// </summary>
	public void commandHistory(string command, string param) {
		title ("History");
		commandBuffer.Reverse();
		foreach(string c in commandBuffer) {
			log (c);
		}
		commandBuffer.Reverse();
	}

	public void commandSysInfo(string command, string param) {
		systemInfo();
	}

	/// <summary>
	/// Setting changed makes the next Update while open redraw an empty label.
	/// </summary>
	public void commandClear(string command, string param) {
		lines.Clear ();
		offsetY = 0;
		changed = true;
	}

	/// <summary>
	/// Logs each severity under each threshold in turn and leaves messageThresold at DebugMessage
	/// afterwards.
	/// </summary>
	public void commandTest(string command, string param) {
		title ("CONSOLE LOGLEVEL TEST");
		setLogLevel (ConsoleLogLevel.Error);
		error ("ERROR CONSOLE LINE");
		warning ("WARNING CONSOLE LINE");
		info ("INFO CONSOLE LINE");
		debug ("DEBUG CONSOLE LINE");
		log ("You should see only ERROR line\n\n");
		setLogLevel (ConsoleLogLevel.Warning);
		error ("ERROR CONSOLE LINE");
		warning ("WARNING CONSOLE LINE");
		info ("INFO CONSOLE LINE");
		debug ("DEBUG CONSOLE LINE");
		log ("You should see only ERROR, WARNING line\n\n");
		setLogLevel (ConsoleLogLevel.Info);
		error ("ERROR CONSOLE LINE");
		warning ("WARNING CONSOLE LINE");
		info ("INFO CONSOLE LINE");
		debug ("DEBUG CONSOLE LINE");
		log ("You should see only ERROR, WARNING, INFO line\n\n");
		setLogLevel (ConsoleLogLevel.DebugMessage);
		error ("ERROR CONSOLE LINE");
		warning ("WARNING CONSOLE LINE");
		info ("INFO CONSOLE LINE");
		debug ("DEBUG CONSOLE LINE");
		log ("You should see ERROR, WARNING, INFO, DEBUG line\n\n");
		log ("\nEND OF TEST\n");
	}

	/// <summary>
	/// Without a parameter, prints the current level. Otherwise it compares the trimmed parameter
	/// case-insensitively with each llstring name and sets the threshold to the matching index, so
	/// "warning" selects Warning.
	/// </summary>
	public void commandLogLevel(string command, string param) {

		if (param.Trim(new char[]{ ' ', '\t' }) == string.Empty) {
			log ("Actual log level: " + ((string)llstring[(int)messageThresold]));
			return;
		}
		
		bool found = false;
		
		for(int i=0; i<llstring.Length; i++) {
			if(llstring[i].ToLower() == param.Trim(new char[]{' ','\t'}).ToLower() ) {
				found = true;
				messageThresold = (ConsoleLogLevel)i;
				log ("Log level set to: " + llstring[i]);
			}
		}
		if(!found) {
			error ("Loglevel not found");
		}
	}

	/// <summary>
	/// Moves toward older history: from -1 the first press gives 0, the newest entry, and further
	/// presses stop at the oldest entry.
	/// </summary>
	public void onUpArrow(Vector3 _coords, EvilGuiComponent _component) {
		bufferIndex = Mathf.Clamp ( bufferIndex += 1, 0, commandBuffer.Count - 1);
		if(commandBuffer.Count > 0)
			commandLine.setText (commandBuffer[bufferIndex]);
	}

	/// <summary>
	/// Moves toward newer history and stops at index 0.
	/// </summary>
	public void onDownArrow(Vector3 _coords, EvilGuiComponent _component) {
		bufferIndex = Mathf.Clamp ( bufferIndex -= 1, 0, commandBuffer.Count - 1);
		if(commandBuffer.Count > 0)
			commandLine.setText (commandBuffer[bufferIndex]);

	}
	//END COMMANDS
}
