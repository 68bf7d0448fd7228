/*
 * Picks a random element of the list; an empty list throws ArgumentOutOfRangeException.
 */
using System.Collections.Generic;

public static class ListExtensions
{
    public static T GetRandom<T>( this List<T> _list )
    {
        return _list[UnityEngine.Random.Range( 0, _list.Count )];
    }
}
