/*
 * Tracks a blizzard chain as a list ordered from its last Next-linked part to its head, removing
 * the part at index 0 at most once per iteration until ResetDamageToggle is called.
 */
using System.Collections.Generic;
using GameEvents = Events.GameEvents;
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class BlizzardLinkData
	{
		public BlizzardLinkType LinkType;
		public ItemCoords Coords;

		public BlizzardLinkData(BlizzardLinkType linkType, ItemCoords coords)
		{
			LinkType = linkType;
			Coords = coords;
		}
	}

	public class BlizzardController
	{
		readonly FieldRepository _field;
	    
		List<Blizzard> _parts = new List<Blizzard>();
		bool _alreadyDamagedInThisIteration = false;
		bool _damagedInThisMove;

		public BlizzardController(FieldRepository field)
		{
			_field = field;
		}

		public bool DamagedInThisMove { get { return _damagedInThisMove; } set { _damagedInThisMove = value; } }

		public void AddPartsRecursively(Blizzard head)
		{
			_parts.Add(head);

			if (head.Data.Next != null)
			{
				// Walks Next links through the field's Blizzard blockers, so each link must point
				// at a cell holding a Blizzard.
				var next = _field.GetCell(head.Data.Next.Coords).Blockers[ItemType.Blizzard] as Blizzard;
				AddPartsRecursively(next);
			}
		}

		public void InsertPartAfterHead(Blizzard part)
		{
			var head = GetHead();
			// From [A, H], adding P gives [A, P, H], so the head stays last.
			_parts.RemoveAt(_parts.Count - 1);
			_parts.Add(part);
			_parts.Add(head);
		}

		public void InitializeParts(Blizzard head)
		{
			AddPartsRecursively(head);
			// For the chain H to A to B the list becomes [B, A, H]: the far end is first and the
			// head last.
			_parts.Reverse();
			_parts.ForEach(c => { c.BlizzardController = this; });
		}
		
		public void DamageBlizzard()
		{
			if(_alreadyDamagedInThisIteration)
				return;
		    
		    SoundController.Play(SoundType.g_blizzard_damage);

			// Requires a non-empty list, as GetHead does, so callers check IsAlive; only losing
			// the last part publishes CheckTask, and earlier losses award a score point.
			var damagedBlock = _parts[0];
			_parts[0].Destroy();
			_parts.RemoveAt(0);

			if(_parts.Count == 0)
				EventPublisher.Publish(new GameEvents.CheckTask(damagedBlock, true));
			else
                EventPublisher.Publish(new GameEvents.AddPointToScoreEvent(damagedBlock));

			_alreadyDamagedInThisIteration = true;
			DamagedInThisMove = true;
			EventPublisher.Publish(new GameEvents.ItemLevelChanged());
		}
		
		public Blizzard GetHead()
		{			
			return _parts[_parts.Count - 1];
		}

		public void ResetDamageToggle()
		{
			_alreadyDamagedInThisIteration = false;
		}

		public bool IsAlive()
		{
			return _parts.Count > 0;
		}
	}
}
