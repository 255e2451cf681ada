// The Game scene: what its scene file holds for GameInstaller.
namespace Host
{
    public static partial class Scenes
    {
        static void BuildGame()
        {
        }
    }
}
