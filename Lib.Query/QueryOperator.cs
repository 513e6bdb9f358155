/*
 * Selects whether a query's criteria are joined with And or Or.
 */
namespace Lib.Query
{
    public enum QueryOperator
    {
        And, Or
    }
}
