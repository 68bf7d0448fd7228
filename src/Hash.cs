using UnityEngine;

/// <summary>
/// Hashes of the Animator parameters that units share.
/// </summary>
public static class Hash
{
    public static readonly int idMove = Animator.StringToHash( "move" );
    public static readonly int idSpeed = Animator.StringToHash( "speed" );
    public static readonly int random = Animator.StringToHash( "random" );
}
