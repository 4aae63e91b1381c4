/*
 * Serializable description of one animation event: at a given frame it performs a
 * SkeletalAnimationManager.ANIM_ACTION, with bind position and rotation offsets, a bone, audio
 * clips, item-drop and physics flags, and strings naming a message target, component, message and
 * parameter.
 */
using UnityEngine;

[System.Serializable]
public class AnimEvent
{
	public int Frame;
	public SkeletalAnimationManager.ANIM_ACTION Action;
	public Vector3 BindPos;
	public Vector3 BindRot;
	public string nameanim;
	public Transform Bone;
	public AudioClip[] audio;
	public bool dropItemOnChange;
	public bool applyPhysicsToObj;
	public string objInteraction = string.Empty;
	
	public string messageGameObjectTargetName;
	public string messageGameObjectComponentName;
	public string messageGameObjectString;
	public string messageGameObjectParameter;
	
	/// <summary>
	/// Defaults are frame 0 and PICK_ITEM with zeroed offsets; the four message strings are not set
	/// here and stay null.
	/// </summary>
	public AnimEvent()
	{
		Frame = 0;
		Action = SkeletalAnimationManager.ANIM_ACTION.PICK_ITEM;
		BindPos = Vector3.zero;
		BindRot = Vector3.zero;
		nameanim = string.Empty;
		Bone = null;
		audio = null;
		objInteraction = string.Empty;
		applyPhysicsToObj = false;
	}
}
