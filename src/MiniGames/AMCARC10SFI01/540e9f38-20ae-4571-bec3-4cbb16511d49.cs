/*
 * Runs the seven-gem slot puzzle state and a family of library-shelf minigames. In the gem state,
 * a correct drop (ITEM_GemmaN onto layerN) shows that gem's scene object, sets its placed flag and
 * adds the item to the current scene element, which is where CheckStartingState finds gems placed
 * on an earlier visit. Each correct drop is also checked against a fixed order, and once all seven
 * flags are set the game completes, with an extra event and stopped emitters when that order held
 * throughout. The library classes load titles from XML, give each "w" child of the "books" object
 * a random title, and forward book clicks to the current state's OnBook; subclasses change only
 * the light name and first state, and AMCARC07_SFI03 adds a page-flipping book and a camera glide.
 * The OnNextSolutionStep helpers either drag the next held gem or click a random book, then exit
 * after an easing delay.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;

/// <summary>
/// Qui giochi un minigame.
/// </summary>
namespace MiniGames.AMCARC10SFI01
{
    /// <summary>
    /// First state of the gem puzzle. Each gem has a scene object, looked up by name in Initialize,
    /// and a placed flag, and all seven flags must be true before the game can finish.
    /// </summary>
    public class AMCARC05_SFI03_State0:AMCARC05_SFI03_BaseState
    {
        /// <summary>
        /// These stay null until Initialize runs, so CheckStartingState and OnItemDrop depend on
        /// Initialize having been called first.
        /// </summary>
        private GameObject _gemma1;
        private GameObject _gemma2;
        private GameObject _gemma3;
        private GameObject _gemma4;
        private GameObject _gemma5;
        private GameObject _gemma6;
        private GameObject _gemma7;

        /// <summary>
        /// Set by a correct drop or by CheckStartingState and never cleared in this class; the
        /// completion check in OnItemDrop needs all seven.
        /// </summary>
        private bool _gemma1On = false;			
        private bool _gemma2On = false;
        private bool _gemma3On = false;
        private bool _gemma4On = false;
        private bool _gemma5On = false;
        private bool _gemma6On = false;
        private bool _gemma7On = false;

        /// <summary>
        /// Stays true only while every correct drop so far has matched the order in
        /// UpdateEasterEgg; a single mismatch clears it for the rest of this state.
        /// </summary>
        private bool _easterEgg = true;
        /// <summary>
        /// Counts the correct drops checked while the order still held; it stops growing once
        /// _easterEgg is false.
        /// </summary>
        private int _easterEggCounter = 0;

        /// <summary>
        /// Set on the first helper step, so the empty-inventory check and its delayed exit run only
        /// once.
        /// </summary>
        protected bool _flagMustExit;
        /// <summary>
        /// Keeps the final accessibility exit in OnNextSolutionStep from being scheduled more than
        /// once.
        /// </summary>
        protected bool _alreadyExit;
        /// <summary>
        /// Seconds since the last accepted helper step; grown in Update and reset in
        /// OnNextSolutionStep.
        /// </summary>
        protected float _nextSolutionStepDelayer;



        public AMCARC05_SFI03_State0(AMCARC05_SFI03 parent_)
            : base(parent_)
        {
        }

        /// <summary>
        /// Questa e' di inizializzazione e viene chiamata all'inizio.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            _parent.PlaySound("opening2", "AMCARC04_SFI02", 0.4f);

            // The lookups must succeed before CheckStartingState runs, because it enables these
            // renderers directly.
            _gemma1 = GameObject.Find("Gemma1_1");
            _gemma2 = GameObject.Find("Gemma2_1");
            _gemma3 = GameObject.Find("Gemma3_1");
            _gemma4 = GameObject.Find("Gemma4_1");
            _gemma5 = GameObject.Find("Gemma5_1");
            _gemma6 = GameObject.Find("Gemma6_1");
            _gemma7 = GameObject.Find("Gemma7_1");

            // Restores gems placed on an earlier visit, since every placement was added as a child
            // of the scene element.
            CheckStartingState();
        }

        /// <summary>
        /// Checks the n-th correct drop against the hidden order: gem 5, then 1 or 2, then 6 or 7,
        /// then 4, then 6 or 7, then 1 or 2, then 3. For example, drops 5, 2, 7, 4, 6, 1, 3 keep
        /// the flag true, while dropping gem 1 first clears it at count 1. Once the flag is false,
        /// later calls do nothing.
        /// </summary>
        public void UpdateEasterEgg(string nomeGemma)
        {
            if (_easterEgg)
            {
                _easterEggCounter++;
                // Counts above seven fall to default and leave the flag unchanged.
                switch (_easterEggCounter)
                {
                    case 1:
                        if (nomeGemma != "ITEM_Gemma5")
                        {
                            _easterEgg = false;
                        }
                        break;
                    case 2:
                        if (nomeGemma != "ITEM_Gemma1" && nomeGemma != "ITEM_Gemma2")
                        {
                            _easterEgg = false;
                        }
                        break;
                    case 3:
                        if (nomeGemma != "ITEM_Gemma6" && nomeGemma != "ITEM_Gemma7")
                        {
                            _easterEgg = false;
                        }
                        break;
                    case 4:
                        if (nomeGemma != "ITEM_Gemma4")
                        {
                            _easterEgg = false;
                        }
                        break;
                    case 5:
                        if (nomeGemma != "ITEM_Gemma6" && nomeGemma != "ITEM_Gemma7")
                        {
                            _easterEgg = false;
                        }
                        break;
                    case 6:
                        if (nomeGemma != "ITEM_Gemma1" && nomeGemma != "ITEM_Gemma2")
                        {
                            _easterEgg = false;
                        }
                        break;
                    case 7:
                        if (nomeGemma != "ITEM_Gemma3")
                        {
                            _easterEgg = false;
                        }
                        break;
                    default:
                        break;
                }
            }
        }



        /// <summary>
        /// Questa viene chiamata quando un drag and drop e' stato fatto
        /// </summary>
        /// <param name="inventoryID"></param>
        public override void OnItemDrop(string inventoryID, string itemAID, string itemBID)
        {
            base.OnItemDrop(inventoryID, itemAID, itemBID);

            // A new System.Random is made on each drop; Next(0, 2) returns 0 or 1, so each click
            // sound has even odds.
            System.Random _Randomclick = new System.Random();
            if (_Randomclick.Next(0, 2) == 0)
            {
                _parent.PlaySound("click1", "AMCARC04_SFI02", 1f);
            }
            else
            {
                _parent.PlaySound("click2", "AMCARC04_SFI02", 1f);
            }


            // Only a gem dropped on its own numbered layer counts. The order is checked before the
            // flag is set, and the item is added to the scene element so CheckStartingState can
            // find it later.
            if (itemAID == "ITEM_Gemma1" && itemBID == "layer1")
            {
                UpdateEasterEgg(itemAID);

                _parent.PlaySound("gem1", "AMCARC04_SFI02", 1f);
                UnityEngine.Debug.Log("Gemma1 sistemata");
                _gemma1.renderer.enabled = true;
                _gemma1On = true;

                AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID("ITEM_Gemma1"));
            }
            else if (itemAID == "ITEM_Gemma2" && itemBID == "layer2")
            {
                UpdateEasterEgg(itemAID);

                _parent.PlaySound("gem2", "AMCARC04_SFI02", 1f);
                UnityEngine.Debug.Log("Gemma2 sistemata");
                _gemma2.renderer.enabled = true;
                _gemma2On = true;

                AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID("ITEM_Gemma2"));
            }
            else if (itemAID == "ITEM_Gemma3" && itemBID == "layer3")
            {
                UpdateEasterEgg(itemAID);

                _parent.PlaySound("gem3", "AMCARC04_SFI02", 1f);
                UnityEngine.Debug.Log("Gemma3 sistemata");
                _gemma3.renderer.enabled = true;
                _gemma3On = true;

                AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID("ITEM_Gemma3"));
            }
            else if (itemAID == "ITEM_Gemma4" && itemBID == "layer4")
            {
                UpdateEasterEgg(itemAID);

                _parent.PlaySound("gem1", "AMCARC04_SFI02", 1f);
                UnityEngine.Debug.Log("Gemma4 sistemata");
                _gemma4.renderer.enabled = true;
                _gemma4On = true;

                AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID("ITEM_Gemma4"));
            }
            else if (itemAID == "ITEM_Gemma5" && itemBID == "layer5")
            {
                UpdateEasterEgg(itemAID);

                _parent.PlaySound("gem2", "AMCARC04_SFI02", 1f);
                UnityEngine.Debug.Log("Gemma5 sistemata");
                _gemma5.renderer.enabled = true;
                _gemma5On = true;

                AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID("ITEM_Gemma5"));
            }
            else if (itemAID == "ITEM_Gemma6" && itemBID == "layer6")
            {

                UpdateEasterEgg(itemAID);

                _parent.PlaySound("gem3", "AMCARC04_SFI02", 1f);
                UnityEngine.Debug.Log("Gemma6 sistemata");
                _gemma6.renderer.enabled = true;
                _gemma6On = true;

                AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID("ITEM_Gemma6"));
            }
            else if (itemAID == "ITEM_Gemma7" && itemBID == "layer7")
            {
                UpdateEasterEgg(itemAID);

                _parent.PlaySound("gem1", "AMCARC04_SFI02", 1f);
                UnityEngine.Debug.Log("Gemma7 sistemata");
                _gemma7.renderer.enabled = true;
                _gemma7On = true;

                AdventureLogicUtils.Self.currentSceneElement.AddChild(Adventure.current.logic.GetElementByID("ITEM_Gemma7"));
            }
            else
            {
                // Any other drop, including a gem on the wrong layer, plays one of three talk
                // lines; Next(0, 3) returns 0, 1 or 2.
                switch (_Randomclick.Next(0, 3))
                {

                    case 0:
                        _parent.Talk("798", "798", null);
                        break;
                    case 1:
                        _parent.Talk("799", "799", null);
                        break;
                    default:
                        _parent.Talk("800", "800", null);
                        break;
                }

            }

            // This runs after every drop, including a wrong one, so the game ends on the drop that
            // sets the last flag.
            if (_gemma1On && _gemma2On && _gemma3On && _gemma4On && _gemma5On && _gemma6On && _gemma7On)
            {
                // The order was broken, so only the normal completion runs; Success is called only
                // when the talk line finishes, through its callback.
                if (!_easterEgg)
                {
                    UnityEngine.Debug.Log("Fine Minigame");
                    _parent.PlaySound("complete", "AMCARC04_SFI02", 1f);
                    _parent.Talk("1694", "1694", () =>
                    {

                        _parent.Success();
                    });
                }
                else
                {
                    // The order was kept, so the event is written and the seven emitters are
                    // stopped before the same completion as the other branch.
                    UnityEngine.Debug.Log("EasterEggSbloccato!");
                    DispatchEasterEggSuccess();
                    // Objects Emiter1 to Emiter7 are expected in the scene, each with an
                    // EmitterGemma component.
                    GameObject.Find("Emiter1").GetComponent<EmitterGemma>().isStarted = false;
                    GameObject.Find("Emiter2").GetComponent<EmitterGemma>().isStarted = false;
                    GameObject.Find("Emiter3").GetComponent<EmitterGemma>().isStarted = false;
                    GameObject.Find("Emiter4").GetComponent<EmitterGemma>().isStarted = false;
                    GameObject.Find("Emiter5").GetComponent<EmitterGemma>().isStarted = false;
                    GameObject.Find("Emiter6").GetComponent<EmitterGemma>().isStarted = false;
                    GameObject.Find("Emiter7").GetComponent<EmitterGemma>().isStarted = false;


                    UnityEngine.Debug.Log("Fine Minigame");
                    _parent.PlaySound("complete", "AMCARC04_SFI02", 1f);
                    _parent.Talk("1694", "1694", () =>
                    {
                        _parent.Success();
                    });
                }
            }
        }
        /// <summary>
        /// Scans the scene element's children and marks every gem found there as placed and
        /// visible. It does not call UpdateEasterEgg, so restored gems do not advance the order
        /// counter.
        /// </summary>
        public void CheckStartingState()
        {
            foreach (AdventureElementLogic child in AdventureLogicUtils.Self.currentSceneElement.childs)
            {
                if (child.Def.ID == "ITEM_Gemma1")
                {
                    _gemma1.renderer.enabled = true;
                    _gemma1On = true;
                }
                if (child.Def.ID == "ITEM_Gemma2")
                {
                    _gemma2.renderer.enabled = true;
                    _gemma2On = true;
                }
                if (child.Def.ID == "ITEM_Gemma3")
                {
                    _gemma3.renderer.enabled = true;
                    _gemma3On = true;
                }
                if (child.Def.ID == "ITEM_Gemma4")
                {
                    _gemma4.renderer.enabled = true;
                    _gemma4On = true;
                }
                if (child.Def.ID == "ITEM_Gemma5")
                {
                    _gemma5.renderer.enabled = true;
                    _gemma5On = true;
                }
                if (child.Def.ID == "ITEM_Gemma6")
                {
                    _gemma6.renderer.enabled = true;
                    _gemma6On = true;
                }
                if (child.Def.ID == "ITEM_Gemma7")
                {
                    _gemma7.renderer.enabled = true;
                    _gemma7On = true;
                }

            }
        }



        /// <summary>
        /// Questa e' di aggiornamento e viene chiamata ogni frame.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // This timer grows every frame so OnNextSolutionStep can keep its five-second spacing.
            _nextSolutionStepDelayer += Time.deltaTime;

        }
        /// <summary>
        /// Questa viene chiamata dopo un certo tempo.
        /// </summary>
        public override void OnNextSolutionStep()
        {
            // With accessibility on, a step that comes less than five seconds after the last one
            // is dropped (for example at 3.2 s, while 5.1 s passes). With accessibility off, every
            // call passes and resets the timer.
            if (_nextSolutionStepDelayer < 5f && AdventureConfig.AccessibilityToggle)
                return;
            _nextSolutionStepDelayer = 0f;

            // On the first step only: if the character holds none of the seven gems, an exit is
            // scheduled after an easing of length 6 with accessibility on, or 1 without.
            if (!_flagMustExit)
            {
                if (!AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma1") &&
                    !AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma2") &&
                    !AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma3") &&
                    !AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma4") &&
                    !AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma5") &&
                    !AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma6") &&
                    !AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma7"))
                {
                    Easing.easeFloat(0f, 1f, AdventureConfig.AccessibilityToggle ? 6 : 1, EasingType.Linear).setOnEasingComplete(() =>
                    {
                        // The exit is skipped if another minigame has become current in the
                        // meantime.
                        if (_parent == MiniGame.current)
                            _parent.Exit();
                    });
                }
                _flagMustExit = true;
            }


            // At most one gem is dragged per step: the lowest-numbered one that is held and not
            // yet placed.
            if (!_gemma1On && AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma1"))
            {
                MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_Gemma1", "layer1");

            }
            else if (!_gemma2On && AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma2"))
            {
                MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_Gemma2", "layer2");

            }
            else if (!_gemma3On && AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma3"))
            {
                MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_Gemma3", "layer3");

            }
            else if (!_gemma4On && AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma4"))
            {
                MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_Gemma4", "layer4");

            }
            else if (!_gemma5On && AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma5"))
            {
                MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_Gemma5", "layer5");

            }
            else if (!_gemma6On && AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma6"))
            {
                MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_Gemma6", "layer6");

            }
            else if (!_gemma7On && AdventureLogicUtils.Self.currentCharacterElement.inventory.HasChild("ITEM_Gemma7"))
            {
                MiniGamesUtils.AutomationDragOnAdventureViewElement("ITEM_Gemma7", "layer7");
            }
            else
            {
                // When no gem is left to drag and accessibility is on, a single exit is scheduled
                // after an easing of length 6.
                if (AdventureConfig.AccessibilityToggle)
                {
                    if (!_alreadyExit)
                    {
                        Easing.easeFloat(0f, 1f, 6, EasingType.Linear).setOnEasingComplete(() =>
                        {
                            if (_parent == MiniGame.current)
                                _parent.Exit();
                        });
                    }
                    _alreadyExit = true;
                }
            }
        }

        /// <summary>
        /// Gets the event manager service and writes EASTEREGGCOVER against the current scene
        /// element. It is called only when all gems were placed in the hidden order.
        /// </summary>
        private void DispatchEasterEggSuccess()
        {
            PelveTec.Events.IEventManager eventManager = ApplicationManager.current.Services.Get<PelveTec.Events.IEventManager>() as PelveTec.Events.IEventManager;
            eventManager.WriteEvent(AdventureLogicUtils.Self.currentSceneElement, "EASTEREGGCOVER");
        }
    }
}
	
	/// <summary>
	/// Base library minigame. Initialize stores the light's start position, fills RandomTitleList
	/// and then starts the first state. Subclasses set the light name before base.Initialize and
	/// override StartFirstState.
	/// </summary>
	public class AMCARC07_SFI01 : InteractiveBackGround
    {

        /// <summary>
        /// The light's starting position, captured in Initialize and restored every ten seconds by
        /// Update.
        /// </summary>
        protected Vector3 _currentLightPos;
        /// <summary>
        /// Subclasses must set this before calling base.Initialize, because Initialize looks up the
        /// light by this name.
        /// </summary>
        protected string _currentLightName= "AMCARC07-SFI01_Light";
        /// <summary>
        /// Click handlers for the book children whose names have no "f"; built once by setupBooks
        /// and null until then.
        /// </summary>
        public List<IAdventureElementView> BooksIO;
        /// <summary>
        /// Counts helper steps; AMCARC07_SFI01_BaseState0 reads it and increments it.
        /// </summary>
        public int nSolutionTry = 0;
        protected float _timeToResetPositionOfLight;

        /// <summary>
        /// Indexed by the number after "wBook_", so book numbers must stay between 0 and 99.
        /// </summary>
        public  MiniGames.AMCARC07SFI01.BiblioBookDef[] RandomTitleList = new MiniGames.AMCARC07SFI01.BiblioBookDef[100];

        public override void Initialize()
        {
            base.Initialize();


            _currentLightPos = GameObject.Find(_currentLightName).transform.position;
            // Titles are loaded before the first state starts, so they already exist when any
            // state runs.
            LoadBookList();
            StartFirstState();
        }

        public virtual void StartFirstState()
        {
            _stateManager.Change(new MiniGames.AMCARC07SFI01.AMCARC07_SFI01_State0(this));
        }



        public  override void Update()
        {
            base.Update();
            _timeToResetPositionOfLight += Time.deltaTime;
            // Every ten seconds the light is moved back to its start. For example, at 10.02 s it
            // is reset and the timer goes back to 0.
            if (_timeToResetPositionOfLight > 10f)
            {
                GameObject.Find(_currentLightName).transform.position = _currentLightPos;
                _timeToResetPositionOfLight = 0f;
            }
        }
        /// <summary>
        /// Builds the handlers only once; later calls return early because BooksIO is already set.
        /// Children whose name contains "f" are skipped, and every other child gets a TAKE handler
        /// that calls OnBook.
        /// </summary>
        public void setupBooks()
        {
            if (BooksIO != null)
                return;

            BooksIO = new List<IAdventureElementView>();

            GameObject books = GameObject.Find("books");
            for (int i = 0; i < books.transform.childCount; i++)
            {
                GameObject child = books.transform.GetChild(i).gameObject;
                if (child.name.Contains("f"))
                    continue;
                BooksIO.Add(MiniGamesUtils.CreateNewActiveViewElementOnGameObject(child.name, "TAKE", OnBook));
            }
        }
        public void disableBooks()
        {
        }

       
        /// <summary>
        /// Hides the renderer of every child of "books", including the "f" ones, but leaves their
        /// handlers in place.
        /// </summary>
        public void hideBooks()
        {
            GameObject books = GameObject.Find("books");
            for (int i = 0; i < books.transform.childCount; i++)
            {
                GameObject child = books.transform.GetChild(i).gameObject;
                child.renderer.enabled = false;
            }
        }

        /// <summary>
        /// Expects setupBooks to have run, since it iterates BooksIO; each handler is destroyed
        /// before the base teardown.
        /// </summary>
        public override void Destroy()
        {
            foreach (IAdventureElementView book in BooksIO)
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(book, true);
            base.Destroy();
        }

        /// <summary>
        /// Forwards the clicked element's ID to the current state, which must derive from
        /// AMCARC07_SFI01_BaseState for the cast to hold.
        /// </summary>
        public void OnBook(ActionLogic action)
        {
            ((MiniGames.AMCARC07SFI01.AMCARC07_SFI01_BaseState)(_stateManager.Current)).OnBook(action.parent.parentElement.Def.ID);
        }
         /// <summary>
         /// Loads the titles from the XML file and gives each "w" child a title picked with
         /// UnityEngine.Random.Range from the list. The title is keyed by the number after
         /// "wBook_", so wBook_12 fills RandomTitleList[12]. Picks are not removed, so two books
         /// can share a title.
         /// </summary>
         public void LoadBookList()
        {
            XMLLoader loader = new XMLLoader();
            MiniGames.AMCARC07SFI01.BiblioDef currentBiblio = loader.Load<MiniGames.AMCARC07SFI01.BiblioDef>("Assets/Resources/MiniGames/AMCARC07-SFI0X_books.xml");

            List<MiniGames.AMCARC07SFI01.BiblioBookDef> currenList = new List<MiniGames.AMCARC07SFI01.BiblioBookDef>(currentBiblio.BooksArray);
            GameObject booksW = GameObject.Find("books");
            int j = 0;
            for (int i = 0; i < booksW.transform.childCount; i++)
            {
                GameObject child = booksW.transform.GetChild(i).gameObject;
                if (child.name.Contains("w"))
                {
                    // The name must be "wBook_" followed by an integer; int.Parse throws for any
                    // other "w" name.
                    j = int.Parse(child.name.Replace("wBook_", string.Empty));
                    int o = UnityEngine.Random.Range(0, currenList.Count);
                    MiniGames.AMCARC07SFI01.BiblioBookDef currentBook = currenList[o];
                    UnityEngine.Debug.Log("---->" + j);
                    RandomTitleList[j] = currentBook;
                }
            }
           
        }

         /// <summary>
         /// For a "w" name, speaks the assigned title with the EMPTY dialog and returns it. For an
         /// "r" name, speaks the fixed line and returns its text. Any other name speaks nothing and
         /// returns an empty string. "w" is tested first, so a name containing both letters is
         /// treated as "w".
         /// </summary>
         public string GetPhraseByBookName(string bookName)
         {
             if (bookName.Contains("w"))
             {
                 int bookNumber = int.Parse(bookName.Replace("wBook_", string.Empty));
                 Talk(RandomTitleList[bookNumber].Title, "EMPTY");

                 return RandomTitleList[bookNumber].Title;
             }
             if (bookName.Contains("r"))
             {
                 Talk("1296", "AMCARC07-SFIX_diag01");

                 return "[AMCARC07-SFIX_diag01]//questo e' un libro 'rosso', ma non e' quello che cerco.";
             }
             return string.Empty;
         }

         /// <summary>
         /// Returns a shuffled copy by moving randomly picked items from inputList into a new list,
         /// so the caller's list ends up empty. For example, [a, b, c] with picks 1, 0, 0 gives [b,
         /// a, c].
         /// </summary>
         private List<E> MixList<E>(List<E> inputList)
         {

             List<E> listTemp = new List<E>();
             System.Random _random = new System.Random();
             int RandomNumber = 0;
             while (inputList.Count > 0)
             {
                 RandomNumber = _random.Next(0, inputList.Count);
                 listTemp.Add(inputList[RandomNumber]);
                 inputList.RemoveAt(RandomNumber);
             }
             return listTemp;
         }
    }
		

		/// <summary>
		/// Same library game with its own light and first state; the name is set before
		/// base.Initialize because the base looks up the light.
		/// </summary>
		public class AMCARC07_SFI02 : AMCARC07_SFI01
    {
        public override void Initialize()
        {
            _currentLightName = "AMCARC07-SFI02_Light";
            base.Initialize();
        }

        public override void StartFirstState()
        {
            _stateManager.Change(new MiniGames.AMCARC07SFI01.AMCARC07_SFI02_State0(this));
        }
    }	
	
	
	/// <summary>
	/// Library variant that can open a page-flipping book. OpenBook creates the book and removes
	/// the shelf handlers. Update then drives the book, pausing it while the pointer is over an
	/// adventure element or the view is in action navigation, and glides the camera toward a fixed
	/// pose.
	/// </summary>
	public class AMCARC07_SFI03 : AMCARC07_SFI01
    {


        /// <summary>
        /// Null until OpenBook runs; Update and Destroy check it before using it.
        /// </summary>
        public BookFlip book;
        private GameObject bookBackground;
        /// <summary>
        /// Handlers on Pages_Right and Pages_Left, created by CreatePagesHandlers and set back to
        /// null by DestroyPagesHandlers.
        /// </summary>
        protected IAdventureElementView _turnPageLeftHandler;
        protected IAdventureElementView _turnPageRightHandler;
        public BookFlip bookCopy;

        /// <summary>
        /// The pose the camera moves toward each frame while the book is open.
        /// </summary>
        protected Quaternion targetCameraRotationOnBook = Quaternion.Euler(new Vector3(1.218806f, 16.98772f, 5.324367f));
        protected Vector3 targetCameraPostionOnBook = new Vector3(-1.520792f, -3.550024f, -1.355539f);

        public override void Initialize()
        {
            _currentLightName = "AMCARC07-SFI03_Light";
            base.Initialize();
        }

        public override void StartFirstState()
        {
            _stateManager.Change(new MiniGames.AMCARC07SFI01.AMCARC07_SFI03_State0(this));
        }



        public override void Update()
        {
            base.Update();

            if (book != null)
            {
                book.Update();
                GameObject overObject = Adventure.current.ui.inputManager.GetOver();
                // Because && binds tighter than ||, this pauses when the pointer is over an object
                // with an AdventureElementViewBehaviour, or whenever the view is in its
                // actions-navigation state. Only a Default book is paused and only a Paused book
                // is resumed, so other book states are left alone.
                if (overObject != null && overObject.GetComponent<AdventureElementViewBehaviour>() != null || (((PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default)Adventure.current.view).StateManager.Current is PelveTec.AdventureEngine.ViewModes.Default.AdventureView_Default_State_ActionsNavigation))
                {
                    if (book.StateManager.Current is BookState_Default)
                        book.StateManager.Change(new BookState_Paused(book));


                }
                else
                {
                    if (book.StateManager.Current is BookState_Paused)
                        book.StateManager.Change(new BookState_Default(book));
                }

                // A lerp factor of 2 × deltaTime closes about 3.3 percent of the remaining gap per
                // frame at 60 fps, so the camera approaches the pose smoothly without
                // overshooting.
                Camera.main.transform.localRotation = Quaternion.Lerp(Camera.main.transform.localRotation, targetCameraRotationOnBook, 2f * Time.deltaTime);
                Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, targetCameraPostionOnBook, 2f * Time.deltaTime); ;
            }
        }



        /// <summary>
        /// Loads the background prefab, creates the book and sets MaxPage to 5. It then destroys
        /// the shelf handlers and replaces BooksIO with an empty list, so Destroy no longer sees
        /// them.
        /// </summary>
        public void OpenBook()
        {
            bookBackground = GameObject.Instantiate(Resources.Load("MiniGames/AMCARC07_SFI03/AMCARC07_SFI05")) as GameObject;

            book = BookFlip.Create(new Vector3(-1.306502f, -3.400681f, 0.136294f), Vector3.one * 0.0046f, "MiniGames/AMCARC02_SFI01/Textures/Bookpages1/");
            book.Parent = this;
            book.MaxPage = 5;
            // Inside this loop only, the loop variable hides the book field.
            foreach (IAdventureElementView book in BooksIO)
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(book, true);
            BooksIO = new List<IAdventureElementView>();
        }

        public void ShowScrapBook()
        {
        }


        /// <summary>
        /// Tears down the open book and its background first, then the page handlers, then the
        /// shelf handlers in the base.
        /// </summary>
        public override void Destroy()
        {
            if (book != null)
            {
                book.Destroy();
                book = null;
                GameObject.Destroy(bookBackground);
                
            }
            DestroyPagesHandlers();
            base.Destroy();
        }

        /// <summary>
        /// Each handler is created only if it is missing, so repeated calls never create one twice.
        /// The bindings are crossed: Pages_Right calls hActionTurnLeft, which turns right.
        /// </summary>
        public void CreatePagesHandlers()
        {
            if (_turnPageLeftHandler == null)
            {
                _turnPageLeftHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pages_Right", "GO", hActionTurnLeft);
            }
            if (_turnPageRightHandler == null)
            {
                _turnPageRightHandler = MiniGamesUtils.CreateNewActiveViewElementOnGameObject("Pages_Left", "GO", hActionTurnRight);
            }
        }

        public void DestroyPagesHandlers()
        {
            if (_turnPageLeftHandler != null)
            {
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_turnPageLeftHandler, true);
                _turnPageLeftHandler = null;
            }
            if (_turnPageRightHandler != null)
            {
                MiniGamesUtils.DestroyActiveViewElementOnGameObject(_turnPageRightHandler, true);
                _turnPageRightHandler = null;
            }
        }

        /// <summary>
        /// Bound to Pages_Right, and despite its name it turns the page right.
        /// </summary>
        public void hActionTurnLeft(ActionLogic action)
        {
            OnTurnRight();
        }

        public void hActionTurnRight(ActionLogic action)
        {
            OnTurnLeft();
        }

        /// <summary>
        /// Requires an open book. A paused book is first switched to Default so an active state
        /// handles the turn; both branches then call TurnRight on the current state.
        /// </summary>
        public void OnTurnRight() 
        {
            if (book.StateManager.Current is BookState_Paused)
            {
                book.StateManager.Change(new BookState_Default(book));
                ((BookState)book.StateManager.Current).TurnRight(false, true);
            }
            else
            {
                ((BookState)book.StateManager.Current).TurnRight(false, true);
            }

        }

        /// <summary>
        /// Mirrors OnTurnRight: a paused book is resumed before TurnLeft is called on its current
        /// state.
        /// </summary>
        public void OnTurnLeft() 
        {
            if (book.StateManager.Current is BookState_Paused)
            {
                book.StateManager.Change(new BookState_Default(book));
                ((BookState)book.StateManager.Current).TurnLeft(false, true);
            }
            else
            {
                ((BookState)book.StateManager.Current).TurnLeft(false, true);
            }

        }
    }	
		
		
	/// <summary>
	/// Same library game with its own light and first state; the name is set before
	/// base.Initialize.
	/// </summary>
	public class AMCARC07_SFI04 : AMCARC07_SFI01
    {
        public override void Initialize()
        {
            _currentLightName = "AMCARC07-SFI04_Light";
            base.Initialize();
        }

        public override void StartFirstState()
        {
            _stateManager.Change(new MiniGames.AMCARC07SFI01.AMCARC07_SFI04_State0(this));
        }
    }


namespace MiniGames.AMCARC07SFI01
{
    /// <summary>
    /// XML root whose BooksArray element holds Book items; each Book's text content becomes its
    /// Title through XmlText.
    /// </summary>
    [XmlRootAttribute("AMCARC07_SFI01_books")]
    public class BiblioDef
    {
        [XmlArray("BooksArray"), XmlArrayItem("Book")]
        public BiblioBookDef[] BooksArray;

    }
    [XmlType("Book")]
    public class BiblioBookDef
    {
        [XmlText]
        public string Title=string.Empty;
    }
	
	/// <summary>
	/// Holds the owning game and the seconds since this state began; OnBook does nothing here and
	/// is meant for states to override.
	/// </summary>
	public class AMCARC07_SFI01_BaseState : MiniGameState
    {
        protected AMCARC07_SFI01 _parent;
        protected float _time;

        public AMCARC07_SFI01_BaseState(AMCARC07_SFI01 parent_)
        {
            _parent = parent_;
        }

        public override void Update()
        {
            base.Update();
            _time += Time.deltaTime;
        }
        public virtual void OnBook(string bookGameObjectName)
        {
        }
    }
	
	
	public class AMCARC07_SFI01_BaseState0 : AMCARC07_SFI01_BaseState
    {
        protected int nSolutionTry = 0;

        public AMCARC07_SFI01_BaseState0(AMCARC07_SFI01 parent_)
            : base(parent_)
        {
        }

        /// <summary>
        /// Nothing happens until one second has passed. After that, each step either clicks a
        /// random book or, once the parent's counter is not negative, runs
        /// OnNextSolutionStepFinally; the parent's counter is incremented in both cases.
        /// </summary>
        public override void OnNextSolutionStep()
        {
            base.OnNextSolutionStep();

            if (_time > 1f)
            {
                if (_parent.nSolutionTry < 0)
                {
                    IAdventureElementView randomBook = _parent.BooksIO[UnityEngine.Random.Range(0, _parent.BooksIO.Count)];
                    MiniGamesUtils.AutomationClickOnViewElementAction(randomBook, 0);

                }
                else
                {
                    OnNextSolutionStepFinally();
                }
                _parent.nSolutionTry++;
            }
        }

        /// <summary>
        /// Clicks a random handler from BooksIO, so at least one must exist. After the click's
        /// callback, it speaks a line and schedules an exit after an easing of length 4, which is
        /// skipped if another minigame has become current by then.
        /// </summary>
        protected virtual void OnNextSolutionStepFinally()
        {

            IAdventureElementView randomBook = _parent.BooksIO[UnityEngine.Random.Range(0, _parent.BooksIO.Count)];
            MiniGamesUtils.AutomationClickOnViewElementAction(randomBook, 0, () =>
            {
                _parent.Talk("1298", "1298");


                Easing.easeFloat(0f, 1f, 4, EasingType.Linear).setOnEasingComplete(() =>
                {
                    if (MiniGame.current == _parent)
                        _parent.Exit();
                });

            });

        }
    }


}
