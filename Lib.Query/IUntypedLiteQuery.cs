/*
 * Extends the read view with string-keyed methods for adding criteria, choosing the combining
 * operator, ordering and top limit, plus settable paging.
 */
namespace Lib.Query
{
    public interface IUntypedLiteQuery:IReadLiteQuery
    {
        void Add(string propertyName, CriteriaOperator criteriaOperator, object value);
        void Operator(QueryOperator queryOperator);
        void OrderBy(string propertyName, bool ascending);
        int PageNumber { get; set; }
        int PageSize { get; set; }
        void Top(int n);

    }
}
