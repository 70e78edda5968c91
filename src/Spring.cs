/*
 * A damped spring that moves val toward an equilibrium, with optional clamping and a one-frame
 * push.
 */
using UnityEngine;

public class Spring
{
    public float val;

    protected float _force;
    protected float _strength;
    protected float _elasticity;

    protected float _equilibrium;

    protected float _minValue;
    protected float _maxValue;

    protected float _addedForce;

    public Spring(float str, float els, float equ, float minVal = 0, float maxVal = 0)
    {
        _strength = str;
        _elasticity = els;
        _equilibrium = equ;
	
        _minValue = minVal;
        _maxValue = maxVal;
    }

    public void Update()
    {
        float dis = _equilibrium - val;
        // Each step adds pull toward equilibrium to the carried force scaled by elasticity. With
        // strength 10, elasticity 0.5, equilibrium 1, val 0 and no force, force becomes 10, and at
        // deltaTime 0.02 val becomes 0.2.
        _force = dis * _strength + _force * _elasticity + _addedForce;
        val += _force * Time.deltaTime;
	
        // Equal bounds, including the default 0 and 0, turn clamping off.
        if (_minValue != _maxValue)
        {
            val = Mathf.Clamp(val, _minValue, _maxValue);
        }
	
        _addedForce = 0;
    }

    public void AddForce(float force)
    {
        // Replaces rather than adds, so only the last call before Update counts, and Update clears
        // it after one use.
        _addedForce = force;
    }
}
