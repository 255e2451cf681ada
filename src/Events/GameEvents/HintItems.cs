/*
 * Message for the hint handler. It holds the coordinates to hint, a delay that defaults to 4f, and
 * a tutorial flag that defaults to false. The list reference is stored as given.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Events.GameEvents
{
    public class HintItems
    {
        public List<ItemCoords> Coords { get; private set; }
        public float Delay { get; private set; }
        public bool ForTutor { get; private set; }

        public HintItems(List<ItemCoords> coords, float delay = 4f, bool forTutor = false)
        {
            Coords = coords;
            Delay = delay;
            ForTutor = forTutor;
        }
    }
}
