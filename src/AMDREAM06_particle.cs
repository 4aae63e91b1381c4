/*
 * Makes a particle effect follow the paint brush: it finds the AlphaPainter on the first of
 * eym_mask1 to eym_mask9, then each frame plays the particles at the brush hit point, raised 5
 * units on y and tinted with the texture color under the brush, and stops them when painting ends.
 */
using UnityEngine;

public class AMDREAM06_particle : MonoBehaviour {
	
	AlphaPainter painter;
	ParticleSystem particleEmitter;
	Vector3 particlePos;
	Color particleColor;
	bool _isPlaying;

	// Use this for initialization
	void Start () {
		particleEmitter = gameObject.GetComponent<ParticleSystem>();
		for (int i = 1; i < 10; i++) {
            if (GameObject.Find("eym_mask" + i) != null) {
                painter = GameObject.Find("eym_mask" + i).GetComponent(typeof(AlphaPainter)) as AlphaPainter;
                break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
        if (painter == null) {
            for (int i = 1; i < 10; i++) {
                if (GameObject.Find("eym_mask" + i) != null) {
                    painter = GameObject.Find("eym_mask" + i).GetComponent(typeof(AlphaPainter)) as AlphaPainter;
                    break;
                }
            }
            // Returns after the search, so a painter found now is only used from the next frame.
            return;
        }

		if(painter.IsPainting(out particlePos, out particleColor)){
			if(!_isPlaying){
				print ("play");
				_isPlaying = true;
				particleEmitter.Play();
			}	
			particleEmitter.startColor = particleColor;
			particlePos.y += 5;
			transform.position = particlePos;
		}else if(_isPlaying){
			print("stop");
			_isPlaying = false;
			particleEmitter.Stop();
		}
	}
}
