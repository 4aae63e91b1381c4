/*
 * Fills the attached TextMesh with a random localized loading hint when the object wakes, wrapped
 * at about 80 characters per line.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using PelveTec.AdventureEngine.UIs.PC;
using System.Text;

public class HintRandomScript : MonoBehaviour {
	
	void Awake() {
		if( GUIGadget.IsSmall()) {
			this.RandomHint();
		} else {
			this.RandomHint();
		}
	}

	protected void RandomHint() {
		// Random.Range with int arguments excludes the upper bound, so the keys run from
		// loading_hint_0 to loading_hint_10; each call divides the scale by 1.3.
		this.GetComponent<TextMesh>().text = this.WordWrap(ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(),"loading_hint_" + Random.Range(0,11) ), 80);
		this.transform.localScale /= 1.3f;
    }
	
	protected void RandomHintPCONLY() {
		this.GetComponent<TextMesh>().text = this.WordWrap(ResourcesManager.Self.GetText(LanguageModes.GetTextLangID(),"loading_hint_pc_" + Random.Range(0,4) ), 80);
		this.transform.localScale /= 1.3f;
    }

    protected void VoidText()
    {
         this.GetComponent<TextMesh>().text = string.Empty;
    }
	
	/// <summary>
	/// Newlines in the input become spaces. Once more than max characters have been counted on a
	/// line, the next space, period, tab, comma or semicolon is kept and followed by a break. With
	/// max 3, "ab cd, ef" becomes "ab cd," then a break, then " ef".
	/// </summary>
	protected string WordWrap(string inStr, int max) {
		StringBuilder output = new StringBuilder();
		bool splittable = false;
		int chars = 0;
		char curChar;
		
		string str = inStr;
		for (int i = 0; i < str.Length; ++i) {
			curChar = str[i];
			if (curChar == '\n' || curChar == '\r') {
				output.Append(" ");
			} else {
				output.Append(curChar);
				
				if (chars > max) {
					splittable = true;
				}
				
				if (curChar == ' ' || curChar == '.' || curChar == '\t' || curChar == ',' || curChar == ';') {
					if (splittable) {
						output.Append('\n').Append('\r');
						chars = 0;
						splittable = false;
					}
				}
				chars++;
			}
		}
		
		return output.ToString();
	}
		
}
