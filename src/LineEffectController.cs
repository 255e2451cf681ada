/*
 * Starts a line effect by setting the animator's "active" flag and restarting every sprite
 * animator from its first frame.
 */
using UnityEngine;

public class LineEffectController : MonoBehaviour
{
	public tk2dSpriteAnimator[] SpriteAnimators;
	
	public Animator MainAnimator;
	
	public void Play()
	{
		MainAnimator.SetBool("active", true);

        ResetAnimation();
	}
	
	public void ResetAnimation()
	{
		foreach(var anim in SpriteAnimators)
		{
			anim.StopAndResetFrame();
			anim.Play();
		}
	}
}
