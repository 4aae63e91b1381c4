/*
 * Fits the camera's viewport to a 4:3 area, with letterbox or pillarbox bars. When the
 * fixed-aspect flag is set, it also copies the viewport to a camera named GuiCamera and records
 * the resulting pixel size. The static offsetX and is16_9 read these values so other code can
 * place things inside the fitted area.
 */
using UnityEngine;

public class AspectRatioScript : MonoBehaviour 
{
	/// <summary>
	/// Statics start from the screen size and are replaced by the camera's pixel size in Start only
	/// when fixed aspect is enabled.
	/// </summary>
	public static int realScreenWidth = Screen.width;
	public static int realScreenHeight = -Screen.height;
	
	public static bool enableFixedAspectRation = false;
	public static int offsetX
	{
		get
		{
			if(enableFixedAspectRation)
			{
				// Half the horizontal bar width: on a 1920-wide screen fitted to 1440 pixels this
				// gives 240.
				return (Screen.width - realScreenWidth)/2;
			}
			
			return 0;	
		}
	}
	
	public static bool is16_9
	{
		get
		{
			// The threshold is 4/3 × 1.125 = 1.5, so 16:9 (≈1.78), 16:10 (1.6) and 3:2 pass, while
			// 4:3 does not.
			return ((float)(Screen.width)/(float)(Screen.height))>=(4f/3f)*1.125f;
		}
	}
	
	//*************************************************
	// PUBLIC METHODS
	//*************************************************
	void Start () 
	{
        // Window ratio divided by 4:3 decides the bars: 5:4 gives 0.9375 (letterbox, y = 0.03125),
        // and 16:9 gives ≈1.33 (pillarbox).
        float targetaspect = 4.0f / 3.0f;
		
        // determine the game window's current aspect ratio
        float windowaspect = (float)Screen.width / (float)Screen.height;

        // current viewport height should be scaled by this amount
        float scaleheight = windowaspect / targetaspect;
 		
        // if scaled height is less than current height, add letterbox
        if (scaleheight < 1.0f)
        {  
			// Full width, with the reduced height centred vertically.
			Rect rect = camera.rect;

			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			
            camera.rect = rect;
			
			if(enableFixedAspectRation)
			{
				GameObject o = GameObject.Find("GuiCamera");
				if(o != null)
				{
					o.camera.rect = rect;
				}
			}
        }
        else // add pillarbox
        {
        	// For 16:9, the width becomes 0.75 and x becomes 0.125, centring the 4:3 area.
        	float scalewidth = 1.0f / scaleheight;
 		
			Rect rect = camera.rect;

       		rect.width = scalewidth;
       		rect.height = 1.0f;
       		rect.x = (1.0f - scalewidth) / 2.0f;
       		rect.y = 0;
			
			camera.rect = rect;
			
			if(enableFixedAspectRation)
			{
				GameObject o = GameObject.Find("GuiCamera");
				if(o != null)
				{
					o.camera.rect = rect;
				}
			}
        }
		
		// The recorded pixel size is the fitted viewport size that offsetX uses.
		if(enableFixedAspectRation)
		{
			realScreenWidth = (int)camera.pixelWidth;
			realScreenHeight = (int)camera.pixelHeight;
			
			Debug.Log("**********************SW="+Screen.width +" --->RW="+realScreenWidth);
		}	
	}
	
	void Update ()
	{
		
	}
}
