/*
 * Lays dialogue text out as one GUI label per wrapped line and animates those labels with timed
 * easings. The Bottom, Top, TopLeft and BottomLeft entry points first write the shared static
 * settings (anchor side, alignment, skin, fade flag, draw and measure scales, wrap width) and then
 * call one of the builders, which read them. The settings persist between calls, so a builder
 * called directly uses whatever the last entry point left. Each builder measures text with a
 * scratch label, splits it with wordWrap, then creates labels and schedules easings in the group
 * named by GUIID. StandardTextFadeOut later cancels that group and fades the labels out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PelveTec.AdventureEngine
{
	public class AdventureUIUtils
	{
		private static bool top = false;

		private static bool left = false;

		private static string skin = "TalkLabel";

		private static bool fade = true;

		private static float scale = 1f;

		private static float scaletest = 1f;

		/// <summary>
		/// Evaluated when the class is first used, so Camera.main must exist by then; each entry
		/// point recomputes it before laying text out.
		/// </summary>
		private static float width = (float)Camera.main.pixelWidth + 64f;

		/// <summary>
		/// Sums each character's glyph width times fontScale plus the skin's kerning, and breaks
		/// only on a whitespace character once the running width has passed maxWidth, or on a
		/// newline. The breaking space stays at the end of the previous line, a word longer than
		/// maxWidth is never split, and a newline also adds an empty entry. The remainder is always
		/// added, so empty input yields one empty string. Example with every glyph 3 wide and
		/// maxWidth 10: "abcd ef" passes 10 at 'd' but breaks at the space (15), giving "abcd " and
		/// "ef".
		/// </summary>
		public static List<string> wordWrap(EvilGuiLabel label, string inString, int maxWidth)
		{
			int num = 0;
			List<string> list = new List<string>();
			string text = string.Empty;
			for (int i = 0; i < inString.Length; i++)
			{
				string text2 = string.Empty + inString[i];
				num += (int)(label.font.getChar(text2).width * label.fontScale + label.skin.textKerning);
				
				if (text2 != "\n") {
					text += text2;
				}

				if (num > maxWidth || text2 == "\n")
				{
					// Overflow on a non-space character is ignored here, so the line keeps growing
					// until the next space or newline.
					if (text2.Trim() == string.Empty){
						list.Add(text);

						if (text2 == "\n"){
							list.Add(string.Empty);
						}

						text = string.Empty;
						num = 0;
					}
				}

			}
			
			list.Add(text);
			
			return list;
		}

		/// <summary>
		/// Unlike wordWrap this adds no kerning, so it reports a slightly narrower width for the
		/// same text; empty input gives 0.
		/// </summary>
		public static float GetLabelStringWidth(EvilGuiLabel label, string inString)
		{
			float num = 0f;
			for (int i = 0; i < inString.Length; i++)
			{
				string text = string.Empty + inString[i];
				num += label.font.getChar(text).width * label.fontScale;
			}
			return num;
		}



		/// <summary>
		/// Each line gets its own label, is revealed one step apart and fades out three steps after
		/// its reveal, while every label drifts along z so rows scroll past. The fade flag is not
		/// read here.
		/// </summary>
		public static List<EvilGuiLabel> StandardFullWidthLabelMultiline(string GUIID, Vector3 pos, string text, float time = 0f, int rowHoverride = 24)
		{
			List<EvilGuiLabel> list = new List<EvilGuiLabel>();

			EvilGuiLabel label = EvilGuiLabel.create(GUIID + "." + GUIID + "TalkTestLabel", string.Empty, 0, 0);
			label.setSkin(skin);
			label.setFontScale(scaletest);
			List<string> list2 = AdventureUIUtils.wordWrap(label, text, (int)width);

			int extracharas = 3;
			int num = rowHoverride;

			// wordWrap always returns at least one line, so step never divides by zero. Example: 4
			// lines and no time give time 20 and step 5.
			if (time <= 0f) time = list2.Count * 5;
			float step = time/(float)list2.Count;
			float deltaY = (float)num/step;

			// The 3D offset of one row; dividing its z by step moves each label one row's depth
			// per step. deltaY is only logged.
			Vector3 posEnd = label.Map2D(0, num) - label.Map2D(0, 0);
			float deltaZ = posEnd.z;

			float speed3D = deltaZ/step; 

			Debug.Log(time+" | "+step+" | " + deltaY+" | "+deltaZ);

			int num2 = 0;
			foreach (string str in list2)
			{
				int num3 = (AdventureUIUtils.top) ? ((int)pos.y + num2 * num) : ((int)pos.y + num2 * num - 10);

				if (!AdventureUIUtils.top)  {
					num3 += 1*num;
				}else{
					num3 += num;
				}


				EvilGuiLabel _label = EvilGuiLabel.create(GUIID + "." + GUIID + "TalkMainLabel" + num2, string.Empty, (int)pos.x - AspectRatioScript.offsetX, num3, null, EvilGuiComponent.Align.Middle, (!AdventureUIUtils.left) ? EvilGuiComponent.Align.Right : EvilGuiComponent.Align.Left);
				_label.setSkin(AdventureUIUtils.skin);
				_label.zorder = (int)pos.z;
				_label.setText(str);
				_label.setFontScale(AdventureUIUtils.scale);
				_label.floatY = _label.y;
				_label.setColor(new Color(1f, 1f, 1f, 0f));

				// Runs for the whole display time, translating every frame; the null check stops
				// the closure once the label has been destroyed.
				Easing.easeFloat(0, time, time, EasingType.Linear, GUIID).setOnEasingProgressFloat((Easing easing, float val) =>{
					if (_label != null){
						_label.gameObject.transform.Translate(0, 0, speed3D*Time.deltaTime);
					}
				});

				Easing.easeFloat(0, 1, step*num2, EasingType.Linear, GUIID).setOnEasingComplete(delegate{
					Easing.easeFloat(0f, 1f, 2f, EasingType.InOutCubic, GUIID).setOnEasingProgressFloat(delegate(Easing es, float val){
						if (_label != null){
							_label.setColor(new Color(1f, 1f, 1f, val));
						}
					});
				});


				Easing.easeFloat(0, 1, step*(num2+extracharas), EasingType.Linear, GUIID).setOnEasingComplete(delegate{
					Easing.easeFloat(1f, 0f, 2f, EasingType.InOutCubic, GUIID).setOnEasingProgressFloat(delegate(Easing es, float val){
						if (_label != null){
							_label.setColor(new Color(1f, 1f, 1f, val));
						}
					});
				});

				list.Add(_label);
				num2++;
			}

			PelveTec.Accessibiliy.AccessibilityManager.Active = false;
			// The component is added to the measuring label and destroyed at once.
			GameObject.Destroy(label.gameObject.AddComponent<AccessibileSelectableDialogue>());
			return list;
		}

		public static List<EvilGuiLabel> StandardFullWidthLabelMultilineOLD(string GUIID, Vector3 pos, string text, float time = 0f, int rowHoverride = 24)
		{
			List<EvilGuiLabel> list = new List<EvilGuiLabel>();
			EvilGuiLabel label = EvilGuiLabel.create(GUIID + "." + GUIID + "TalkTestLabel", string.Empty, 0, 0);
			label.setSkin(skin);
			label.setFontScale(scaletest);
			List<string> texts = AdventureUIUtils.wordWrap(label, text, (int)width);
			
			// Lines revealed per second: line i starts fading in after i/num seconds.
			float num = 0.33f;
			if (time<=0) num = 0.4f;
			
			float maxRows = 3.0f;
			int num2 = rowHoverride;
			// Computed before the small-screen override below, so it always uses the 0.33 or 0.4
			// rate. Example: 5 lines and no time give 25 - 12.5 - 3 = 9.5 seconds between fade-in
			// and fade-out.
			float waitTime = time - texts.Count/num - maxRows;

			int num3 = 0;

			float speed = 11f;
			if (time <= 0){
				time = texts.Count * 5;
				waitTime = time - texts.Count/num - maxRows;
				speed = 16;
			}
			
			if (PelveTec.AdventureEngine.UIs.PC.GUIGadget.IsSmall()){
				if (texts.Count<=maxRows){
					num = 1.0f;
				}else if (texts.Count<6){
					num = 0.5f;
					speed = 20;
				}else{
					num = 0.4f;
					speed = 30;
				}
			}

			Debug.Log(time+" | "+speed+" | "+num);
			foreach (string str in texts)
			{

				int rowsShow = (int)Mathf.Clamp(texts.Count, 0, maxRows);
				// On the bottom, lines stack upward from pos.y using at most three rows of offset;
				// when there are more than three lines everything shifts down one row.
				int num4 = (AdventureUIUtils.top) ? ((int)pos.y + num3 * num2) : ((int)pos.y - (rowsShow-num3) * num2);

				if (texts.Count>maxRows){
					if (!AdventureUIUtils.top)  {
						num4 += 1*num2;
					}else{
						num4 += num2;
					}
				}

				EvilGuiLabel _label = EvilGuiLabel.create(GUIID + "." + GUIID + "TalkMainLabel" + num3, string.Empty, (int)pos.x - AspectRatioScript.offsetX, num4, null, EvilGuiComponent.Align.Middle, (!AdventureUIUtils.left) ? EvilGuiComponent.Align.Right : EvilGuiComponent.Align.Left);
				_label.setSkin(AdventureUIUtils.skin);
				_label.zorder = (int)pos.z;
				_label.setText(str);
				_label.setFontScale(AdventureUIUtils.scale);

				if (AdventureUIUtils.fade)
				{
					_label.setColor(new Color(1f, 1f, 1f, 0f));
					
					Easing.easeFloat(0, 1, num3 / num, EasingType.Linear, GUIID).setOnEasingComplete(delegate{
						Easing.easeFloat(0f, 1f, 2f, EasingType.InOutCubic, GUIID).setOnEasingProgressFloat(delegate(Easing es, float val){
							if (_label != null){
								_label.setColor(new Color(1f, 1f, 1f, val));
							}
						}).setOnEasingComplete(delegate{


							Easing.easeFloat(0, 1, waitTime, EasingType.Linear, GUIID).setOnEasingComplete(delegate{
							
								// Lines fade out and scroll only when the text has more than three
								// rows; shorter text stays visible until faded out elsewhere.
								if (texts.Count>maxRows){

									Easing.easeFloat(1f, 0f, 2f, EasingType.InOutCubic, GUIID).setOnEasingProgressFloat(delegate(Easing es, float val){
										if (_label != null){
											_label.setColor(new Color(1f, 1f, 1f, val));
										}
									});
								}
							});
						});
					});


					if (texts.Count>maxRows){
						Debug.Log("*****");
						Easing.easeFloat(0, time, time, EasingType.Linear, GUIID).setOnEasingProgressFloat((Easing easing, float val) =>{

							if (_label != null){
								_label.gameObject.transform.Translate(0, 0, speed*Time.deltaTime);
							}
						});
					}
				}
				else{ 
					_label.setColor(new Color(1f, 1f, 1f, 1f));
				}
				
				list.Add(_label);
				num3++;
			}

			PelveTec.Accessibiliy.AccessibilityManager.Active = false;
			GameObject.Destroy(label.gameObject.AddComponent<AccessibileSelectableDialogue>());
			return list;
		}

		/// <summary>
		/// Measuring and drawing use the same scale, 1.75 on big screens with 35-pixel rows,
		/// otherwise 1 with 24.
		/// </summary>
		public static List<EvilGuiLabel> StandardFullWidthLabelMultilineBottom(string GUIID, Vector3 pos, string text, float time = 0f)
		{
			AdventureUIUtils.top = false;
			AdventureUIUtils.left = false;
			AdventureUIUtils.skin = "TalkLabel" + PelveTec.AdventureEngine.UIs.PC.GUIGadget.GetSmallSuffix();
			AdventureUIUtils.fade = true;
			float num = (!PelveTec.AdventureEngine.UIs.PC.GUIGadget.IsBig()) ? 1f : 1.75f;
			AdventureUIUtils.scaletest = num;
			AdventureUIUtils.scale = num;
			AdventureUIUtils.width = (float)Camera.main.pixelWidth + 64f;
			return AdventureUIUtils.StandardFullWidthLabelMultiline(GUIID, pos, text, time, (!PelveTec.AdventureEngine.UIs.PC.GUIGadget.IsBig()) ? 24 : 35);
		}

		public static List<EvilGuiLabel> StandardFullWidthLabelMultilineTop(string GUIID, Vector3 pos, string text, float time = 0f)
		{
			AdventureUIUtils.top = true;
			AdventureUIUtils.left = false;
			AdventureUIUtils.skin = "TalkLabel" + PelveTec.AdventureEngine.UIs.PC.GUIGadget.GetSmallSuffix();
			AdventureUIUtils.fade = true;
			float num = (!PelveTec.AdventureEngine.UIs.PC.GUIGadget.IsBig()) ? 1f : 1.75f;
			AdventureUIUtils.scaletest = num;
			AdventureUIUtils.scale = num;
			AdventureUIUtils.width = (float)Camera.main.pixelWidth + 64f;
			return AdventureUIUtils.StandardFullWidthLabelMultiline(GUIID, pos, text, time, (!PelveTec.AdventureEngine.UIs.PC.GUIGadget.IsBig()) ? 24 : 35);
		}

		public static List<EvilGuiLabel> StandardFullWidthLabelMultilineTopLeft(string GUIID, Vector3 pos, string text, float time = 0f)
		{
			AdventureUIUtils.top = true;
			AdventureUIUtils.left = true;
			AdventureUIUtils.skin = "TalkLabelLeft" + PelveTec.AdventureEngine.UIs.PC.GUIGadget.GetSmallSuffix();
			AdventureUIUtils.fade = false;
			AdventureUIUtils.scale = 0.75f;
			// Text is measured at 1 or 1.75 but drawn at 0.75, so the drawn lines come out
			// narrower than the wrap width.
			AdventureUIUtils.scaletest = ((!PelveTec.AdventureEngine.UIs.PC.GUIGadget.IsBig()) ? 1f : 1.75f);
			AdventureUIUtils.width = (float)Camera.main.pixelWidth + 300f;
			return AdventureUIUtils.StandardFullWidthLabelMultiline(GUIID, pos, text, time, 24);
		}

		public static List<EvilGuiLabel> StandardFullWidthLabelMultilineBottomLeft(string GUIID, Vector3 pos, string text, float time = 0f)
		{
			AdventureUIUtils.top = false;
			AdventureUIUtils.left = false;
			AdventureUIUtils.skin = "TalkLabelLeft" + PelveTec.AdventureEngine.UIs.PC.GUIGadget.GetSmallSuffix();
			AdventureUIUtils.fade = true;
			AdventureUIUtils.scale = (AdventureUIUtils.scaletest = 1f);
			pos = new Vector3(pos.x + 10f, pos.y, pos.z);
			AdventureUIUtils.width = (float)Camera.main.pixelWidth + 300f;
			List<EvilGuiLabel> result = AdventureUIUtils.StandardFullWidthLabelMultilineDislessia(GUIID, pos, text, time, 30);
			// Backing panel height: 30 pixels per line, clamped to 1–25 lines, plus 80. Example: 4
			// lines give 200; 6 lines give 260, which exceeds the 256-pixel panel and adds a
			// 6-pixel strip at the screen bottom.
			int num = Mathf.Clamp(result.Count, 1, 25) * 30 + 80;
			
			EvilGuiPanel.create(GUIID + ".DislessiaPanel", 0, Screen.height - num, Screen.width, 256).setSkin("DislessiaPanel");
			if (num > 256){
				EvilGuiPanel.create(GUIID + ".DislessiaPanel1", 0, Screen.height - (num - 256 + 2), Screen.width, num - 256 + 2).setSkin("DislessiaPanel1");
			}

			return result;
		}

		/// <summary>
		/// Same layout as the other builders but without movement or fade-out: lines only fade in,
		/// staggered by i/num seconds.
		/// </summary>
		public static List<EvilGuiLabel> StandardFullWidthLabelMultilineDislessia(string GUIID, Vector3 pos, string text, float time = 0f, int rowHoverride = 24)
		{
			List<EvilGuiLabel> list = new List<EvilGuiLabel>();
			EvilGuiLabel label = EvilGuiLabel.create(GUIID + "." + GUIID + "TalkTestLabel", string.Empty, 0, 0);
			label.setSkin(AdventureUIUtils.skin);
			label.setFontScale(AdventureUIUtils.scaletest);
			List<string> list2 = AdventureUIUtils.wordWrap(label, text, (int)AdventureUIUtils.width);
			float num = 0.33f;
			if (time <= 0f)
			{
				num = 0.4f;
			}
			float maxRows = 3f;
			int num2 = rowHoverride;
			int num4 = 0;

			foreach (string str in list2)
			{
				int num6 = (AdventureUIUtils.top) ? ((int)pos.y + num4 * num2) : ((int)pos.y + num4 * num2 - list2.Count * num2);

				if (list2.Count>maxRows){
					if (!AdventureUIUtils.top)  {
						num6 += 1*num2;
					}else{
						num6 += num2;
					}
				}

				EvilGuiLabel _label = EvilGuiLabel.create(GUIID + "." + GUIID + "TalkMainLabel" + num4, string.Empty, (int)pos.x - AspectRatioScript.offsetX, num6, null, EvilGuiComponent.Align.Middle, (!AdventureUIUtils.left) ? EvilGuiComponent.Align.Right : EvilGuiComponent.Align.Left);
				_label.setSkin(AdventureUIUtils.skin);
				_label.zorder = (int)pos.z;
				_label.setText(str);
				_label.setFontScale(AdventureUIUtils.scale);
				if (AdventureUIUtils.fade)
				{
					_label.setColor(new Color(1f, 1f, 1f, 0f));
					Easing.easeFloat(0, 1, num4 / num, EasingType.Linear, GUIID).setOnEasingComplete(delegate{
						Easing.easeFloat(0f, 1f, 2f, EasingType.InOutCubic, GUIID).setOnEasingProgressFloat(delegate(Easing es, float val){
							if (_label != null){
								_label.setColor(new Color(1f, 1f, 1f, val));
							}
						});
					});
				}
				else
				{
					_label.setColor(new Color(1f, 1f, 1f, 1f));
				}
				list.Add(_label);
				num4++;
			}
			PelveTec.Accessibiliy.AccessibilityManager.Active = false;
			GameObject.Destroy(label.gameObject.AddComponent<AccessibileSelectableDialogue>());
			return list;
		}

		public static void StandardTextFadeOut(List<EvilGuiLabel> labels, string GUIID)
		{
			if (labels == null)
			{
				return;
			}
			// Cancels the pending reveal, fade-out and movement easings first so they cannot
			// override the fade below; the new easings have no group.
			EasingManager.removeEasingGroup(GUIID);
			for (int i = 0; i < labels.Count; i++)
			{
				
				EvilGuiLabel label = labels[i];
				try
				{
					if (label != null)
					{
						// Fades from the label's current alpha to 0 in half a second; an exception
						// for one label is swallowed so the rest still fade.
						Easing.easeFloat(label.renderer.material.color.a, 0f, 0.5f, EasingType.Linear).setOnEasingProgressFloat(delegate(Easing es, float val)
						{
							if (label != null)
							{
								label.setColor(new Color(1f, 1f, 1f, val));
							}
						});
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
