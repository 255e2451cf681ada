/*
 * A single pooled explosion effect. Initialize hooks the tk2d animator's completion callback, and
 * Animate plays a named clip. When the clip completes, the explosion passes itself back to the
 * injected factory for pooling.
 */
using UnityEngine;
using Zenject;

public class ItemExplosion : MonoBehaviour
{
    [Inject] private IExplosionsFactory _explosionsFactory;
    [SerializeField] private tk2dSpriteAnimator _animator;

    public void Initialize()
    {
        _animator.AnimationCompleted = OnAnimationCompleted;
    }
    
    #region Public

    public void Animate(string animation)
    {
        _animator.Play(animation);
    }

    #endregion

    #region Private

    private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        _explosionsFactory.ReleaseExplosion(this);
    }
    #endregion
}
