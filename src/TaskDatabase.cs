/*
 * Task database for quests. Entries are read as TaskData, so every entry must be one for the
 * indexer and the queries to avoid cast errors. Queries filter entries by quest category or by
 * reward item, and categories are named from the QuestType enum. Settings holds per-category
 * formula sets that size and price orders and rewards from the player level, item values and a
 * random value fixed per order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mimenia.SDK.Quests;

public class TaskDatabase : Database
{
    /// <summary>
    /// One formula set per category, each tagged with its QuestType in Category; nothing here stops
    /// two sets from sharing a category.
    /// </summary>
    public List<CategorySettings> Settings = new List<CategorySettings>();

    /// <summary>
    /// Hard cast: an entry that is not TaskData throws InvalidCastException instead of returning
    /// null.
    /// </summary>
    new public TaskData this[int id] { get { return (TaskData)base[id]; } }

    public List<DatabaseEntry> GetByCategory( QuestType cat )
    {
        // FindAll returns a new list, empty when no entry matches, and leaves entries unchanged.
        return entries.FindAll( delegate( DatabaseEntry e ) { return ((TaskData)e).Category == cat; } );
    }

    /// <summary>
    /// An entry matches if its category is any of those given; with no arguments the array is empty
    /// and nothing matches. A call with a single category binds to the overload above.
    /// </summary>
    public List<DatabaseEntry> GetByCategory( params QuestType[] cat )
    {
        return entries.FindAll( delegate( DatabaseEntry e ) { return cat.Contains( ((TaskData)e).Category ); } );
    }

    public List<TaskData> GetProducers( ItemData _item )
    {
        List<TaskData> result = new List<TaskData>();
        // The foreach casts each entry to TaskData. A task counts as a producer when its reward
        // items contain the item, so each task is added at most once.
        foreach ( TaskData data in entries )
        {
            if ( data.RewardList.GetItems().Contains( _item ) )
            {
                result.Add( data );
            }
        }
        return result;
    }

    /// <summary>
    /// Forwards to DataManager.tasks and creates nothing itself.
    /// </summary>
    static public TaskDatabase instance { get { return DataManager.tasks; } }

    override public string GetCategory( byte _index )
    {
        // Casts the byte to QuestType and returns its name; a value with no enum member comes back
        // as its digits, so 7 gives "7".
        return ((QuestType)_index).ToString();
    }

    /// <summary>
    /// Pairs a currency item with a price formula and the visibility its reward is shown with.
    /// </summary>
    [Serializable]
    public class CurrencyReward
    {
        public ItemData             Type;
        /// <summary>
        /// The default multiplies the current item's price P by the count of current items C; with
        /// the listed values 10 and 1 it gives 10.
        /// </summary>
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("C", 1, "Количество текущих товаров")]
        [ExpressionArgument("l", 1, "Уровень товара")]
        [ExpressionArgument("P", 10, "Цена текущего товара")]
        [ExpressionArgument("E", 10, "Опыт текущего товара")]
        public Expression PriceFormula     = new Expression("P * C");

        public QuestRewardVisibility Visibility = QuestRewardVisibility.Normal;

        /// <summary>
        /// Kept beside the two-argument constructor, because declaring any constructor removes the
        /// implicit parameterless one.
        /// </summary>
        public CurrencyReward()
        {
        }

        public CurrencyReward( ItemData _item, string _expression )
        {
            Type = _item;
            PriceFormula = new Expression( _expression );
        }
    }

    /// <summary>
    /// Formula set for one quest category. Each ExpressionArgument lists a variable the formula may
    /// use, with a number and a description: R is a random value fixed for the order, L is the
    /// player level and l is the item level.
    /// </summary>
    [Serializable]
    public class CategorySettings
    {
        public QuestType Category;

        /// <summary>
        /// Order price, growing with the player level L and with R.
        /// </summary>
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        public Expression TaskPrice             = new Expression( "50 + 25*(R*3+L^1.3)" );
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        public Expression TaskSize              = new Expression( "3 + 0.5*(L^0.5)" );
        /// <summary>
        /// Constant cap on the number of item positions in an order; it ignores the R and L it is
        /// offered.
        /// </summary>
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        [ExpressionArgument("L", 1, "Уровень игрока")]
        public Expression TaskPositionsMax      = new Expression( "4" );

        /// <summary>
        /// Count of one item: its share S of the order's total space SF, times the order's
        /// approximate cost PF, divided by the item price P. With the listed values, 100 * 1 / (4 *
        /// 10) = 2.5.
        /// </summary>
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        [ExpressionArgument("l", 1, "Уровень товара")]
        [ExpressionArgument("P", 10, "Цена текущего товара")]
        [ExpressionArgument("PF", 100, "Ориентировачная стоимость всего заказа")]
        [ExpressionArgument("S", 1, "Место, занимаемое данным товаром в заказе")]
        [ExpressionArgument("SF", 4, "Общее количество места в заказе")]
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("E", 10, "Опыт текущего товара")]
        public Expression TaskItemCount         = new Expression( "PF * S / (SF * P)" );

        /// <summary>
        /// Per the tooltip, this is the estimated unit price; custom values shift item counts past
        /// the price optimisation.
        /// </summary>
        [ExpressionArgument("S", 1, "Место, занимаемое данным товаром в заказе")]
        [ExpressionArgument("E", 10, "Опыт текущего товара")]
        [Tooltip("Расчетная цена единицы товара. Нестандартные значения могут увеличить или уменьшить количество товаров в заказе в обход оптимизации цены.")]
        [ExpressionArgument("P", 10, "Цена текущего товара")]
        [ExpressionArgument("l", 1, "Уровень товара")]
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        public Expression TaskPositionPrice     = new Expression( string.Empty );

        /// <summary>
        /// Per the tooltip, this is a shared formula for item weight when picking a random item
        /// from the list, using weight W and stock count C; setting it can cause stutters.
        /// </summary>
        [ExpressionArgument("C", 1, "Количество данного товара на складе")]
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [Tooltip("Общая формула для расчета веса товара при выборе случаного из списка. Её задание может вызывать подтормаживания.")]
        [ExpressionArgument("W", 1, "Вес товара")]
        [ExpressionArgument("l", 1, "Уровень товара")]
        public Expression TaskWeightFormula     = new Expression( string.Empty );

        /// <summary>
        /// Currency payouts for tasks of this category, each with its own formula.
        /// </summary>
        public List<CurrencyReward> CurrencyRewards = new List<CurrencyReward>();

        /// <summary>
        /// Chance that an item drops as a reward, offered the order prices PF and P, L and R; the
        /// default uses only R, giving 0.25 at R = 0 and 0.5 at R = 1.
        /// </summary>
        [ExpressionArgument("PF", 75, "Расчетная цена заказа.")]
        [ExpressionArgument("P", 65, "Общая цена заказа.")]
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        public Expression ItemDropProbability = new Expression( "0.25 + R*0.25" );
        /// <summary>
        /// Reward size rising with R: 2 at R = 0 and 4 at R = 1.
        /// </summary>
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        public Expression RewardSize                = new Expression( "2 + R * 2" );
        /// <summary>
        /// The reward-side fields mirror the task-side ones (position cap, count per item, unit
        /// price and pick weight) with the same argument names.
        /// </summary>
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        public Expression RewardPositionsMax        = new Expression( "1" );
        /// <summary>
        /// Fixed at one of each reward item by default, although the same arguments as
        /// TaskItemCount are listed.
        /// </summary>
        [ExpressionArgument("E", 10, "Опыт текущего товара")]
        [ExpressionArgument("l", 1, "Уровень товара")]
        [ExpressionArgument("P", 10, "Цена текущего товара")]
        [ExpressionArgument("PF", 100, "Ориентировачная стоимость всего заказа")]
        [ExpressionArgument("S", 1, "Место, занимаемое данным товаром в заказе")]
        [ExpressionArgument("SF", 4, "Общее количество места в заказе")]
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        public Expression RewardItemCount           = new Expression( "1" );
        [ExpressionArgument("R", 1, "Фиксированная для данного заказа случайная величина.")]
        [ExpressionArgument("E", 10, "Опыт текущего товара")]
        [Tooltip("Расчетная цена единицы товара. Нестандартные значения могут увеличить или уменьшить количество товаров в заказе в обход оптимизации цены.")]
        [ExpressionArgument("P", 10, "Цена текущего товара")]
        [ExpressionArgument("S", 1, "Место, занимаемое данным товаром в заказе")]
        [ExpressionArgument("L", 1, "Уровень игрока")]
        [ExpressionArgument("l", 1, "Уровень товара")]
        public Expression RewardPositionPrice       = new Expression( string.Empty );
        [ExpressionArgument("l", 1, "Уровень товара")]
        [ExpressionArgument("C", 1, "Количество данного товара на складе")]
        [Tooltip("Общая формула для расчета веса товара при выборе случаного из списка. Её задание может вызывать подтормаживания.")]
        [ExpressionArgument("W", 1, "Вес товара")]
        [ExpressionArgument("L", 1, "Уровень игрока")]
        public Expression RewardWeightFormula       = new Expression( string.Empty );
    }
}
