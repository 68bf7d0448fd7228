using System;
using UnityEngine;

/// <summary>
/// Takes the scale through scale x each key, evenly over the duration, and ends on the last key.
/// </summary>
public class TweenScaleMulti : MonoBehaviour
{
    private Vector3 scale;
    private Vector3[] keys;
    private float startTime;
    private float duration;

    public static TweenScaleMulti Begin( GameObject _go, float _duration, Vector3 _scale, Vector3[] _keys )
    {
        var tween = _go.GetComponent<TweenScaleMulti>() ?? _go.AddComponent<TweenScaleMulti>();
        tween.scale = _scale;
        tween.keys = _keys;
        tween.duration = _duration;
        tween.startTime = Time.time;
        tween.Apply( 0 );
        return tween;
    }

    void Update()
    {
        if ( keys == null )
        {
            return;
        }
        float progress = Mathf.Clamp01( ( Time.time - startTime ) / duration );
        Apply( progress );
        // Once finished the scale is left alone, so that flipping it afterwards holds.
        if ( progress >= 1 )
        {
            keys = null;
        }
    }

    private void Apply( float _progress )
    {
        int last = keys.Length - 1;
        float position = _progress * last;
        int from = Math.Min( (int)position, Math.Max( last - 1, 0 ) );
        int to = Math.Min( from + 1, last );
        transform.localScale = Vector3.Scale( scale, keys[from] + ( keys[to] - keys[from] ) * ( position - from ) );
    }
}
