/*
 * A task entry whose QuestType category is cast to and from a byte by GetCategoryID and
 * SetCategory, while GetCategoryKey gives the enum name: Train gives 1 and "Train", and a byte
 * with no QuestType, such as 5, gives "5".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Quests;

[Serializable]
public class TaskData : DatabaseEntry
{
    public QuestType Category;
    public RewardList RewardList = new RewardList();

    public override List<ScriptableObject> ComponentList()
    {
        return null;
    }

    public override string GetCategoryKey()
    {
        return Category.ToString();
    }

    public override byte GetCategoryID()
    {
        return (byte)Category;
    }

    public override void SetCategory( byte _categoryID )
    {
        Category = (QuestType)_categoryID;
    }
}

[Serializable]
public class RewardList
{
    public List<ItemData> Items = new List<ItemData>();

    public List<ItemData> GetItems()
    {
        return Items;
    }
}
