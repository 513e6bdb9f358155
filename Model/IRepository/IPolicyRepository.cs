/*
 * Declares a repository lookup that returns a list of Policy or a Policy subtype matching a query.
 */
using System.Collections.Generic;
using Lib.Query;
using Model.Queries;

namespace Model.IRepository {
    public interface IPolicyRepository {
        IList<T> FindBy<T>(IReadLiteQuery query) where T : Policy;
    }
}
