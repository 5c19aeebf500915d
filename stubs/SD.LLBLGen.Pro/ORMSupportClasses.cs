// Stand-in for the LLBLGen Pro runtime (SD.LLBLGen.Pro.ORMSupportClasses), which no package
// registry serves: only the members that the library calls, handing the work to
// Entity Framework Core and Npgsql.
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>The filter that an entity's GetRelationInfoX() builds for its related entity.</summary>
    public interface IRelationPredicateBucket
    {
        LambdaExpression PredicateExpression { get; }
    }

    public class RelationPredicateBucket : IRelationPredicateBucket
    {
        public RelationPredicateBucket(LambdaExpression predicateExpression)
        {
            PredicateExpression = predicateExpression;
        }

        public LambdaExpression PredicateExpression { get; }
    }

    /// <summary>
    /// Base of the generated DataAccessAdapter: it hands over the connection string and maps the
    /// entities onto the database in BuildModel.
    /// </summary>
    public abstract class DataAccessAdapterBase : IDisposable
    {
        private readonly EntityContext _context;

        protected DataAccessAdapterBase(string connectionString)
        {
            _context = new EntityContext(this, connectionString);
        }

        protected abstract void BuildModel(ModelBuilder modelBuilder);

        public IQueryable<TEntity> GetQueryable<TEntity>() where TEntity : class
        {
            return _context.Set<TEntity>();
        }

        /// <summary>The first entity that the bucket's filter matches, or a new empty entity when none does.</summary>
        public TEntity FetchNewEntity<TEntity>(IRelationPredicateBucket filterBucket) where TEntity : class, new()
        {
            var filter = (Expression<Func<TEntity, bool>>)filterBucket.PredicateExpression;
            return GetQueryable<TEntity>().FirstOrDefault(filter) ?? new TEntity();
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        private sealed class EntityContext : DbContext
        {
            private readonly DataAccessAdapterBase _adapter;

            public EntityContext(DataAccessAdapterBase adapter, string connectionString)
                : base(new DbContextOptionsBuilder().UseNpgsql(connectionString).Options)
            {
                _adapter = adapter;
            }

            protected override void OnModelCreating(ModelBuilder modelBuilder)
            {
                _adapter.BuildModel(modelBuilder);
            }
        }
    }
}
