/*
 * ScriptableObject asset holding the sound list. The static Data property loads the asset named
 * SoundsDatabase from Resources on first use and caches it.
 */
using UnityEngine;

public class SoundsDatabase : ScriptableObject
{
    private static SoundsDatabase instance;
    public SoundsData data = new SoundsData();

    public static SoundsData Data
    {
        get
        {
            if (instance == null)
            {
                instance = (SoundsDatabase)Resources.Load("SoundsDatabase", typeof(SoundsDatabase));
            }
            return instance.data;
        }
        private set
        {
            instance.data = value;
        }
    }

}
