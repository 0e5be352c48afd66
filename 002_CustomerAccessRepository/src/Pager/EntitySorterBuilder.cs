/*
 * Turns a property path given as text into a typed OrderBySorter at run time. It builds the key
 * lambda with expression trees, so the key type is found from the path and not fixed at compile
 * time.
 */
using System;
using System.Linq.Expressions;
using CustomerAccess.Interfaces.Data.Pager;

namespace CustomerAccess.Repository.Pager
{
    /// <summary>
    /// Builds the sorter for a key given by property name; a dotted name such as
    /// "Policy.PolicyNumber" follows navigation properties.
    /// </summary>
    public class EntitySorterBuilder<T> where T : class
    {
        private readonly string propertyName;

        public EntitySorterBuilder(string propertyName)
        {
            this.propertyName = propertyName;
        }

        public SortDirection Direction { get; set; }

        public IEntitySorter<T> BuildOrderByEntitySorter()
        {
            var parameter = Expression.Parameter(typeof(T), "e");
            Expression body = parameter;
            // For "Policy.PolicyNumber" this builds e => e.Policy.PolicyNumber; a segment that is
            // not a property of the current type makes Expression.Property throw.
            foreach (var member in propertyName.Split('.'))
            {
                body = Expression.Property(body, member);
            }
            var keySelector = Expression.Lambda(typeof(Func<,>).MakeGenericType(typeof(T), body.Type), body, parameter);
            var sorterType = typeof(OrderBySorter<,>).MakeGenericType(typeof(T), body.Type);
            // The sorter is made by reflection, with the key lambda and Direction as constructor
            // arguments, so Direction must be set before this call.
            return (IEntitySorter<T>)Activator.CreateInstance(sorterType, keySelector, Direction);
        }
    }
}
