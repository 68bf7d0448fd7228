using System;
using UnityEngine;

/// <summary>
/// An Animator state or parameter name with its hash. An unset one reads as empty.
/// </summary>
[Serializable]
public struct StringHashed
{
    [SerializeField] private string value;

    public string Value { get { return value ?? string.Empty; } }
    public int Hash { get { return Animator.StringToHash( Value ); } }

    public static implicit operator StringHashed( string _value )
    {
        return new StringHashed { value = _value };
    }
}
