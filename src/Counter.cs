/*
 * Moves count toward target at a constant rate that is fixed when target is set: the gap divided
 * by duration, but no less than minIncrement per second. Set target, then call Update each frame;
 * it returns false once count equals target. For example, count 0, target 100 and duration 2 give
 * 50 per second. Setting count jumps there and stops the motion.
 */
using UnityEngine;

/// <summary>
/// Humble little class that handles counting
/// up or down in a parabolic manner.
/// </summary>
public class Counter
{
   protected float _count;
   protected float _target;
   protected float _increment;
   protected float _duration;
   protected float _minIncrement;

   public Counter(float duration, float minIncrement = 0f)
   {
      _duration = duration;
      _minIncrement = minIncrement;
   }

   public float count
   {
      get { return _count; }
      set { _count = value;
            _target = value; }
   }

   public float target
   {
      get { return _target; }
      set { if (value == _target) return;
            _target = value;

            if (_target == _count)
               return;

            _increment = Mathf.Max(Mathf.Abs(_target - _count) / _duration,_minIncrement);
         }
   }

   public bool Update()
   {
      if (_target == _count)
         return false;

      float inc = _increment * Time.deltaTime;
      if (_target > _count)
         _count = Mathf.Min(_count + inc,_target);
      else
         _count = Mathf.Max(_count - inc,_target);

      return true;
   }
}
