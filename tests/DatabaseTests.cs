/*
 * Checks the task and unit databases against a fixed set of entries: three tasks with one category
 * each, two of which reward items, and two units. The constructor builds these entries and hands
 * the databases to a DataManager before its object is activated. The tests then expect each
 * database's static instance to be the one handed over.
 */
using Mimenia.SDK.Quests;
using UnityEngine;
using Xunit;

public class DatabaseTests : Scene
{
    readonly ItemData wood = ScriptableObject.CreateInstance<ItemData>();
    readonly ItemData stone = ScriptableObject.CreateInstance<ItemData>();
    readonly TaskDatabase tasks = ScriptableObject.CreateInstance<TaskDatabase>();
    readonly UnitDatabase units = ScriptableObject.CreateInstance<UnitDatabase>();
    readonly TaskData train = new TaskData { id = 1, name = "Deliver wood", Category = QuestType.Train };
    readonly TaskData order = new TaskData { id = 2, name = "Build a house", Category = QuestType.Order };
    readonly TaskData story = new TaskData { id = 3, name = "Meet the mayor", Category = QuestType.Story };

    public DatabaseTests()
    {
        // Train rewards wood and order rewards stone, then wood, so wood has two producers and
        // stone has one.
        train.RewardList.Items.Add(wood);
        order.RewardList.Items.Add(stone);
        order.RewardList.Items.Add(wood);
        tasks.entries.AddRange(new[] { train, order, story });
        units.entries.Add(new UnitData { id = 7, name = "Worker" });
        units.entries.Add(new UnitData { id = 8, name = "Farmer" });
        // The databases are set while the manager's object is inactive, so they are already in
        // place when it is activated.
        var manager = Inactive("DataManager").AddComponent<DataManager>();
        Engine.Set(manager, "unitDatabase", units);
        Engine.Set(manager, "taskDatabase", tasks);
        manager.gameObject.SetActive(true);
    }

    [Fact]
    public void TaskDatabaseLooksUpTasks()
    {
        Assert.Same(tasks, TaskDatabase.instance);
        Assert.Same(order, tasks[2]);
        Assert.Equal(new DatabaseEntry[] { order }, tasks.GetByCategory(QuestType.Order));
        // Producers come back in entry order.
        Assert.Equal(new[] { train, order }, tasks.GetProducers(wood));
        Assert.Equal("Story", tasks.GetCategory((byte)QuestType.Story));
        // Moving the story task to the train category changes its enum value, its byte id and its
        // key together.
        story.SetCategory((byte)QuestType.Train);
        Assert.Equal((QuestType.Train, (byte)QuestType.Train, "Train"), (story.Category, story.GetCategoryID(), story.GetCategoryKey()));
        Assert.Equal("50 + 25*(R*3+L^1.3)", new TaskDatabase.CategorySettings().TaskPrice.Formula);
        var reward = new TaskDatabase.CurrencyReward(wood, "P * 2");
        Assert.Equal((wood, "P * 2"), (reward.Type, reward.PriceFormula.Formula));
    }

    [Fact]
    public void TaskLookupsHandleUnknownsAndSeveralCategories()
    {
        Assert.Null(tasks[9]);
        // When several categories are asked for, matching entries come back in database order, not
        // in the order the categories were given.
        Assert.Equal(new DatabaseEntry[] { train, story }, tasks.GetByCategory(QuestType.Story, QuestType.Train));
        Assert.Empty(tasks.GetProducers(ScriptableObject.CreateInstance<ItemData>()));
        Assert.Equal(new[] { order }, tasks.GetProducers(stone));
    }

    [Fact]
    public void UnitDatabaseLooksUpUnitsForIdProperty()
    {
        Assert.Same(units, UnitDatabase.instance);
        Assert.Equal("Farmer", units[8].name);
        Assert.Null(units[9]);
        Assert.Equal("Main", units.GetCategory(0));
        // The example component is expected to print the name of the unit with id 8 within one
        // frame.
        new GameObject("Example").AddComponent<IdPropertyExample>().id = 8;
        Frames(1);
        Assert.Equal("Farmer", Output.Trim());
    }

    [Fact]
    public void BuildIdentityIsAsWritten()
    {
        Assert.Equal(("1.17", "com.mimenia.magiccity", 5379, "Magic City"),
            (CurrentBundle.version, CurrentBundle.identifier, CurrentBundle.revision, CurrentBundle.name));
    }
}
