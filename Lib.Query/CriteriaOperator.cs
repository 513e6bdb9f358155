/*
 * Lists the comparisons a single Criteria can apply to its property.
 */
namespace Lib.Query
{
    public enum CriteriaOperator
    {
        Equal, NotEqual, GreaterThan, GreaterThanEqual, LesserThan, LesserThanEqual, Like
    }
}
