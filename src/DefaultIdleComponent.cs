/*
 * Plays occasional idle clips: Update counts _idleTime down from 5 s and, once it is spent and the
 * animator is not playing, PlayIdleAnimation builds a clip name from the item type and restarts
 * the countdown.
 */
using UnityEngine;

public class DefaultIdleComponent : MonoBehaviour, IIdleComponent
{
	[SerializeField] protected tk2dSpriteAnimator _animator;


	protected BaseItem _item;
	protected string _value;
	protected float _minIdleAnimationDelay = 2f;
	protected float _maxIdleAnimationDelay = 5f;

	protected float _idleTime = 5f;
	protected bool InitNeeded = true;

	protected ItemType _type = ItemType.count;
	
	public tk2dSpriteAnimator Animator { get { return _animator; } }

	public void Initialize()
	{
	}

	protected void Update()
	{
		_idleTime -= Time.deltaTime;
		if (_idleTime <= 0 && !_animator.Playing)
		{
			PlayIdleAnimation();
		}
	}

	public void PlayIdleAnimation()
	{
		_item = GetComponent<BaseItem>();
		_type = _item.ItemType;

	    // Only Yeti and Diamond have idle clips; any other type is set to count, which skips
	    // playback below.
	    switch (_type)
        {
            case ItemType.Yeti:
				_value = (_item as Yeti).Data.Type.ToString();
                break;
			case ItemType.Diamond:
				_value = null;
				break;
            default:
                _type = ItemType.count;
                break;
        }

		InitNeeded = false;

	    if (_type != ItemType.count)
	    {
            // Random delay between 2 and 5 s, e.g. Random.value 0.5 gives 3.5 s; the clip name
            // becomes "Yeti_<type>_idle" or "Diamond_idle".
            _idleTime = Random.value * (_maxIdleAnimationDelay - _minIdleAnimationDelay) + _minIdleAnimationDelay;
            _animator.Play(_type + ( _value == null ? string.Empty : "_" + _value) + "_idle");
        }
	}
    
	public float PlayAnimation(string aniName)
	{
		_animator.Play(aniName);

		// Clip length in seconds, frames divided by fps.
		return _animator.CurrentClip.frames.Length / _animator.CurrentClip.fps;
	}
}
