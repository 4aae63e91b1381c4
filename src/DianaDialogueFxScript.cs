/*
 * Runs camera post effects for a dialogue scene, with each public method as one step triggered
 * from outside. The steps fade vignette and motion blur in and out, shift the red color curve
 * while zombie figures appear, flash sun shafts, and reset the near clip plane after a delay. The
 * component fields are shared between steps, so StopZombie relies on mblur having been set by an
 * earlier step. Callbacks null-check components that another step may already have destroyed.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
public class DianaDialogueFxScript : MonoBehaviour
{	
	Vignetting vignetting;
	MotionBlur mblur;
	ColorCorrectionCurves cc;
	SunShafts lightshaft;
	
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}	

	public void DianaFirstSentence(){
		GameObject.Find ("CameraArea1").camera.near=0.1f;
		Adventure.current.logic.GetElementByID("CHARACTER_FrateGen1").ChangeState("AWAY");
		Adventure.current.logic.GetElementByID("CHARACTER_FrateGen2").ChangeState("AWAY");
		
		vignetting = gameObject.GetComponent<Vignetting>();
		if (vignetting == null){vignetting = gameObject.AddComponent<Vignetting>();}
		vignetting.enabled=true;
		
		mblur = gameObject.GetComponent<MotionBlur>();
		if (mblur == null){mblur = gameObject.AddComponent<MotionBlur>();}
		mblur.enabled=true;
		
		// At val 1 the vignette intensity and spread reach 4, its blur reaches 1 and motion blur
		// reaches 0.9; StopFx eases these same factors back down to zero.
		Easing.easeFloat(0,1,2,EasingType.InOutCubic).setOnEasingProgressFloat(delegate(Easing es,float val){
			vignetting.blur=val*1;
			vignetting.blurSpread=val*4;
			vignetting.intensity=val*4;
			mblur.blurAmount=val*0.9f;
		});
		
	}
	
	public void ShowZombie(){
		
		mblur = gameObject.GetComponent<MotionBlur>();
		if (mblur == null){mblur = gameObject.AddComponent<MotionBlur>();}
		mblur.enabled=true;
		mblur.extraBlur=true;
		
		cc = gameObject.GetComponent<ColorCorrectionCurves>();
		// Removing any earlier curves component makes the new one start from the identity curves
		// set below instead of a leftover state.
		if (cc!=null){DestroyImmediate(cc);}
		cc = gameObject.AddComponent<ColorCorrectionCurves>();
		
		Keyframe[] redkeyTarget = new Keyframe[]{new Keyframe(0,-0.8f),new Keyframe(0.5f,0.5f),new Keyframe(1,1.2f)};
		Keyframe[] redkey = new Keyframe[]{new Keyframe(0,0),new Keyframe(0.5f,0.5f),new Keyframe(1,1f)};
		
		cc.zCurve = AnimationCurve.Linear(0,0,1,1);
		cc.redChannel = AnimationCurve.Linear(0,0,1,1);
		cc.greenChannel = AnimationCurve.Linear(0,0,1,1);
		cc.blueChannel = AnimationCurve.Linear(0,0,1,1);
		cc.depthRedChannel = cc.depthGreenChannel = cc.depthBlueChannel = AnimationCurve.Linear(0,0,1,1);
		
		cc.colorCorrectionCurvesShader = Shader.Find("Hidden/ColorCorrectionCurves");
		cc.colorCorrectionSelectiveShader = Shader.Find("Hidden/ColorCorrectionSelective");
		cc.simpleColorCorrectionCurvesShader = Shader.Find("Hidden/ColorCorrectionCurvesSimple");

		// Each step moves the red end keys and the middle tangent by 1/valA of the remaining gap
		// toward redkeyTarget: at valA 10, key 0 moves from 0 by (-0.8-0)/10 = -0.08, and a step
		// at valA 1 lands exactly on the target. The ZOMBIE tag lets StopZombie cancel this
		// easing.
		Easing.easeFloat(10,1,10,EasingType.InQuadratic,"ZOMBIE").setOnEasingProgressFloat(delegate(Easing esA,float valA){
			cc.redChannel=new AnimationCurve(redkey);
			redkey[0].value+=(redkeyTarget[0].value-redkey[0].value)/valA;
			redkey[2].value+=(redkeyTarget[2].value-redkey[2].value)/valA;
			redkey[1].inTangent+=(4.537856f-redkey[1].inTangent)/valA;
			redkey[1].outTangent=redkey[1].inTangent;
			cc.UpdateParameters();	
					
		});
		
		// Shows zombie0, zombie1 and so on as the value passes each whole number; the callback
		// repeats many times per index, so the enabled check starts each fade-in only once.
		Easing.easeFloat(0,10,10,EasingType.InQuadratic,"ZOMBIE").setOnEasingProgressFloat(delegate(Easing es,float val){
		
			int i = Mathf.FloorToInt(val);
			GameObject zombie = GameObject.Find("zombie"+i);
			if (zombie == null){return;}
			if (!zombie.renderer.enabled){
				zombie.renderer.enabled=true;
				Easing.easeFloat(0,0.45f,2,EasingType.Linear).setOnEasingProgressFloat(delegate(Easing es1,float val1){
					if (zombie!=null){zombie.renderer.material.SetColor("_TintColor",new Color (1,1,1,val1));}
				});
			}
		});
	}
	
	public void StopZombie(){
		
		mblur.extraBlur = false;
		EasingManager.removeEasingGroup("ZOMBIE");
		
		GameObject zombieG = GameObject.Find ("Zombie");
		foreach (Transform t in zombieG.transform){
			t.renderer.enabled = false;
		}
		
		Keyframe[] redkey = new Keyframe[]{new Keyframe(0,-0.8f),new Keyframe(0.5f,0.5f),new Keyframe(1,1.2f)};
		
		cc = gameObject.GetComponent<ColorCorrectionCurves>();
		// Eases the red keys back toward the green channel's two linear keys, moving key 0 from
		// -0.8 toward 0 and key 2 from 1.2 toward 1; the easing is tagged ZOMBIE, so removing that
		// group again would stop it.
		Easing.easeFloat(10,1,10,EasingType.InQuadratic,"ZOMBIE").setOnEasingProgressFloat(delegate(Easing esA,float valA){
			if (cc!=null){
				cc.redChannel=new AnimationCurve(redkey);
				redkey[0].value+=(cc.greenChannel[0].value-redkey[0].value)/valA;
				redkey[2].value+=(cc.greenChannel[1].value-redkey[2].value)/valA;
				redkey[1].tangentMode = 2;
				cc.UpdateParameters();	
			}
		});
		
		
		

		
	}
	
	
	/// <summary>
	/// Fetches or adds the two components so the reverse fade has targets, then destroys both once
	/// the fade completes.
	/// </summary>
	public void StopFx(){
				
		Destroy(cc);
		
		vignetting = gameObject.GetComponent<Vignetting>();
		if (vignetting == null){vignetting = gameObject.AddComponent<Vignetting>();}
		vignetting.enabled=true;
		
		mblur = gameObject.GetComponent<MotionBlur>();
		if (mblur == null){mblur = gameObject.AddComponent<MotionBlur>();}
		mblur.enabled=true;
		mblur.extraBlur = false;
		
		Easing.easeFloat(1,0,3,EasingType.Linear).setOnEasingProgressFloat(delegate(Easing es,float val){
			if (mblur!=null){mblur.blurAmount=val*0.9f;}
			if (vignetting!=null){
				vignetting.blur=val*1;
				vignetting.blurSpread=val*4;
				vignetting.intensity=val*4;
			}
			
		}).setOnEasingComplete(delegate (){
			Destroy(mblur);
			Destroy(vignetting);
		});
	}
	
	
	
	/// <summary>
	/// The second easing is only a timer with the same 0.5 length as the rise, so the fall from 10
	/// back to 2.39 begins when it completes.
	/// </summary>
	public void Flash(){
		GameObject.Find ("CameraArea1").camera.near=0.1f;

		lightshaft = gameObject.GetComponent<SunShafts>();
		if (lightshaft == null){lightshaft = gameObject.AddComponent<SunShafts>();}
				
		Easing.easeFloat(2.39f,10,0.5f,EasingType.InCubic).setOnEasingProgressFloat(delegate(Easing es,float val){
			if (lightshaft!=null){lightshaft.sunShaftIntensity=val;}
		});
		
		Easing.easeFloat(0,1,0.5f,EasingType.Linear).setOnEasingComplete(delegate(){
			Easing.easeFloat(10,2.39f,0.5f,EasingType.InCubic).setOnEasingProgressFloat(delegate(Easing es,float val){
				if (lightshaft!=null){lightshaft.sunShaftIntensity=val;}
			});
		});

	}
	
	public void FlashOut(){
		Adventure.current.logic.GetElementByID("ITEM_AMCARC12_Diana").ChangeState("AWAY");
	}
	
	/// <summary>
	/// This easing serves only as a 20-long delay before the near clip plane returns to 0.33.
	/// </summary>
	public void End(){
		Easing.easeFloat(0,2,20,EasingType.Linear).setOnEasingComplete(delegate(){
			GameObject cameraArea1 = GameObject.Find ("CameraArea1");
			if (cameraArea1 != null){
				cameraArea1.camera.near=.33f;
			}
		});	
	}
}
