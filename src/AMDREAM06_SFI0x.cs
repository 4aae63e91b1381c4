/*
 * Drives the scratch-off stage of the face minigame. Initialize finds the first eym_mask/eym_face
 * pair in the scene and the mask's AlphaPainter, then Update runs a small state machine. While
 * Painting it waits until more than 90% of the mask is cleared, AnimFade starts one-shot fades of
 * mask, face and lights, and EndGame waits six seconds before calling Success. Parental level 1
 * skips all of this, and in Steam builds, except SFI07, Success comes after four seconds or on a
 * mouse release.
 */
using UnityEngine;
using PelveTec.AdventureEngine;

public class AMDREAM06_SFI0x : InteractiveBackGround {

	AlphaPainter _painter;
	GameObject mask_plane;
	GameObject eymface_plane;

	public enum MGStatus {Painting=0, AnimFade, EndGame, End};
	MGStatus status;
	float _timer;
    float _time;
    private bool _alreadyExit;

	public override void Initialize () {
        base.Initialize();

        if(AdventureConfig.Self.IsParentalLevel1()){
            return;
        }
	
		// Indices 0 to 9 are tried and only the first match is kept.
		for (int i = 0; i < 10; i++) {
			if(GameObject.Find("eym_mask" + i) != null){
				mask_plane = GameObject.Find("eym_mask" + i);
				eymface_plane = GameObject.Find("eym_face" + i);
				_painter = mask_plane.GetComponent<AlphaPainter>();
				break;
			}
		}
	}

	public override void Update () {
        base.Update();

        if(AdventureConfig.Self.IsParentalLevel1()){
            return;
        }

        // AnimFade lasts one frame: it starts the easings and moves straight to EndGame, so they
        // are not started again.
        switch (status) {
		case MGStatus.Painting:
			AlphaPercent();
			break;

		case MGStatus.AnimFade:

			Easing.easeFloat(1f, 0f, 1.5f, EasingType.Linear).setOnEasingProgressFloat(delegate (Easing es, float val){
				mask_plane.renderer.material.color = new Color(1f, 1f, 1f, val);
            });

			Easing.easeFloat(0.5f, 1f, 1.5f, EasingType.Linear).setOnEasingProgressFloat(delegate (Easing es, float val){
				eymface_plane.renderer.material.color = new Color(val, val, val, 1f);
			});
			

			Easing.easeFloat(2.3f, 0f, 1.5f, EasingType.Linear).setOnEasingProgressFloat(delegate (Easing es, float val){

				if(GameObject.Find("Pointlight") != null){
					GameObject.Find("Pointlight").light.intensity = val;
				}
			});

			Easing.easeFloat(0.2f, 0.8f, 2.5f, EasingType.Linear).setOnEasingProgressFloat(delegate (Easing es, float val){
				
				if(GameObject.Find("Dirlight") != null){
					GameObject.Find("Dirlight").light.intensity = val;
				}
				
			});
			
			status = MGStatus.EndGame;
			_timer = 0;
			break;
		case MGStatus.EndGame:
			_timer += Time.deltaTime;
			if(_timer > 6){
				Success();
				status = MGStatus.End;
			}
			break;
		}

        _time += Time.deltaTime;
        if (AdventureConfig.Self.IsSteam() && AdventureLogicUtils.Self.currentSceneElement.Def.ID != "MINIGAME_AMDREAM06_SFI07") {
            if (_time > 4f || Input.GetMouseButtonUp(0)) {
                Success();
                // Pushes the next time-based trigger about 104 seconds away.
                _time = -100f;
            }
        }
	}

	public void AlphaPercent(){
		// alphaPercent is the share of mask pixels below 0.1 alpha, refreshed by AlphaPainter when
		// the mouse button is released.
		if(_painter != null && _painter.alphaPercent > 90){
			status = MGStatus.AnimFade;
		}
	}
	
	public override void Destroy () {
        base.Destroy();
	}
	
	public override void OnNextSolutionStep () {
        base.OnNextSolutionStep();
	}
}
