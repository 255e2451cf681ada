// The Map scene: what its scene file holds for MapInstaller.
namespace Host
{
    public static partial class Scenes
    {
        static void BuildMap()
        {
        }
    }
}
