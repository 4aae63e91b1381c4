/*
 * Plays a sequence of joint-breaking steps indexed by _current, starting at 1; each step exposes
 * two PULL handles, "_c{n}a" and "_c{n}b". The first pull on either handle animates the opposite
 * joint and sets that joint's flag. A pull on the remaining handle then moves status to
 * animDissolve. Update dissolves "plane_arteria{n}" and "plane_arteriaM{n}" and after about four
 * seconds calls NextStep, which advances to pair n+1 or, when "_c{n+1}a" is absent, ends the game.
 */
using PelveTec.AdventureEngine;
using UnityEngine;
using PelveTec.States;

public class AMDREAM02_SFI0x : InteractiveBackGround
{
    
    private IAdventureElementView elementoInterattivo1;
    private IAdventureElementView elementoInterattivo2;

    private bool _jointAbroken;
    private bool _jointBbroken;

    /// <summary>
    /// Starts at canBreak, the enum's first value, so pulls are accepted right after Initialize.
    /// </summary>
    private MGstatus status;
    private enum MGstatus
    {
        canBreak,
        animDissolve,
        endGame,
        end
    };
    bool _anim_dissolv;
    bool _anim_end;
    float _timer_dissolv;
    bool _alreadyExit;
    float _time;

    /// <summary>
    /// Break-animation tuning: duration in seconds, degrees added to the joint's y rotation, and
    /// the x/z scale the joint eases to. AMDREAM02_SFI0x_Logic copies its own values into these.
    /// </summary>
    public float timeBreak = 0.5f;
    public float rotBreak = 5f;
    public float scaleBreak = 0.8f;

    private int _current = 1;

    public override void Initialize()
    {
        base.Initialize();
        // Hides handle renderers pair by pair from 1 upward, stopping at the first missing "a" or
        // "b" name, with at most 99 pairs.
        for (int i = 1; i < 100; ++i)
        {
            if (GameObject.Find("_c"+i.ToString()+"a") == null) break;
            GameObject.Find("_c" + i.ToString() + "a").renderer.enabled = false;
            if (GameObject.Find("_c" + i.ToString() + "b") == null) break;
            GameObject.Find("_c" + i.ToString() + "b").renderer.enabled = false;
        }
        

        elementoInterattivo1 = MiniGamesUtils.CreateViewElement("_c"+_current.ToString()+"a", "PULL", StaccaGiuntoA);
        elementoInterattivo2 = MiniGamesUtils.CreateViewElement("_c"+_current.ToString()+"b", "PULL", StaccaGiuntoB);



        _jointAbroken = false;
        _jointBbroken = false;

        Debug.Log("MINIGAME INIZIO");
    }

    public override void Update()
    {
        base.Update();

        if (status == MGstatus.animDissolve)
        {
            if (!_anim_dissolv)
            {
                // After one pull on each handle, only the flag of the joint animated by the first
                // pull is set, so only that joint shrinks further, from 0.7 to 0.5.
                if (_jointBbroken)
                {
                    Easing.easeFloat(0.7f, 0.5f, 2f, EasingType.Linear).setOnEasingProgressFloat((Easing es, float val) =>
                    {
                        GameObject.Find("_joint" + _current + "b").transform.localScale = new Vector3(val, val, val);
                    });
                }

                if (_jointAbroken)
                {
                    Easing.easeFloat(0.7f, 0.5f, 3f, EasingType.Linear).setOnEasingProgressFloat((Easing es, float val) =>
                    {
                        GameObject.Find("_joint" + _current + "a").transform.localScale = new Vector3(val, val, val);
                    });
                }
                // These lambdas read _current on every tick. The longest ease lasts 3 seconds,
                // under the 4-second wait before NextStep increments _current, so each finishes on
                // the pair it started for.
                Easing.easeFloat(0f, 1f, 3, EasingType.Linear).setOnEasingProgressFloat((Easing es, float val) =>
                {
                    GameObject.Find("plane_arteria" + _current.ToString()).renderer.material.SetFloat("_Displacement", val);
                    GameObject.Find("plane_arteriaM" + _current.ToString()).renderer.material.SetFloat("_Displacement", val);
                });

                Easing.easeFloat(1f, 0f, 2, EasingType.Linear).setOnEasingProgressFloat((Easing es, float val) =>
                {
                    GameObject.Find("plane_arteria" + _current.ToString()).renderer.material.color = new Color(1, 1, 1, val);
                    GameObject.Find("plane_arteriaM" + _current.ToString()).renderer.material.color = new Color(1, 1, 1, val);
                });

                _anim_dissolv = true;
                _timer_dissolv = 0;
            }
            else
            {
                _timer_dissolv += Time.deltaTime;
                // Just over 4 seconds (about 241 frames at a steady 60 fps) hides the planes and
                // restores canBreak before NextStep, which may then set endGame.
                if (_timer_dissolv > 4.0f)
                {
                    Debug.Log("current:"+_current);
                    GameObject.Find("plane_arteria"+_current.ToString()).renderer.enabled = false;
                    GameObject.Find("plane_arteriaM" + _current.ToString()).renderer.enabled = false;

                    _anim_dissolv = false;
                    Debug.Log("ARTERIA DISTRUTTA");


                    status = MGstatus.canBreak;
                    NextStep();

                }
            }
            
        }
        else if (status == MGstatus.endGame)
        {
            // endGame becomes Success in the same frame. Status then moves to end, which no branch
            // handles, so Success runs once.
            _anim_end = true;
        }

        if (_anim_end)
        {
            _anim_end = false;

            status = MGstatus.end;


            Debug.Log("MINIGAME COMPLETO");
            base.Success();
        }
    }
    public override void Destroy()
    {
        base.Destroy();

    }

