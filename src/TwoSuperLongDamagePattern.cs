/*
 * Combines two super items. Each of the first two items runs its combination animation with the
 * other as partner; after 0.7 seconds both take damage, then a pooled fireball flies from the
 * first item to each remaining node. Each arrival releases its fireball, publishes damage for its
 * node and counts down, and the coroutine checks once per frame until all fireballs have landed.
 */
using System.Collections;
using GameEvents = Events.GameEvents;
using UnityEngine;

public class TwoSuperLongDamagePattern : BaseDamagePattern
{
	private TwoSuperLongDamagePatternParams _params;
	private int _countItemsToDamage = 0;
	private SuperLongFireballFactory _factory;

	public TwoSuperLongDamagePattern(SuperLongFireballFactory factory)
	{
		_factory = factory;
	}
	
	public override IEnumerator DealDamage(BaseDamagePatternParams @params)
	{
		_params = @params as TwoSuperLongDamagePatternParams;
		// The first two nodes are damaged directly, so Count-2 fireballs are awaited, and with
		// exactly two nodes the wait loop is skipped. Example: 6 nodes send 4 fireballs.
		_countItemsToDamage = _params.Nodes.Count - 2;

		BaseItem firstItem = _params.Nodes[0].Item;
		BaseItem secondItem = _params.Nodes[1].Item;

		ISuperable items1Superable = firstItem.GetSuperableProperty();
		ISuperable items2Superable = secondItem.GetSuperableProperty();
		
		items1Superable.AnimateTwoSuperLongCombination(secondItem);
		items2Superable.AnimateTwoSuperLongCombination(firstItem);

		firstItem.SetDamageSource(DamageSource.SuperLongExplosion);
		secondItem.SetDamageSource(DamageSource.SuperLongExplosion);
		
		yield return new WaitForSeconds(0.7f);

		Vector3 fireballStartPosition = firstItem.transform.position.AddZ(-30);
		
		EventPublisher.Publish(new GameEvents.DealDamageToNode(_params.Nodes[0]));
		EventPublisher.Publish(new GameEvents.DealDamageToNode(_params.Nodes[1]));

		for (int i = 2; i < _params.Nodes.Count; i++)
		{
			SuperLongFireball fireball = _factory.GetInstance();
			fireball.transform.position = fireballStartPosition;
			fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
		}
		
		while (_countItemsToDamage != 0)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	private void OnFireballMoveFinished(DestroyNode node, SuperLongFireball fireball)
	{
        _factory.ReleaseInstance(fireball);
        EventPublisher.Publish(new GameEvents.DealDamageToNode(node));
        _countItemsToDamage--;
    }
}
