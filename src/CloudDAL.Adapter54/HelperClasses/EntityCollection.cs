/*
 * A plain List of entities that adds no members of its own.
 */
using System.Collections.Generic;

namespace CloudDAL.Adapter54.HelperClasses
{
    public class EntityCollection<TEntity> : List<TEntity>
    {
    }
}
