/*
 * Turns a cheat button's "season-level" label into a zero-based season and in-season level, then
 * loads the game scene with them.
 */
using UnityEngine;
using Zenject;

public class CheatLvlBtn : MonoBehaviour
{
    [Inject] private IScenesController _scenesController;

    public CheatLvlBtn(IScenesController scenesController)
    {
        _scenesController = scenesController;
    }

    public void CheatLvlClick()
    {
        string str = GetComponentInChildren<TextMesh>().text;
        string[] arr = str.Split(new char[] { '-' });
        
        int season = int.Parse(arr[0]) - 1;
        // The second part counts levels across all seasons: "2-25" gives season 1 and level 25 -
        // MAX_LEVEL_IN_SEASON - 1.
        int level = int.Parse(arr[1]) - season * Constants.MAX_LEVEL_IN_SEASON - 1;

        // PayWall type is chosen only when the computed index equals 20.
        _scenesController.LoadScene(SceneId.Game, new GameParams(season, level, level != 20 ? LevelType.Normal : LevelType.PayWall, LevelStartCallType.FromMap));
    }
}
