/*
 * Turns leftover moves into score with a flight of windrose effects. AddPointsForMoves stores the
 * callback and runs the coroutine on the view, which spawns one windrose per remaining move. As
 * each windrose lands, it adds move points and ticks down the displayed moves count. The callback
 * runs once spawning and a final pause finish.
 */
using System.Collections;
using UniRx;
using DG.Tweening;
using UnityEngine;
using System;

public class MovesToScoreController : IMovesToScoreController
{
    private readonly MovesToScoreView _view;
    private readonly IMovesController _movesController;
    private readonly IScoreController _scoreController;

    private System.Action _callback;

    public MovesToScoreController(MovesToScoreView view, IMovesController movesController, IScoreController scoreController)
    {
        _view = view;
        _movesController = movesController;
        _scoreController = scoreController;
    }

    #region Public Methods

    public void AddPointsForMoves(System.Action callback)
    {
        _callback = callback;
        _view.StartCoroutine(AddPointsCoroutine());    
    }

    #endregion

    #region Private Methods

    private IEnumerator AddPointsCoroutine()
    {
        if (UserDataHolder.Options.Sound)
        {
            _view.Firework.Play();
        }
        // RemainingMoves does not change while this runs, because FakeDecreaseMoves only alters
        // the text, so exactly that many windroses spawn, 0.2 s apart.
        for (int i = 0; i < _movesController.RemainingMoves; i++)
        {
            var instance = GameObject.Instantiate(_view.WindRosePrefab);
            instance.transform.position = _view.InstancePositionObject.transform.position;
            instance.transform.localRotation = _view.InstancePositionObject.transform.localRotation;
            instance.transform.parent = _view.Parent.transform;
            var windrose = instance.GetComponent<MovesToScoreWindrose>();
            // Integer Random.Range gives offsets from -200 to 199 on each axis.
            var targetPosition = new Vector3(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(-200, 200), 0);
            windrose.Move(targetPosition, OnWindRoseMoveFinished);
            SoundController.Play(SoundType.g_moves2score_start);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.4f);
        _view.Firework.Stop();
        _callback();
    }

    private void OnWindRoseMoveFinished()
    {
        SoundController.Play(SoundType.g_moves2score_finish);
        _scoreController.AddPointsForMove();
        _movesController.FakeDecreaseMoves();
    }

    #endregion
}
