/*
 * Runs the seven-gem slot puzzle state. A correct drop (ITEM_GemmaN onto layerN) shows that gem's
 * scene object, sets its placed flag and adds the item to the current scene element, which is where
 * CheckStartingState finds gems placed on an earlier visit. Each correct drop is also checked against
 * a fixed order, and once all seven flags are set the game completes, with an extra event and stopped
 * emitters when that order held throughout. Its OnNextSolutionStep drags the next held gem, then
 * exits after an easing delay.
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
