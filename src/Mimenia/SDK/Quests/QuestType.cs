/*
 * Task categories fit in a byte, so Order is 0, Train 1 and Story 2 as category IDs.
 */
using System;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// Task categories.
    /// </summary>
    public enum QuestType : byte
    {
        Order,
        Train,
        Story,
    }

    public enum QuestRewardVisibility
    {
        Normal,
    }

    [Serializable]
    public class Stat
    {
    }
}
