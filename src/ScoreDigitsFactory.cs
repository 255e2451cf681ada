/*
 * Creates 81 ScoreDigits instances through the base factory when Unity calls Start.
 */
using UnityEngine;

public class ScoreDigitsFactory : BaseFactory<ScoreDigits>
{
    private void Start()
    {
        for (int i = 0; i < 81; i++)
        {
            CreateInstance();
        }
    }
}
