/*
 * Passes entry i of the list to slot i, one for each configured TopPerson; the list needs at least
 * as many entries as there are slots.
 */
using System.Collections.Generic;

using UnityEngine;

public class TopController : MonoBehaviour
{
    [SerializeField]
    List<TopPerson> _persons = new List<TopPerson>();

    public void Initialize(List<TopPersonData> personsData)
    {
        for (int i = 0; i < _persons.Count; i++)
        {
            _persons[i].Initialize(i, personsData[i]);
        }
    }
}
