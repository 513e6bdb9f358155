/*
 * Tests the NHibernate unit of work through one policy's lifecycle. The test registers the policy
 * as new, then amended, then removed, and commits after each step. After every commit it checks
 * the stored rows through a separate session.
 */
namespace Test
{
    using System.Collections.Generic;
    using DataAccess.NHibernate;
    using Lib.Query;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using Model;

    [TestClass]
    public class NHUnitOfWorkTest
    {
        [TestMethod]
        public void Register_New_Amended_And_Removed_Policy_Then_Commit()
        {
            NHSessionFactory.Init();
            var unitOfWork = new NHUnitOfWork(NHSessionFactory.Context);
            var policy = new Policy { Number = 40L, Person = NHSessionFactory.Context.Get<Person>(1) };

            unitOfWork.RegisterNew(policy, null);
            unitOfWork.Commit();
            Assert.AreEqual(1, FindByNumberInFreshSession(40L).Count);

            policy.Number = 41L;
            unitOfWork.RegisterAmended(policy, null);
            unitOfWork.Commit();
            // The old number is gone and the new one keeps the same Id, so the amend updated the
            // row rather than adding one.
            Assert.AreEqual(0, FindByNumberInFreshSession(40L).Count);
            Assert.AreEqual(policy.Id, FindByNumberInFreshSession(41L)[0].Id);

            unitOfWork.RegisterRemoved(policy, null);
            unitOfWork.Commit();
            Assert.AreEqual(0, FindByNumberInFreshSession(41L).Count);
        }

        /// <summary>
        /// Init swaps in a new session so the query reads committed rows rather than the first
        /// session's cache; the finally block restores the unit of work's session even if the query
        /// throws.
        /// </summary>
        private static IList<Policy> FindByNumberInFreshSession(long number)
        {
            var session = NHSessionFactory.Context;
            NHSessionFactory.Init();
            try
            {
                var query = new LiteQuery<Policy>();
                query.Add(x => x.Number, CriteriaOperator.Equal, number);
                return new PolicyRepository().FindBy<Policy>(query);
            }
            finally
            {
                NHSessionFactory.Context = session;
            }
        }
    }
}
