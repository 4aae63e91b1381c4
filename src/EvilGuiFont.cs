/*
 * Parses a text font description into per-character metrics and texture coordinates, then looks
 * them up by letter. Parsing runs lazily on the first getBaseSize or getChar call, fills charTable
 * and sets loaded.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Glyph metrics in texture pixels, plus the four UV corners that loadFont derives from them.
/// </summary>
public class EvilGuiChar {
	public int id;
	public int x;
	public int y;
	public int width;
	public int height;
	public int xoffset;
	public int yoffset;
	public int xadvance;
	public Vector2 uv1;
	public Vector2 uv2;
	public Vector2 uv3;
	public Vector2 uv4;
	public string letter;
}

[Serializable]
public class EvilGuiFont {
	public string fontName;
	public TextAsset fontDescriptionFile;
	public Texture2D fontTexture;
	/// <summary>
	/// Not serialized, so a deserialized font starts unloaded and is parsed again on first use.
	/// </summary>
	[NonSerialized]
	public bool loaded;
	
	protected int baseSize;
	/// <summary>
	/// Added to every v coordinate, which shifts each glyph's sampled area up by 0.005 of the
	/// texture height.
	/// </summary>
	static float approxhackborder = 0.005f;
	public Dictionary<string,EvilGuiChar> charTable;
	
	
	public float getBaseSize() {
		
		if(!loaded) {
			loadFont();
		}
		
		return (float)baseSize;
	}
	
	
	public void loadFont() {
		string[] lines = fontDescriptionFile.text.Split (new char[]{'\n'});
		charTable = new Dictionary<string, EvilGuiChar> ();
		
		//info
		string[] fir = lines [0].Split (new char[]{ ' ' });
		// Finds the size= field anywhere on the first line. The second line must hold the texture
		// width and height in its fourth and fifth fields.
		baseSize = Convert.ToInt32 (Array.Find (fir, s => s.StartsWith ("size=")).Split (new char[]{ '=' }).GetValue (1));
		
		//common
		string[] sec = lines [1].Split (new char[]{ ' ' });
		int texW = Convert.ToInt32 (sec [3].Split (new char[]{ '=' }).GetValue (1));
		int texH = Convert.ToInt32 (sec [4].Split (new char[]{ '=' }).GetValue (1));
		
		
		foreach (string l in lines) {
			string[] parts = l.Split (new char[]{ ' ' });
			// Char lines are read by position: fields 1 to 8 are id, x, y, width, height, xoffset,
			// yoffset and xadvance, and field 11 is the quoted letter.
			if (parts [0] == "char") {
				EvilGuiChar chr = new EvilGuiChar ();
				chr.id = Convert.ToInt32 (parts [1].Split (new char[]{ '=' }).GetValue (1));
				chr.x = Convert.ToInt32 (parts [2].Split (new char[]{ '=' }).GetValue (1));
				chr.y = Convert.ToInt32 (parts [3].Split (new char[]{ '=' }).GetValue (1));
				chr.width = Convert.ToInt32 (parts [4].Split (new char[]{ '=' }).GetValue (1));
				chr.height = Convert.ToInt32 (parts [5].Split (new char[]{ '=' }).GetValue (1));
				chr.xoffset = Convert.ToInt32 (parts [6].Split (new char[]{ '=' }).GetValue (1));
				chr.yoffset = Convert.ToInt32 (parts [7].Split (new char[]{ '=' }).GetValue (1));
				chr.xadvance = Convert.ToInt32 (parts [8].Split (new char[]{ '=' }).GetValue (1));
				//parts[9] page 0
				//parts[10] chnl 0
				chr.letter = parts [11].Split (new char[] { '=' }, 2).GetValue (1) as string;
				
				// Strips the surrounding quotes, removes any that remain, and maps the word space
				// to a space character.
				chr.letter = chr.letter.Substring (1, chr.letter.Length - 2);
				chr.letter = chr.letter.Replace ("\"", string.Empty);
				if (chr.letter == "space") {
					chr.letter = " ";
				}
				// v is flipped because pixel rows count from the top. Example: texW = texH = 256,
				// x 16, y 32, width 8 and height 16 give uv1 (0.0625, 0.88) and uv4 (0.09375,
				// 0.8175).
				chr.uv1 = new Vector2 ((float)chr.x / texW, 1.0f - (float)chr.y / texH + approxhackborder);
				chr.uv2 = new Vector2 ((float)(chr.x + chr.width) / texW, 1.0f - (float)chr.y / texH + approxhackborder);
				chr.uv3 = new Vector2 ((float)chr.x / texW, 1.0f - (float)(chr.y + chr.height) / texH + approxhackborder);
				chr.uv4 = new Vector2 ((float)(chr.x + chr.width) / texW, 1.0f - (float)(chr.y + chr.height) / texH + approxhackborder);
				
				// Add throws on a repeated letter, so each letter may appear only once.
				charTable.Add (chr.letter, chr);
			}
		}
		loaded = true;
	}
	
	/// <summary>
	/// Falls back to "?" and then to a space; if neither exists, the last lookup throws.
	/// </summary>
	public EvilGuiChar getChar(string _char) {
		if(!loaded) {
			loadFont();
		}
		
		if(charTable.ContainsKey(_char))
			return charTable[_char];
		if(charTable.ContainsKey("?"))
			return charTable["?"];
		return charTable[" "];
	}
}
