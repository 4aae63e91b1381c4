/*
 * Animates a named piece into place. Initialize finds the piece and builds an empty target object
 * beside it. Update eases the piece toward that target while _time is under 3, then rocks it, and
 * after 5 hands off to State6.
 */
namespace MiniGames.AMCARC08SFI01
{
	using UnityEngine;
	using PelveTec.States;
	
	public class AMCARC08_SFI01_State5 : AMCARC08_SFI01_BaseState
	{
		protected string _pieceName;
		protected GameObject _pieceGo;
		protected GameObject _animTarget1;
		
		
		public AMCARC08_SFI01_State5(AMCARC08_SFI01 parent_) : base(parent_)
		{
		}
		
		/// <summary>
		/// pieceName must name an existing scene object, because Initialize reads its transform
		/// straight after GameObject.Find.
		/// </summary>
		public AMCARC08_SFI01_State5(AMCARC08_SFI01 parent_, string pieceName) : base(parent_)
		{
			_pieceName = pieceName;
		}
		
		public override void Initialize()
		{
			base.Initialize();
			Debug.Log(_pieceName);
			_pieceGo = GameObject.Find(_pieceName);
			// The target shares the piece's parent, so its fixed local pose is in the same space
			// as the piece.
			_animTarget1 = new GameObject();
			_animTarget1.transform.parent = _pieceGo.transform.parent;
			_animTarget1.transform.localPosition = new Vector3(-0.1019864f,0.05162072f,0.08866153f);
			_animTarget1.transform.localScale = new Vector3(0.827308f,0.827308f,0.827308f);
			_animTarget1.transform.localRotation = Quaternion.Euler(0.6196525f,82.35308f,358.1063f);
		}
		
		public override void Update()
		{
			base.Update();
			if(_time < 3)
			{
				TransformLerp(_pieceGo,_animTarget1,5);
				// Moving the target once _time passes 1 makes a two-leg path: the piece heads for
				// the first pose, then follows the target to the second.
				if (_time > 1)
				{
					_animTarget1.transform.localPosition = new Vector3(-0.1005127f,0.04950516f,0.02523861f);
				}
			}
			else
			{ 
					// The piece takes the target's rotation plus a z offset of Sin(...) * 4, so it
					// rocks within ±4 degrees.
					_pieceGo.transform.localRotation = Quaternion.Euler(_animTarget1.transform.localRotation.eulerAngles.x,_animTarget1.transform.localRotation.eulerAngles.y,_animTarget1.transform.localRotation.eulerAngles.z + Mathf.Sin(Time.time / 2 * Mathf.Cos(Time.time * 1)) * 4); 
			}
			
			if (_time > 5)
			{
				_stateManager.Change( new AMCARC08_SFI01_State6(_parent));
			}
		}
		
		/// <summary>
		/// Each call moves a toward b by a fraction of 5 * deltaTime, about 0.083 at 60 fps. It
		/// blends world position and rotation but local scale.
		/// </summary>
		private void TransformLerp(GameObject a, GameObject b,float speed)
		{
			a.transform.position = Vector3.Lerp(a.transform.position,b.transform.position, speed * Time.deltaTime);
			a.transform.rotation = Quaternion.Lerp(a.transform.rotation,b.transform.rotation, speed * Time.deltaTime);
			a.transform.localScale = Vector3.Lerp(a.transform.localScale,b.transform.localScale, speed * Time.deltaTime);
		}
	}
}
