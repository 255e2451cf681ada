/// <summary>
/// Maps a LevelTarget to the name of the sprite that draws it.
/// </summary>
public interface ITaskGraphicsController
{
    string GetSpriteName(LevelTarget levelTarget);
}
