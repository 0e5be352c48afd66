// Stand-in for Z.EntityFramework.Plus (not served by the package registry): the query cache that the
// repositories use, written from its callers. FromCache runs the query once and keeps its results in
// QueryCacheManager.Cache under DefaultCacheItemPolicy, keyed by the query's SQL and parameter values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;

namespace Z.EntityFramework.Plus
{
    public static class QueryCacheManager
    {
        public static ObjectCache Cache { get; set; } = MemoryCache.Default;

        public static CacheItemPolicy DefaultCacheItemPolicy { get; set; } = new CacheItemPolicy();

        internal static string GetCacheKey<T>(IQueryable<T> query)
        {
            // The SQL text names the tables, joins and parameters; the evaluated expression adds the
            // parameter values, so two ids never share an entry.
            return "Z.EntityFramework.Plus.QueryCacheManager;" + query.ToString() + ";"
                + new ParameterValueEvaluator().Visit(query.Expression).ToString();
        }

        private sealed class ParameterValueEvaluator : ExpressionVisitor
        {
            protected override Expression VisitMember(MemberExpression node)
            {
                var inner = node.Expression == null ? null : Visit(node.Expression);
                if (node.Expression == null || inner is ConstantExpression)
                {
                    var target = inner == null ? null : ((ConstantExpression)inner).Value;
                    var field = node.Member as System.Reflection.FieldInfo;
                    var value = field != null ? field.GetValue(target)
                        : ((System.Reflection.PropertyInfo)node.Member).GetValue(target, null);
                    if (value == null || value is string || value.GetType().IsValueType)
                    {
                        return Expression.Constant("'" + value + "'");
                    }
                    return Expression.Constant(value, node.Type);
                }
                return node.Update(inner);
            }
        }
    }

    public static class QueryCacheExtensions
    {
        public static IEnumerable<T> FromCache<T>(this IQueryable<T> query)
        {
            var key = QueryCacheManager.GetCacheKey(query);
            var cached = QueryCacheManager.Cache.Get(key) as List<T>;
            if (cached != null)
            {
                return cached;
            }
            var items = query.ToList();
            QueryCacheManager.Cache.Set(key, items, QueryCacheManager.DefaultCacheItemPolicy);
            return items;
        }
    }
}
