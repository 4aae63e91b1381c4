/*
 * Rain and camera sway: Update spawns a RainSplashSoft2 prefab at a random viewport point 9 units
 * ahead each time Time.time passes a timer, then sets the timer 0 to _time seconds ahead. It also
 * eases the main camera toward the mouse offset from screen center divided by 1000, with the
 * target position clamped to x in -0.1..0.1 and y in 0.9..1.1.
 */
using System;
using PelveTec.AdventureEngine;
using PelveTec.States;
using UnityEngine;

public class CadavereRain : MonoBehaviour
{
   public float _time = 0.25f;
   private GameObject _splash;
   private GameObject _rain;
   private float _timer;
   private Color _tempColor;

   private void Awake()
   {
      this._splash = Resources.Load("Prefabs/Common/Fx/RainSplashSoft2") as GameObject;
   }

   private void Start()
   {
      UnityEngine.Object.Destroy(this);
   }

   private void RandomlyResetTimer()
   {
      this._timer = Time.time + UnityEngine.Random.Range(0f, this._time);
   }

   private void Update()
   {
      if (Time.time > this._timer)
      {
         GameObject temp = UnityEngine.Object.Instantiate(this._splash, Camera.mainCamera.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 9f)), Quaternion.Euler(new Vector3(0f, 0f, 0f))) as GameObject;
         this.RandomlyResetTimer();
      }
      // E.g. the mouse 300 px right of center adds 0.3 to the target x before clamping.
      Vector2 screenPoint = new Vector2(Input.mousePosition.x - (Screen.width / 2), Input.mousePosition.y - (Screen.height / 2)) / 1000f;
      Vector3 vector3 = new Vector3(Camera.main.transform.position.x + screenPoint.x, Camera.main.transform.position.y + screenPoint.y, Camera.main.transform.position.z);
      vector3.x = Mathf.Clamp(vector3.x, -0.1f, 0.1f);
      vector3.y = Mathf.Clamp(vector3.y, 0.9f, 1.1f);
      // A lerp factor of 0.5 * deltaTime closes roughly half the gap per second, giving a slow
      // drift.
      Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, vector3, 0.5f * Time.deltaTime);
   }
}
