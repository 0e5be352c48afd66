/*
 * Builds IEntitySorter objects that apply an ordering to an IQueryable, either from a key
 * expression or from a property name. The static EntitySorter<T> methods are the entry points. The
 * expression overloads create an OrderBySorter directly. The name overloads set the direction on
 * an EntitySorterBuilder and let it build the sorter. ThenBySorter can wrap any of these to add
 * secondary keys.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using CustomerAccess.Interfaces.Data.Pager;

namespace CustomerAccess.Repository.Pager
{
    public static class EntitySorter<T> where T : class
    {
        /// <summary>
        /// Starting point with no order: its Sort throws, so a real ordering must be supplied
        /// before the sorter is used.
        /// </summary>
        public static IEntitySorter<T> AsQueryable()
        {
            return new EmptyEntitySorter();
        }

        public static IEntitySorter<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            return new OrderBySorter<T, TKey>(keySelector, SortDirection.Ascending);
        }

        public static IEntitySorter<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            return new OrderBySorter<T, TKey>(keySelector, SortDirection.Descending);
        }

        public static IEntitySorter<T> OrderBy(string propertyName)
        {
            return new EntitySorterBuilder<T>(propertyName)
            {
                Direction = SortDirection.Ascending
            }
            .BuildOrderByEntitySorter();
        }

        public static IEntitySorter<T> OrderByDescending(string propertyName)
        {
            return new EntitySorterBuilder<T>(propertyName)
            {
                Direction = SortDirection.Descending
            }
            .BuildOrderByEntitySorter();
        }

        private sealed class EmptyEntitySorter : IEntitySorter<T>
        {
            public IOrderedQueryable<T> Sort(IQueryable<T> collection)
            {
                throw new InvalidOperationException("OrderBy should be called.");
            }
        }
    }

    public class OrderBySorter<T, TKey> : IEntitySorter<T> where T : class
    {
        private readonly Expression<Func<T, TKey>> keySelector;

        private readonly SortDirection direction;

        public OrderBySorter(Expression<Func<T, TKey>> selector, SortDirection direction)
        {
            this.keySelector = selector;
            this.direction = direction;
        }

        /// <summary>
        /// The expression tree is passed rather than a compiled delegate, so the query provider can
        /// translate the ordering, for example into an SQL ORDER BY.
        /// </summary>
        public IOrderedQueryable<T> Sort(IQueryable<T> col)
        {
            return direction == SortDirection.Ascending ? col.OrderBy(keySelector)
                : col.OrderByDescending(keySelector);
        }
    }
}
