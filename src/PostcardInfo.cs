/*
 * Postcard entry; IsFree treats any Price of zero or below as free.
 */
using UnityEngine;

public class PostcardInfo
{
    public int CardId;
    public string SpriteName;
    public int Price;
    public string VkName;


    public bool IsFree()
    {
        return Price <= 0;
    }
}
