/*
 * Asset holding season data, exposed statically through the instance that Initialize registers.
 */
using System.Collections.Generic;
using LevelLoading;
using UnityEngine;

public class SeasonsDatabase : ScriptableObject
{
    static SeasonsDatabase instance;

    public SeasonsData data;

    public SeasonsDatabase()
    {
        
    }

    public static SeasonsData Data
    {
        get
        {
            // Reading Data before Initialize throws, because instance is still null.
            return instance.data;
        }
        private set
        {
            instance.data = value;
        }
    }

    public void Initialize()
    {
        instance = this;
    }

    [System.Serializable]
    public class SeasonsData
    {
        public List<Season> Seasons;
    }
}