    /// <summary>
    /// Clears both flags for the new pair and hides the finished pair's handles. The next pair is
    /// detected by its "a" object alone.
    /// </summary>
    private void NextStep()
    {
        _jointAbroken = false;
        _jointBbroken = false;

        GameObject.Find("_c" + _current.ToString() + "a").renderer.enabled = false;
        GameObject.Find("_c" + _current.ToString() + "b").renderer.enabled = false;

        _current = ++_current;
        if (GameObject.Find("_c" + _current.ToString() + "a") != null)
        {
            elementoInterattivo1 = MiniGamesUtils.CreateViewElement("_c" + _current.ToString() + "a", "PULL", StaccaGiuntoA);
            elementoInterattivo2 = MiniGamesUtils.CreateViewElement("_c" + _current.ToString() + "b", "PULL", StaccaGiuntoB);
        }
        else
        {
            status = MGstatus.endGame;
        }

    }

    /// <summary>
    /// Ignored outside canBreak, so pulls during a dissolve or after the end do nothing.
    /// </summary>
    public void StaccaGiuntoA(ActionLogic action)
    {
        if (status != MGstatus.canBreak) return;

        if (!_jointAbroken)
        {
            // The B flag is set here because this pull breaks joint b; StaccaGiuntoB mirrors this
            // for joint a.
            _jointBbroken = true;
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(elementoInterattivo1, true);

            var jointRotVal = GameObject.Find("_joint" + _current + "b").transform.rotation.eulerAngles;
            // Eases from the current y angle to y plus rotBreak, rebuilding the rotation with x
            // and z zeroed.
            Easing.easeFloat(jointRotVal.y, jointRotVal.y + rotBreak, timeBreak, EasingType.OutElasticSmall).setOnEasingProgressFloat((Easing es, float val) =>
            {
                GameObject.Find("_joint" + _current + "b").transform.rotation = Quaternion.Euler(new Vector3(0, val, 0));
            });

            Easing.easeFloat(1, scaleBreak, timeBreak, EasingType.OutElasticSmall).setOnEasingProgressFloat((Easing es, float val) =>
            {
                GameObject.Find("_joint" + _current + "b").transform.localScale = new Vector3(val, 1, val);
            });
        }
        else
        {
            // Reached when joint a was already broken by a pull on B, so this second handle starts
            // the dissolve.
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(elementoInterattivo1, true);
            status = MGstatus.animDissolve;
        }
    }

    public void StaccaGiuntoB(ActionLogic action)
    {
        if (status != MGstatus.canBreak) return;

        if (!_jointBbroken)
        {
            _jointAbroken = true;
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(elementoInterattivo2, true);
			
			var jointRotVal = GameObject.Find("_joint" + _current + "a").transform.rotation.eulerAngles;
			Easing.easeFloat(jointRotVal.y, jointRotVal.y + rotBreak, timeBreak, EasingType.OutElasticSmall).setOnEasingProgressFloat((Easing es, float val) =>
			{
				GameObject.Find("_joint" + _current + "a").transform.rotation = Quaternion.Euler(new Vector3(0, val, 0));
			});

            Easing.easeFloat(1, scaleBreak, timeBreak, EasingType.OutElasticSmall).setOnEasingProgressFloat((Easing es, float val) =>
            {
				GameObject.Find("_joint" + _current + "a").transform.localScale = new Vector3(val, 1, val);
			});
		}
		else
		{
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(elementoInterattivo2, true);
			status = MGstatus.animDissolve;
		}
	}

    /// <summary>
    /// Clicks handle a, then handle b. In canBreak the first click breaks joint b, and the second
    /// sees that flag and starts the dissolve, so one solution step clears a whole pair.
    /// </summary>
    public override void OnNextSolutionStep()
    {
        base.OnNextSolutionStep();

        if (elementoInterattivo1 != null)
        {
            MiniGamesUtils.AutomationClickOnViewElementAction(elementoInterattivo1, 0);
        }
        
        if (elementoInterattivo2 != null)
        {
            MiniGamesUtils.AutomationClickOnViewElementAction(elementoInterattivo2, 0);
        }
    }
}
