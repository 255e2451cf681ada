/*
 * Groups garlands by index and activates the groups in ascending order. The lowest group goes
 * first, and each later group follows once every garland of the current group is Activated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
	public class GarlandsController
	{
		/// <summary>
		/// Keyed by Garland.Index; garlands that share an index activate together.
		/// </summary>
		private Dictionary<int, List<Garland>> _garlands = new Dictionary<int, List<Garland>>();
	
		public void AddGarland(Garland garland)
		{
			if (!_garlands.ContainsKey(garland.Index))
			{
				_garlands.Add(garland.Index, new List<Garland>());
			}
		
			_garlands[garland.Index].Add(garland);
		}

		public void Activate(Garland damagedGarland)
		{
			foreach (var garland in _garlands[damagedGarland.Index])
			{
				if (garland.State != GarlandState.Activated)
				{
					return;
				}
			}
		
			SetNextIndexActive(damagedGarland);	
		}

		public void SetFirstIndexActive()
		{
			if (_garlands != null && _garlands.Count > 0)
			{
				var key = _garlands.Keys.ToArray().Min();
				foreach (var garland in _garlands[key])
				{
					garland.SetActive();
				}
			}
		}

		private void SetNextIndexActive(Garland damagedGarland)
		{
			// A missing next index falls back to the smallest index above it, e.g. with indexes 1,
			// 3, 4 and group 1 done, group 3 is next. If none remain, nothing is activated.
			var nextIndex = damagedGarland.Index + 1;
			if (!_garlands.ContainsKey(nextIndex))
			{
				var indexes = _garlands.Keys.ToList();
				indexes.RemoveAll(i => i < nextIndex);
				if (indexes.Count > 0)
				{
					nextIndex = Mathf.Min(indexes.ToArray());
				}
				else
				{
					nextIndex = -1;
				}
			}

			if (nextIndex > -1)
			{
				_garlands[nextIndex].ForEach(garland => garland.SetActive());	
			}
		}
	}
}
