 
/*
 * Two cell kinds: Head is 0 and Tail is 1, so an unset value reads as Head.
 */
namespace Game
{
 public enum BlizzardCellType
 {
     Head,
     Tail
 }
}
