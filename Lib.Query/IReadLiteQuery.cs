/*
 * Read-only view of a query: its entity type, filter criteria and how they combine, ordering, a
 * top-N limit and paging values.
 */
using System;
using System.Collections.Generic;

namespace Lib.Query
{
    public interface IReadLiteQuery
    {
        List<Criteria> Criteria { get; }
        Type EntityType { get; }

        OrderByClause OrderByClause { get; }

        int PageIndex { get; }

        QueryOperator QueryOperator { get; }


        int TopN { get; }

        int PageNumber { get; }

        int PageSize { get; }

    }
}
