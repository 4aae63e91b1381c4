/*
 * Runs a chain of puzzle states, State6 through State20, each a subclass of the base state that
 * supplies _parent, _stateManager and _time. Each Initialize prepares the next clickable elements
 * through the parent's setup methods, removes spent view elements and plays the rock sound. Each
 * Update eases scene objects toward fixed local poses, and a click handler passes a new state to
 * _stateManager.Change to move on. OnNextSolutionStep auto-clicks the expected element once _time
 * passes a threshold. Scene objects are found by name, and the parent's nFoot counter is shared by
 * the two foot states so either foot may go first.
 */
namespace MiniGames.AMCARC04SFI01
{
    using UnityEngine;
    using PelveTec.AdventureEngine;
    
    /// <summary>
    /// Moves the statue's aureola into place and opens the bottom slider; a slider click leads to
    /// State7.
    /// </summary>
    public class AMCARC04_SFI01_State6 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _aureola;

        public AMCARC04_SFI01_State6(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // The aureola is set up before its GameObject is cached on the next line, so that
            // reference is only read after setup.
            _parent.setupStatua1aureola();
            _aureola = _parent.statua1aureola_IO.gameObject;
            _parent.setupDxBottom_slider();
            // The bottom button's view element is removed here, so only the slider and the aureola
            // stay interactive in this state.
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.mdxDxBt_IO, true);
            _parent.PlayRockSound();
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            // Only y is driven toward 0.03131964; x and z are read back each frame so they hold
            // still. Vector3.Lerp clamps its factor to 1, so at 60 fps (deltaTime about 0.0167)
            // the factor is about 0.17 and each frame closes about 17% of the remaining gap. The
            // aureola approaches the target without landing on it exactly.
            _aureola.transform.localPosition = Vector3.Lerp(_aureola.transform.localPosition, new Vector3(_aureola.transform.localPosition.x, 0.03131964f, _aureola.transform.localPosition.z), 10f * Time.deltaTime);
            base.Update();
        }

        public override void OnStatua1Aureola()
        {
             // A further aureola click does not advance; it calls Reset from the base state
             // instead.
             Reset();   
        }

        public override void OnDxBottomSlider()
        {
            _stateManager.Change(new AMCARC04_SFI01_State7(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            // Auto-solve waits until _time passes 1 so the aureola animation has time to play
            // before the slider is clicked.
            if (_time > 1)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.dxBottom_slider_IO, 0);
            }
        }
    }

    /// <summary>
    /// Slides the bottom slider down, then moves the two statue heads apart and makes the sword
    /// clickable; a sword click leads to State8.
    /// </summary>
    public class AMCARC04_SFI01_State7 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _slider;
        protected GameObject _headSx;
        protected GameObject _headDx;
        public AMCARC04_SFI01_State7(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupDxBottom_slider();
            _slider = _parent.dxBottom_slider_IO.gameObject;
            // The heads are looked up by scene name; both must exist, or Update throws once the
            // slider passes its threshold.
            _headSx = GameObject.Find("statua1_headSx");
            _headDx = GameObject.Find("statua1_headDx");
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua1aureola_IO, true);
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            // The target y is -0.009031114 and the threshold is -0.008, which lies between the
            // start and the target. Since the lerp only approaches the target, a threshold short
            // of it is needed for the head animation to begin.
            _slider.transform.localPosition = Vector3.Lerp(_slider.transform.localPosition, new Vector3(_slider.transform.localPosition.x, -0.009031114f, _slider.transform.localPosition.z), 10f * Time.deltaTime);
            if (_slider.transform.localPosition.y < -0.008f)
            {
                // The heads move only along local z, at a factor of 2 per second instead of 10, so
                // they trail the slider and settle more slowly.
                _headSx.transform.localPosition = Vector3.Lerp(_headSx.transform.localPosition, new Vector3(_headSx.transform.localPosition.x, _headSx.transform.localPosition.y, 0.003215648f), 2f * Time.deltaTime);
                _headDx.transform.localPosition = Vector3.Lerp(_headDx.transform.localPosition, new Vector3(_headDx.transform.localPosition.x, _headDx.transform.localPosition.y, -0.002183203f), 2f * Time.deltaTime);
                // This setup call runs on every frame that the slider is past the threshold, not
                // once.
                _parent.setupStatua1sword();
            }
            base.Update();
        }

        public override void OnStatua1Sword()
        {
            _stateManager.Change(new AMCARC04_SFI01_State8(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            // The longer 1.5 threshold gives the slider and heads time to move before the sword is
            // auto-clicked.
            if (_time > 1.5f)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua1sword_IO, 0);
            }
        }
    }

    /// <summary>
    /// Moves the sword to a fixed pose, slides the horizontal bar after a short delay, and waits
    /// for the side button that leads to State9.
    /// </summary>
    public class AMCARC04_SFI01_State8 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _sword;
        protected GameObject _horizontalBar;
        public AMCARC04_SFI01_State8(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupStatua1sword();
            // The sword's GameObject is cached before its view element is destroyed three lines
            // below, so Update can still move it.
            _sword = _parent.statua1sword_IO.gameObject;
            _horizontalBar = GameObject.Find("mdx_horizo");
            _parent.setupMDxSxButton();
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua1sword_IO, true);
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            // Unlike the other lerps, all three coordinates are replaced here, so the sword ends
            // at local (0, 0.04364606, 0.004984316) whatever its starting x.
            _sword.transform.localPosition = Vector3.Lerp(_sword.transform.localPosition, new Vector3(0f, 0.04364606f, 0.004984316f), 10f * Time.deltaTime);
            // The bar waits until _time passes 0.5, then eases along local z only, at the slower
            // factor of 2.
            if (_time > 0.5f)
            {
                _horizontalBar.transform.localPosition = Vector3.Lerp(_horizontalBar.transform.localPosition, new Vector3(_horizontalBar.transform.localPosition.x, _horizontalBar.transform.localPosition.y, -0.01343593f), 2f * Time.deltaTime);
            }
            base.Update();
        }

        public override void OnDxSxButton()
        {
            _stateManager.Change(new AMCARC04_SFI01_State9(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.mdxSxBt_IO, 0);
            }
        }
    }

    /// <summary>
    /// Turns on the bottom light and pulses it until the bottom button is clicked, which leads to
    /// State10.
    /// </summary>
    public class AMCARC04_SFI01_State9 : AMCARC04_SFI01_BaseState
    {
        protected Light _redLight;
        public AMCARC04_SFI01_State9(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupSxBottom_button();
            // This renderer and the light below are switched on by name; State10 later swaps this
            // renderer for its off counterpart.
            GameObject.Find("sxBottom_LightOn").renderer.enabled = true;
            _redLight = GameObject.Find("sxBottom_Light").light;
            _redLight.enabled = true;
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            // The intensity runs from 1 - 4 = -3 to 1 + 4 = 5, with a period of 2π/3, about 2.09
            // seconds. base.Update runs first, so the pulse is set after the base state's own
            // per-frame work.
            _redLight.intensity = 1f + Mathf.Cos(Time.time * 3f) * 4f;
        }

        public override void OnSxBottomButton()
        {
            _stateManager.Change(new AMCARC04_SFI01_State10(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.sxBottom_button_IO, 0);
            }
        }
    }

    /// <summary>
    /// Slides the two bottom halves apart, sets the light to a steady glow and makes the bottom bar
    /// clickable; a bar click leads to State11.
    /// </summary>
    public class AMCARC04_SFI01_State10 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _left;
        protected GameObject _right;
        /// <summary>
        /// Both end points are full local positions along z only, so each half's x and y are also
        /// eased to 0, not just z.
        /// </summary>
        protected Vector3 _leftEnd = Vector3.forward * 0.07298177f;
        protected Vector3 _rightEnd = Vector3.forward * -0.07020127f;

        public AMCARC04_SFI01_State10(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.sxBottom_button_IO, true);
            _parent.setupSxBottom_bar();
            _left = GameObject.Find("sxBottom_Sx");
            _right = GameObject.Find("sxBottom_Dx");
            // The lit renderer is swapped for the unlit one, and the light is fixed at intensity
            // 3, which ends the pulse that State9 drove each frame.
            GameObject.Find("sxBottom_LightOn").renderer.enabled = false;
            GameObject.Find("sxBottom_LightOff").renderer.enabled = true;
            GameObject.Find("sxBottom_Light").light.intensity = 3f;
            _parent.PlayRockSound();
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            // At a factor of 3 per second the halves move more slowly than most objects in this
            // chain, which use 10.
            _left.transform.localPosition = Vector3.Lerp(_left.transform.localPosition, _leftEnd, 3f * Time.deltaTime);
            _right.transform.localPosition = Vector3.Lerp(_right.transform.localPosition, _rightEnd, 3f * Time.deltaTime);
        }

        public override void OnSxBottomBar()
        {
            _stateManager.Change(new AMCARC04_SFI01_State11(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.sxBottom_bar_IO, 0);
            }
        }
    }

    /// <summary>
    /// Rotates the two bar halves into fixed orientations and makes the third statue's book
    /// clickable; a book click leads to State12.
    /// </summary>
    public class AMCARC04_SFI01_State11 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _left;
        protected GameObject _right;
        /// <summary>
        /// Makes sure auto-solve clicks the book only once in this state.
        /// </summary>
        protected bool nextFlag;

        public AMCARC04_SFI01_State11(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupStatua3_book();
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.sxBottom_button_IO, true);
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.sxBottom_bar_IO, true);
            SetupGameObjects();
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            // Only _left is checked. If the lookup has not found the bar object yet, it is retried
            // on every frame and the rotation is skipped for that frame, so Update never uses a
            // null _left.
            if (_left == null)
            {
                SetupGameObjects();
                return;
            }
            
            // A factor of 20 per second gives the fastest easing in the chain; at 60 fps each
            // frame closes about a third of the remaining angle.
            _left.transform.localRotation = Quaternion.Lerp(_left.transform.localRotation, Quaternion.Euler(9.561306f, 135.9364f, 350.0924f), 20f * Time.deltaTime);
            _right.transform.localRotation = Quaternion.Lerp(_right.transform.localRotation, Quaternion.Euler(5.711886f, 240.4227f, 9.921906f), 20f * Time.deltaTime);
        }

        /// <summary>
        /// Caches both bar halves by scene name. It is called from Initialize and again from Update
        /// while _left is still null.
        /// </summary>
        protected void SetupGameObjects()
        {
            _left = GameObject.Find("sxBottom_barSx");
            _right = GameObject.Find("sxBottom_barDx");
        }

        public override void OnStatua3Book()
        {
            _stateManager.Change(new AMCARC04_SFI01_State12(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1 && !nextFlag)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3book_IO, 0);
                nextFlag = true;
            }
        }
    }

    /// <summary>
    /// Swaps the clickable book for its second model, shows the hands and makes the central brick
    /// clickable; a brick click leads to State13.
    /// </summary>
    public class AMCARC04_SFI01_State12 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _left;
        protected GameObject _right;

        public AMCARC04_SFI01_State12(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        { 
            base.Initialize();
            // The clickable book's renderer is hidden and statua3_bookB is shown in its place;
            // State14 and State18 later move statua3_bookB.
            _parent.statua3book_IO.gameObject.renderer.enabled = false;
            GameObject.Find("statua3_bookB").renderer.enabled = true;
            GameObject.Find("statua3_handDx").renderer.enabled = true;
            GameObject.Find("statua3_handSx").renderer.enabled = true;
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3book_IO, true);
            // The parent's book reference is cleared after its view element is removed; State18
            // calls setupStatua3_book before the book is used again.
            _parent.statua3book_IO = null;
            _parent.setupStatua3_brickC();
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnStatua3BrickC()
        {
            _stateManager.Change(new AMCARC04_SFI01_State13(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3brickC_IO, 0);
            }
        }
    }

    /// <summary>
    /// Replaces the central brick with three bricks. Only statua3_brick2 advances, to State14;
    /// clicks on the others are ignored.
    /// </summary>
    public class AMCARC04_SFI01_State13 : AMCARC04_SFI01_BaseState
    {
        public AMCARC04_SFI01_State13(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.statua3brickC_IO.gameObject.renderer.enabled = false;
            GameObject.Find("statua3_brick1").renderer.enabled = true;
            GameObject.Find("statua3_brick2").renderer.enabled = true;
            GameObject.Find("statua3_brick3").renderer.enabled = true;
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3brickC_IO, true);
            _parent.setupStatua3_brickN();
            _parent.PlayRockSound();
        }

        public override void OnStatua3BrickN(string actorName)
        {
            // The actor name is matched exactly; any other brick name falls through with no
            // effect.
            if (actorName == "statua3_brick2")
            {
                // The state changes first, and then the clicked brick is hidden by name. The hide
                // runs on this handler after Change returns.
                _stateManager.Change(new AMCARC04_SFI01_State14(_parent));
                GameObject.Find(actorName).renderer.enabled = false;
            }
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3brick2_IO, 0);
            }
        }
    }

    /// <summary>
    /// Lowers the second book model and makes both statue feet clickable. Clicking either foot
    /// leads to its matching State15 variant.
    /// </summary>
    public class AMCARC04_SFI01_State14 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _book;
        public AMCARC04_SFI01_State14(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _book = GameObject.Find("statua3_bookB");
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3brick1_IO, true);
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3brick2_IO, true);
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3brick3_IO, true);
            // Only the first brick's reference is cleared here. State17b calls setupStatua3_brickN
            // before its auto-solve reads statua3brick1_IO again.
            _parent.statua3brick1_IO = null;
            _parent.setupStatua3_foot();
            _parent.PlayRockSound();
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            // The book is eased to local (0, -0.06900947, 0); State18 later drops it further to
            // about y = -1.
            _book.transform.localPosition = Vector3.Lerp(_book.transform.localPosition, new Vector3(0f, -0.06900947f, 0f), 10f * Time.deltaTime);
        }

        /// <summary>
        /// The rock sound plays here and again in the next state's Initialize, so a foot click
        /// gives two plays.
        /// </summary>
        public override void OnStatua3FootDx()
        {
            _parent.PlayRockSound();
            _stateManager.Change(new AMCARC04_SFI01_State15Dx(_parent));
        }

        public override void OnStatua3FootSx()
        {
            _parent.PlayRockSound();
            _stateManager.Change(new AMCARC04_SFI01_State15Sx(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                // Auto-solve always starts with this foot; State15Dx then clicks the other foot.
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3footDx_IO, 0);
            }
        }
    }

    /// <summary>
    /// Pushes this foot in and swings its wings, adds one to the shared foot count, and leads
    /// either to the other foot's state or, after both feet, to State16 through the vertical
    /// bricks.
    /// </summary>
    public class AMCARC04_SFI01_State15Dx : AMCARC04_SFI01_BaseState
    {
        protected GameObject _foot;
        protected GameObject _wings;
        /// <summary>
        /// Becomes true on the first frame the wings turn, and from then on the other foot's click
        /// is accepted.
        /// </summary>
        protected bool _animated;
        /// <summary>
        /// Pivot point for the wing rotation, passed to RotateAround as a position.
        /// </summary>
        protected Vector3 _wingsRotationPivot = new Vector3(-8.899271f, 2.323753f, 6.514646f);
        public AMCARC04_SFI01_State15Dx(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _foot = GameObject.Find("FootDx");
            _wings = GameObject.Find("wingsSx");
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3footDx_IO, true);
            // nFoot counts foot states entered, whichever foot was first. Example: FootDx first
            // gives 1 and no bricks; FootSx next gives 2, so the vertical bricks are set up there.
            _parent.nFoot++;
            if (_parent.nFoot >= 2)
            {
                _parent.setupStatua3_brickV();
            }
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            _foot.transform.localPosition = Vector3.Lerp(_foot.transform.localPosition, new Vector3(_foot.transform.localPosition.x, _foot.transform.localPosition.y, -0.1480775f), 10f * Time.deltaTime);
            // Unity reports eulerAngles.x in the range 0 to 360. The wings turn 30 degrees per
            // second about the forward axis through the pivot until that angle reaches 30.
            if (_wings.transform.localRotation.eulerAngles.x < 30f)
            {
                _wings.transform.RotateAround(_wingsRotationPivot, Vector3.forward, 30f * Time.deltaTime);
                _animated = true;
            }
        }

        public override void OnStatua3FootSx()
        {
            // Clicks on the other foot are ignored until the wings have started turning, so this
            // state's animation gets at least one frame.
            if (!_animated)
            {
                return;
            }
            _stateManager.Change(new AMCARC04_SFI01_State15Sx(_parent));
        }

        public override void OnStatua3BrickV()
        {
            _stateManager.Change(new AMCARC04_SFI01_State16(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                // With both feet done the vertical brick is clicked, otherwise the remaining foot
                // is clicked.
                if (_parent.nFoot >= 2)
                {
                    MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3brickVDx_IO, 0);
                }
                else
                {
                    MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3footSx_IO, 0);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors State15Dx for the other foot: different foot and wing objects, a different pivot x
    /// and the opposite turning direction.
    /// </summary>
    public class AMCARC04_SFI01_State15Sx : AMCARC04_SFI01_BaseState
    {
        protected GameObject _foot;
        protected GameObject _wings;
        protected bool _animated;
        protected Vector3 _wingsRotationPivot = new Vector3(-9.817751f, 2.323753f, 6.514646f);
        public AMCARC04_SFI01_State15Sx(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _foot = GameObject.Find("FootSx");
            _wings = GameObject.Find("wingsDx");
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3footSx_IO, true);
            _parent.nFoot++;
            if (_parent.nFoot >= 2)
            {
                _parent.setupStatua3_brickV();
            }
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            _foot.transform.localPosition = Vector3.Lerp(_foot.transform.localPosition, new Vector3(_foot.transform.localPosition.x, _foot.transform.localPosition.y, 0.05084882f), 10f * Time.deltaTime);
            // The wings turn at -30 degrees per second while eulerAngles.x stays above 330, which
            // in the 0 to 360 range means within 30 degrees below zero.
            if (_wings.transform.localRotation.eulerAngles.x > 330f)
            {
                _wings.transform.RotateAround(_wingsRotationPivot, Vector3.forward, -30f * Time.deltaTime);
                _animated = true;
            }
        }

        public override void OnStatua3FootDx()
        {
            if (!_animated)
            {
                return;
            }
            _stateManager.Change(new AMCARC04_SFI01_State15Dx(_parent));
        }

        public override void OnStatua3BrickV()
        {
            _stateManager.Change(new AMCARC04_SFI01_State16(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                if (_parent.nFoot >= 2)
                {
                    // Auto-solve clicks the Dx vertical brick in either foot state, once both feet
                    // are done.
                    MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3brickVDx_IO, 0);
                }
                else
                {
                    MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3footDx_IO, 0);
                }
            }
        }
    }

    /// <summary>
    /// Drops both vertical bricks to a fixed resting height and makes one wing clickable; a wing
    /// click leads to State17a.
    /// </summary>
    public class AMCARC04_SFI01_State16 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _LegDX;
        protected GameObject _LegSX;
        public AMCARC04_SFI01_State16(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // The vertical bricks are set up again so that both references are valid before their
            // GameObjects are cached and their view elements removed.
            _parent.setupStatua3_brickV();
            _LegDX = _parent.statua3brickVDx_IO.gameObject;
            _LegSX = _parent.statua3brickVSx_IO.gameObject;
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3brickVDx_IO, true);
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3brickVSx_IO, true);
            _parent.setupStatua3_wingSx();
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            const float legRestY = -0.03559634f;
            if (_LegDX.transform.localPosition.y > legRestY)
            {
                // Translate without a Space argument moves along the object's own y axis at 12
                // units per second, a constant speed rather than an easing.
                _LegDX.transform.Translate(0, -12 * Time.deltaTime, 0);
            }
            else
            {
                // Once y reaches or passes legRestY the brick is snapped exactly to it, so any
                // overshoot from the last translate is corrected on the next frame and the brick
                // stays put.
                _LegDX.transform.localPosition = new Vector3(_LegDX.transform.localPosition.x, legRestY, _LegDX.transform.localPosition.z);
            }
            if (_LegSX.transform.localPosition.y > legRestY)
            {
                _LegSX.transform.Translate(0, -12 * Time.deltaTime, 0);
            }
            else
            {
                _LegSX.transform.localPosition = new Vector3(_LegSX.transform.localPosition.x, legRestY, _LegSX.transform.localPosition.z);
            }
        }

        public override void OnStatua3WingSx()
        {
            _stateManager.Change(new AMCARC04_SFI01_State17a(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3wingSx_IO, 0);
            }
        }
    }

    /// <summary>
    /// Slides one big brick out and turns the wings on this side back, then waits for the other
    /// wing; a click there leads to State17b.
    /// </summary>
    public class AMCARC04_SFI01_State17a : AMCARC04_SFI01_BaseState
    {
        protected GameObject _brick;
        protected GameObject _wings;
        protected bool _animated;
        protected Vector3 _wingsRotationPivot = new Vector3(-8.899271f, 2.323753f, 6.514646f);
        public AMCARC04_SFI01_State17a(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupStatua3_wingDx();
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3wingSx_IO, true);
            _brick = GameObject.Find("statua3_bigBrickDx");
            _wings = GameObject.Find("wingsSx");
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            _brick.transform.localPosition = Vector3.Lerp(_brick.transform.localPosition, new Vector3(_brick.transform.localPosition.x, _brick.transform.localPosition.y, -0.02314414f), 20f * Time.deltaTime);
            // The wings turn about the back axis, the reverse of State15Dx, until eulerAngles.x
            // falls to 7 or below.
            if (_wings.transform.localRotation.eulerAngles.x > 7f)
            {
                _wings.transform.RotateAround(_wingsRotationPivot, Vector3.back, 30f * Time.deltaTime);
                _animated = true;
            }
        }

        public override void OnStatua3WingDx()
        {
            // Until the wings have moved at least once, the other wing's click is ignored.
            if (!_animated)
            {
                return;
            }
            _stateManager.Change(new AMCARC04_SFI01_State17b(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3wingDx_IO, 0);
            }
        }
    }

    /// <summary>
    /// Slides the other big brick out and turns the remaining wings back, then lets bricks be
    /// clicked twice to clear two wall layers before State18.
    /// </summary>
    public class AMCARC04_SFI01_State17b : AMCARC04_SFI01_BaseState
    {
        protected GameObject _brick;
        protected GameObject _wings;
        protected bool _animated;
        protected Vector3 _wingsRotationPivot = new Vector3(-9.817751f, 2.323753f, 6.514646f);
        /// <summary>
        /// Index of the next wall layer to hide, counting down from 1 to 0; it reaches -1 after two
        /// accepted clicks.
        /// </summary>
        private int layer = 1;
        public AMCARC04_SFI01_State17b(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3wingDx_IO, true);
            _brick = GameObject.Find("statua3_bigBrickSx");
            _wings = GameObject.Find("wingsDx");
            _parent.setupStatua3_brickN();
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            _brick.transform.localPosition = Vector3.Lerp(_brick.transform.localPosition, new Vector3(_brick.transform.localPosition.x, _brick.transform.localPosition.y, 0.0706587f), 10f * Time.deltaTime);
            if (_wings.transform.localRotation.eulerAngles.x < 355f)
            {
                _wings.transform.RotateAround(_wingsRotationPivot, Vector3.back, -30f * Time.deltaTime);
                _animated = true;
            }
        }

        public override void OnStatua3BrickN(string actorName)
        {
            if (!_animated)
            {
                return;
            }
            if (layer >= 0)
            {
                // Any brick name is accepted. The wall object is found by adding the layer to its
                // name: the first click hides brickwall1, the second hides brickwall0, and each
                // hides the clicked brick too.
                GameObject.Find("brickwall" + layer).renderer.enabled = false;
                GameObject.Find(actorName).renderer.enabled = false;
            }
            layer--;
            // Example: layer starts at 1; after the first click it is 0 and after the second it is
            // -1, which changes state. Further calls skip the hide and leave the state unchanged.
            if (layer == -1)
            {
                _stateManager.Change(new AMCARC04_SFI01_State18(_parent));
            }
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                // The first auto-click goes to brick1, and later ones go to brick3, matching the
                // two layers.
                if (layer == 1)
                {
                    MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3brick1_IO, 0);   
                }
                else
                {
                    MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3brick3_IO, 0);   
                }
            }
        }
    }

    /// <summary>
    /// Waits for a book click, then restages the bottom light and drops the book until it passes y
    /// = -1, which leads to State19.
    /// </summary>
    public class AMCARC04_SFI01_State18 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _book;
        /// <summary>
        /// Set by the book click; it starts the drop and stops further auto-clicks.
        /// </summary>
        protected bool _fall;
        public AMCARC04_SFI01_State18(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _book = GameObject.Find("statua3_bookB");
            _parent.setupStatua3_book();
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            if (_fall)
            {
                // The target y of -1.002868 lies past the -1.0 threshold, so the eased drop
                // crosses it in finite time even though the lerp never reaches the target.
                _book.transform.localPosition = Vector3.Lerp(_book.transform.localPosition, new Vector3(0, -1.002868f, 0f), 5f * Time.deltaTime);
                if (_book.transform.localPosition.y < -1.0)
                {
                    _stateManager.Change(new AMCARC04_SFI01_State19(_parent));
                }
            }
        }

        public override void OnStatua3Book()
        {
            _fall = true;
            GameObject lightObject = GameObject.Find("sxBottom_Light");
            // The light that State9 and State10 drove is moved, re-aimed and widened to fixed
            // values here; State18 does nothing else with it.
            lightObject.light.range = 37; 
            lightObject.light.intensity = 7;
            lightObject.transform.localPosition = new Vector3(-0.4182117f, -0.3531154f, -0.0642246f);
            lightObject.transform.localRotation = Quaternion.Euler(296.9829f, 90.00002f, 0f);
            lightObject.light.spotAngle = 43f;
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1 && !_fall)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua3book_IO, 0);
            }
        }
    }

    /// <summary>
    /// Lights the head of the first statue and makes it clickable; a click leads to State20.
    /// </summary>
    public class AMCARC04_SFI01_State19 : AMCARC04_SFI01_BaseState
    {
        public AMCARC04_SFI01_State19(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupStatua0head();
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua3book_IO, true);
            GameObject.Find("statua0_Light").light.enabled = true;
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
        }

        public override void OnStatua0Head()
        {
            _stateManager.Change(new AMCARC04_SFI01_State20(_parent));
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statua0head_IO, 0);
            }
        }
    }

    /// <summary>
    /// Turns off the head light and, after the central button is clicked, raises the central statue
    /// until its y passes 0.057, then moves to the end state.
    /// </summary>
    public class AMCARC04_SFI01_State20 : AMCARC04_SFI01_BaseState
    {
        protected GameObject _statuaC;
        protected bool _scroll;
        public AMCARC04_SFI01_State20(AMCARC04_SFI01 parent_) : base(parent_)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _parent.setupCentralButton();
            MiniGamesUtils.DestroyActiveViewElementOnGameObject(_parent.statua0head_IO, true);
            GameObject.Find("statua0_Light").light.enabled = false;
            _statuaC = GameObject.Find("statuaC");
            _parent.PlayRockSound();
        }

        public override void Update()
        {
            base.Update();
            if (_scroll)
            {
                // The target y is 0.058 and the threshold is 0.057, so the change fires in finite
                // time. Because the target is the full vector up times 0.058, x and z are eased to
                // 0 as well.
                _statuaC.transform.localPosition = Vector3.Lerp(_statuaC.transform.localPosition, Vector3.up * 0.058f, 3f * Time.deltaTime);
                if (_statuaC.transform.localPosition.y > 0.057f)
                {
                    _stateManager.Change(new AMCARC04_SFI01_StateEND(_parent));
                }
            }
        }

        public override void OnCentralButton()
        {
            // The click only sets the flag; Update does the movement and the state change.
            _scroll = true;
        }

        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();
            if (_time > 1 && !_scroll)
            {
                MiniGamesUtils.AutomationClickOnViewElementAction(_parent.statuaCbuttonC_IO, 0);
            }
        }
    }
}
