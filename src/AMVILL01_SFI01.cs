/*
 * Minigame background that hands its behavior to states: Initialize starts the state manager in
 * AMVILL01_SFI01_State0, and button clicks are passed to whichever state is current. The public
 * views and flags are fields that states can reach through their parent reference.
 */
using PelveTec.AdventureEngine;
using PelveTec.States;
using UnityEngine;

public class AMVILL01_SFI01 : InteractiveBackGround
{
   public IAdventureElementView[] AMVILL01_SFI01_osservaCadavereList;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavere1;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavere2;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavere3;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavere4;
   public IAdventureElementView[] AMVILL01_SFI01_osservaCadavereDettaglioList;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavereDettaglio1;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavereDettaglio2;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavereDettaglio3;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavereDettaglio3b;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavereDettaglio4;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavereDettaglio5;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavereDettaglio6;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavereDettaglio6b;
   public IAdventureElementView AMVILL01_SFI01_osservaCadavereDettaglio7;
   public bool AMVILL01_SFI01_infocadavere_1;
   public bool AMVILL01_SFI01_infocadavere_2;

   public override void Initialize()
   {
      base.Initialize();
      base._stateManager.Change(new MiniGames.AMCARC10SFI01.AMVILL01_SFI01_State0(this));
   }

   public override void Exit()
   {
      base.Exit();
   }

   /// <summary>
   /// Expects the current state to derive from AMVILL01_SFI01_BaseState; otherwise the as-cast
   /// yields null.
   /// </summary>
   public void OnBottoneClick(ActionLogic action)
   {
      (base._stateManager.Current as MiniGames.AMCARC10SFI01.AMVILL01_SFI01_BaseState).OnBottoneClick(action);
   }
}
