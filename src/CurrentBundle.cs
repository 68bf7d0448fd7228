/*
 * Holds fixed build metadata as static read-only values: version, bundle identifier, revision
 * number and display name.
 */
using UnityEngine;
using UnityEngine.Networking;

public static class CurrentBundle 
{
    public static readonly string version = "1.17";
    public static readonly string identifier = "com.mimenia.magiccity";
    public static readonly int revision = 5379;
    public static readonly string name = "Magic City";
}
