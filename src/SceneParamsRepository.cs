/*
 * Stores one parameter object per scene, replacing any earlier one. GetParams returns null when
 * the scene has none or when the stored object is not a T.
 */
using System.Collections.Generic;

public class SceneParamsRepository
{
    Dictionary<SceneId, BaseSceneParams> _params = new Dictionary<SceneId, BaseSceneParams>();

    public SceneParamsRepository()
    {
    }

    public void AddParams( SceneId scene, BaseSceneParams @params )
    {
        if (!_params.ContainsKey(scene))
        {
            _params.Add(scene, null);
        }
        _params[scene] = @params;
    }
    public T GetParams<T>( SceneId scene ) where T : class
    {
        if (!_params.ContainsKey(scene))
        {
            return null;
        }
        return _params[scene] as T;
    }
}
