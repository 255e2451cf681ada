/// <summary>
/// Base type for per-scene parameters, which SceneParamsRepository stores and GetParams casts back.
/// </summary>
public class BaseSceneParams
{
    public BaseSceneParams()
    {
    }
}
