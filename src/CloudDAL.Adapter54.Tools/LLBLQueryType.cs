/*
 * Names three ways a query can be expressed.
 */
using CloudDAL.Adapter54.DatabaseSpecific;

namespace CloudDAL.Adapter54.Tools
{
    public enum LLBLQueryType
    {
        Native,
        QuerySpec,
        Linq,
    }
}
