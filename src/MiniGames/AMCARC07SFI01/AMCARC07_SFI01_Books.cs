/*
 * The XML of the library's book titles and the library minigames' base states.
 */
using UnityEngine;
using PelveTec.AdventureEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;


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
