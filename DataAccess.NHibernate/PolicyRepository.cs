/*
 * Lists policies of type T by turning a library query object into NHibernate criteria.
 */
using System.Collections.Generic;
using Lib.Query;
using Lib.Query.NHibernate;
using Model;
using Model.IRepository;

namespace DataAccess.NHibernate
{
    public class PolicyRepository : IPolicyRepository
    {
        public IList<T> FindBy<T>(IReadLiteQuery query) where T : Policy
        {
            // Uses the shared static session, so NHSessionFactory.Init must have run first.
            var criteria = NHSessionFactory.Context.CreateCriteria(typeof(T));
            criteria = NHibernateQueryTranslator.Translate<T>(query, criteria);
            return criteria.List<T>();
        }
    }
}
