/*
 * Inspector settings: games between level-click offers and window rotation order.
 */
using System.Collections.Generic;
using UnityEngine;

	public class ActionsView : MonoBehaviour
	{
		public int GamesCountBetweenOffers;
		public List<ActionWindowType> Windows = new List<ActionWindowType>();
	}
