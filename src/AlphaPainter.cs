/*
 * Lets the player erase or tint a texture with the mouse. Start clones the renderer's main texture
 * so painting changes only this copy, and reads the brush pixels. While the left button is held
 * and the mouse moves, Update rate-limits strokes with frequencyPaint and timePaint and calls
 * Paint. Paint raycasts onto the collider, reads the texture block under the brush, blends it by
 * the chosen PaintType and writes it back. On release it recomputes alphaPercent, which other
 * scripts poll, and IsPainting reports the last hit point and pixel color for effects.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class AlphaPainter : MonoBehaviour {
 	public Texture2D brushtex;
	Texture2D alphatex;
	Color[] b_color;
	Color[] diff_color;
	RaycastHit hitInfo;    
 	
	public float alphaPercent;
	
	Vector2 b_center;
    Vector2 b_pos;
    Vector4 uv_bound;
	
	Color _pixelColor = Color.white;
	Vector3 _brushPos = Vector3.zero;
	Vector3 _lastMousePos;
	bool _painting;
	float _tmouse;
	
	public bool EnablePaint = true;
	
	public Color colorPaint = Color.red;
	
	public enum PaintType {AlphaMul=0, AlphaAdd, AlphaSub, RGBAdd, RGBMul, None};
	public PaintType type = PaintType.AlphaAdd;
	
	public float timePaint = 0.0f;
	public float frequencyPaint = 0.0f;
	float _dtime = 0.0f;
	float _dtimePaint = 0.0f;
	
	public AudioClip audioPaint;
	
    // Use this for initialization
    void Start () {
		if(audioPaint != null){
			if (audio == null) gameObject.AddComponent<AudioSource>();
			
			audio.clip = audioPaint;
			audio.loop = true;
			audio.rolloffMode = AudioRolloffMode.Linear;
			audio.volume = ResourcesManager.Self.sfxVolume;
		}
		
        alphatex = (Texture2D)Instantiate(renderer.material.mainTexture);
        renderer.material.mainTexture = alphatex;    
		
        b_color = brushtex.GetPixels();
        b_center.x = brushtex.width * 0.5f;
        b_center.y = brushtex.height * 0.5f;
 
        // uv_bound holds the UV margins inside which the whole brush fits on the texture, e.g. a
        // 64 px brush on a 512 px texture gives x = 32 / 512 = 0.0625 and y = 0.9375.
        uv_bound.x = b_center.x / alphatex.width;
        uv_bound.y = 1 - uv_bound.x;
        uv_bound.z = b_center.y / alphatex.height;
        uv_bound.w = 1 - uv_bound.z;
		
    }
	
	public void ResetAlpha() {
		Color[] tmpColor = alphatex.GetPixels();
		for (int i = 0; i < tmpColor.Length; i++)
			tmpColor[i].a = 1f;
		
		alphatex.SetPixels(tmpColor);
        alphatex.Apply();
		
        AlphaPercent(0.1f);
	}
	
	/// <summary>
	/// Counts pixels with alpha under min_alpha and stores their share on a 0 to 100 scale, e.g.
	/// 4,700 of 5,000 pixels gives 94.
	/// </summary>
	public float AlphaPercent (float min_alpha) {
		int count = 0;
		Color[] tmpColor = alphatex.GetPixels();
        for(int i=0; i<tmpColor.Length; i++) 
            if(tmpColor[i].a < min_alpha) count ++;
		
		alphaPercent = ((float)count / (float)tmpColor.Length) * 100f;
		
		return alphaPercent;
	}
	
	/// <summary>
	/// Each blend pairs diff_color and b_color by index, which lines up because both are blocks of
	/// brushtex's width and height.
	/// </summary>
	void AlphaMul() {
		for(int i=0; i<diff_color.Length; i++) 
            diff_color[i].a *= b_color[i].a;
	}
	/// <summary>
	/// Lowers alpha by the brush's transparency: where brush alpha is 0 a pixel loses 1 alpha,
	/// where it is 1 nothing changes.
	/// </summary>
	void AlphaAdd() {
		for(int i=0; i<diff_color.Length; i++) 
            diff_color[i].a -= (1 - b_color[i].a);
	}
	void AlphaSub() {
		for(int i=0; i<diff_color.Length; i++) 
            diff_color[i].a += (1 - b_color[i].a);
	}
	void RGBMul() {
		for(int i=0; i<diff_color.Length; i++) 
		{
            // The factor (2 - brush alpha) runs from 1 to 2 before it is multiplied by colorPaint;
            // results are clamped to 0..1.
            diff_color[i].r *= (2 - b_color[i].a) * colorPaint.r;
            diff_color[i].g *= (2 - b_color[i].a) * colorPaint.g;
            diff_color[i].b *= (2 - b_color[i].a) * colorPaint.b;
			diff_color[i].r = Mathf.Clamp01(diff_color[i].r);
			diff_color[i].g = Mathf.Clamp01(diff_color[i].g);
			diff_color[i].b = Mathf.Clamp01(diff_color[i].b);
		}
	}
	void RGBAdd() {
		for(int i=0; i<diff_color.Length; i++) 
		{
            diff_color[i].r += (1 - b_color[i].a) * colorPaint.r;
            diff_color[i].g += (1 - b_color[i].a) * colorPaint.g;
            diff_color[i].b += (1 - b_color[i].a) * colorPaint.b;
            diff_color[i].a += (1 - b_color[i].a) * colorPaint.a;
			diff_color[i].r = Mathf.Clamp01(diff_color[i].r);
			diff_color[i].g = Mathf.Clamp01(diff_color[i].g);
			diff_color[i].b = Mathf.Clamp01(diff_color[i].b);
			diff_color[i].a = Mathf.Clamp01(diff_color[i].a);
		}
	}
	
	public bool IsPainting(out Vector3 brushPos, out Color pixelcolor) {
		brushPos = _brushPos;
		pixelcolor = _pixelColor;
		return _painting;
	}

   
    void Paint(Vector3 mousepos) {
        // Hits farther than 10 units away are ignored.
        if (collider.Raycast(Camera.mainCamera.ScreenPointToRay(mousepos), out hitInfo, 10)) {
        	
			// b_pos is the lower-left corner of the brush block: the hit pixel minus half the
			// brush size.
			b_pos.x = hitInfo.textureCoord.x * alphatex.width - b_center.x;
        	b_pos.y = hitInfo.textureCoord.y * alphatex.height - b_center.y;
			
			// Only hits inside uv_bound paint, so the brush block stays within the texture edges.
			if(hitInfo.textureCoord.x > uv_bound.x){
			if(hitInfo.textureCoord.x < uv_bound.y){
			if(hitInfo.textureCoord.y > uv_bound.z){
			if(hitInfo.textureCoord.y < uv_bound.w) {
				_pixelColor = alphatex.GetPixel((int)(hitInfo.textureCoord.x * alphatex.width), (int)(hitInfo.textureCoord.y * alphatex.height));
				_brushPos = hitInfo.point;
				_painting = true;
				
				if(audioPaint != null && !audio.isPlaying){
					audio.Play();
				}
				
				diff_color = alphatex.GetPixels((int)b_pos.x, (int)b_pos.y, brushtex.width, brushtex.height);
				switch(type){
				case PaintType.AlphaMul: AlphaMul(); break;
				case PaintType.AlphaAdd: AlphaAdd(); break;
				case PaintType.AlphaSub: AlphaSub(); break;
				case PaintType.RGBAdd: RGBAdd(); break;
				case PaintType.RGBMul: RGBMul(); break;
				}
				alphatex.SetPixels((int)b_pos.x, (int)b_pos.y, brushtex.width, brushtex.height, diff_color);
				alphatex.Apply();
			} } } }
        }
    }
	
	void Update () {
		if(!EnablePaint) return;
		
		if(Input.GetMouseButtonUp(0)){
			_dtime = 0.0f;
			_dtimePaint = 0.0f;
			AlphaPercent(0.1f);
			if(audioPaint != null) audio.Stop();
		}
		
		// Cleared every frame, so IsPainting is true only in frames where Paint reached a valid
		// hit.
		_painting = false;
		if(Input.GetMouseButton(0)){
			
			// A still mouse does not paint; after more than a second without movement the paint
			// sound stops.
			if(Input.mousePosition == _lastMousePos){
				_tmouse += Time.deltaTime;
				if(_tmouse > 1f) if(audioPaint != null) audio.Stop();
				return;
			}
			
			_tmouse = 0f;
			_lastMousePos = Input.mousePosition;
			_dtime += Time.deltaTime;
			_dtimePaint += Time.deltaTime;

			// frequencyPaint is the least time between strokes; 0 paints on every moving frame.
			if(_dtime < frequencyPaint) return;
			_dtime = 0.0f;

			// A non-zero timePaint caps how long one press may paint; releasing the button resets
			// the count.
			if(timePaint != 0){
				if(_dtimePaint > timePaint){
					if(audioPaint != null) audio.Stop();
					return;	
				}
			}
			
			Paint(Input.mousePosition);
		}
	}
}
