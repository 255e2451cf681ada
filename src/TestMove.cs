/*
 * Moves the object back and forth between its start position and EndPoint. The sprite's scale is
 * taken from Curve and the speed from SpeedCurve, both according to progress along the current
 * leg.
 */
using UnityEngine;

public class TestMove : MonoBehaviour
{
    public Transform EndPoint;
    private Transform _transform;
    private Vector3 _startPoint;
    public tk2dSprite MainSprite;
    private float _totalDistance;
    public AnimationCurve Curve;
    public AnimationCurve SpeedCurve;
    private Vector3 _targetPosition;

    private bool _isInEnd;
    void Start () 
	{
        _transform = transform;
        _startPoint = _transform.position;
        InitMove(EndPoint.position);
	}

    void InitMove(Vector3 target)
    {
        MainSprite.scale = Vector3.one;
        _totalDistance = (_transform.position - target).magnitude;
        _targetPosition = target;
    }

	void Update () 
	{
        float distance;
        distance = (_transform.position - _targetPosition).magnitude;

        // t is the share of the leg still remaining: 1 at the start and 0 on arrival, so halfway
        // gives scale Curve(0.5).
        float t = distance / _totalDistance;
        MainSprite.scale = new Vector3(Curve.Evaluate(t), Curve.Evaluate(t));

        if(distance > 0)
        {
            // The speed is 300 units per second multiplied by SpeedCurve at progress 1 - t.
            _transform.position = Vector3.MoveTowards(_transform.position, _targetPosition, Time.deltaTime * 300 * SpeedCurve.Evaluate(1- t));
        }
        else
        {
            _transform.position = _targetPosition;

            // _isInEnd starts false, so the first arrival at EndPoint sends the object back toward
            // _startPoint, and the next arrival sends it to EndPoint again.
            if (_isInEnd)
            {
                InitMove(EndPoint.position);
            }
            else InitMove(_startPoint);
            _isInEnd = !_isInEnd;
        }
	}
}
