// Stand-in for the LLBLGen Pro runtime (SD.LLBLGen.Pro.LinqSupportClasses), which no package
// registry serves: only the members that the library calls, handing the work to
// Entity Framework Core.
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace SD.LLBLGen.Pro.LinqSupportClasses
{
    /// <summary>The prefetch path of a query: each Prefetch loads one related entity or collection with it.</summary>
    public class PathEdgeRootParser<TEntity> where TEntity : class
    {
        internal PathEdgeRootParser(IQueryable<TEntity> query)
        {
            Query = query;
        }

        internal IQueryable<TEntity> Query { get; }

        public PathEdgeRootParser<TEntity> Prefetch<TProperty>(Expression<Func<TEntity, TProperty>> edge)
        {
            return new PathEdgeRootParser<TEntity>(Query.Include(edge));
        }
    }

    public static class QueryableExtensionMethods
    {
        public static IQueryable<TEntity> WithPath<TEntity>(this IQueryable<TEntity> source,
            Func<PathEdgeRootParser<TEntity>, PathEdgeRootParser<TEntity>> edgeSpecifiers) where TEntity : class
        {
            return edgeSpecifiers(new PathEdgeRootParser<TEntity>(source)).Query;
        }

        /// <summary>This stand-in keeps no resultset cache: the query is passed through unchanged.</summary>
        public static IQueryable<TEntity> CacheResultset<TEntity>(this IQueryable<TEntity> source, int cacheDurationInSeconds)
        {
            return source;
        }
    }
}
