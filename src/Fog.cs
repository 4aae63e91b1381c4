/*
 * Keeps varying a GlobalFog's density: each call eases from the current density to a random value
 * between 1 and 2.5 over five seconds, then calls itself again on completion. Nothing starts if
 * the object has no GlobalFog.
 */
using System;
using PelveTec.AdventureEngine;
using PelveTec.States;
using UnityEngine;

public class Fog : MonoBehaviour
{
   private GlobalFog _fog;
   private float _fogControl;
   private UnityEngine.Random _rand;
   private bool _wait;

   private void Start()
   {
      this._fog = base.gameObject.GetComponent<GlobalFog>();
      if (this._fog != null)
      {
         this.ChangeFogDesity();
      }
   }

   public void ChangeFogDesity()
   {
      Easing.easeFloat(this._fog.globalDensity, UnityEngine.Random.Range(1f, 2.5f), 5f, EasingType.InQuintic).setOnEasingProgressFloat(delegate(Easing es, float val)
      {
         this._fog.globalDensity = val;
      }
      ).setOnEasingComplete(delegate()
      {
         this.ChangeFogDesity();
      }
      );
   }

   private void Update()
   {
   }
}
