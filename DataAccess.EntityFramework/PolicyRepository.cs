/*
 * Each call opens its own context, filters Policies to subtype T, applies the translated query and
 * returns a materialized list.
 */
using System.Linq;
using System.Collections.Generic;
using System.Data.Objects;
using Lib.Query;
using Lib.Query.EntityFramework;
using Model;
using Model.IRepository;

namespace DataAccess.EntityFramework
{
    public class PolicyRepository : IPolicyRepository
    {
        public IList<T> FindBy<T>(IReadLiteQuery query) where T : Policy
        {
            using (var context = new InsuranceSampleEntities())
            {
                // Entities come back as plain objects, not proxies bound to the context disposed
                // below.
                context.ContextOptions.ProxyCreationEnabled = false;

                // ToList runs the query before disposal, since deferred enumeration afterwards
                // would fail.
                return EntityFrameworkQueryTranslator.Translate(query, context.Policies.OfType<T>()).ToList();
            }
        }
    }
}
