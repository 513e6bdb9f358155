/*
 * Answers both contract operations through one NHibernate-backed path, since the predefined
 * variant forwards its query to the generic FindBy.
 */
using System.Linq;
using Model;
using Model.IRepository;
using Model.Queries;
using Lib.Query;
using DataAccess.NHibernate;

namespace WcfTest
{
    public class PolicyService : IPolicyService
    {
        public Policy[] FindBy(LiteQuery<Policy> query)
        {
            // Runs before the repository is created, on every request, including forwarded
            // predefined queries.
            NHSessionFactory.Init();
            IPolicyRepository policyRepository = new PolicyRepository();
            return policyRepository.FindBy<Policy>(query).ToArray();
        }
        public Policy[] FindByPredefined(PolicyQuery query)
        {
            return FindBy(query);
        }
    }
}
