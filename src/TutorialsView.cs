/*
 * Lists tutorial prefabs by level type and number, and returns the first entry that matches, or
 * null when none does.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialsView : MonoBehaviour
{
    [System.Serializable]
    public class TutorialData
    {
        public LevelType LevelType;
        public int Number;
        public GameObject Prefab;
    }
    public List<TutorialData> TutorialsData = new List<TutorialData>();
    public Transform TutorialsParent;

    public GameObject GetPrefab(LevelType levelType, int number)
    {
        // Stored numbers are one above the key they answer: a key of 4 matches Number 5.
        TutorialData data = TutorialsData.FirstOrDefault(c => c.LevelType == levelType && c.Number == number + 1);
        if (data == null)
        {
            return null;
        }
        return data.Prefab;
    }
}
