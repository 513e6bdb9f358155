/*
 * Runs NHibernate query tests against the same three stored policies. Queries go through
 * PolicyRepository.FindBy and through two translator implementations, each of which turns a
 * LiteQuery into an ICriteria. Both translators must return the expected Ids in order.
 */
namespace Test
{
    using System.Linq;
    using DataAccess.NHibernate;
    using Lib.Query;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using Model;

    [TestClass]
    public class NHibernateTranslatorTest
    {
        [TestInitialize]
        public void InitContext()
        {
            // A new session context before each test keeps one test's session state out of the
            // next.
            NHSessionFactory.Init();
        }

        [TestMethod]
        public void TranslateFor_Sorts_In_The_Query_Direction()
        {
            var query = new LiteQuery<Policy>();
            query.Add(x => x.Number, CriteriaOperator.LesserThanEqual, 2L);
            query.OrderBy(x => x.Number, true);

            AssertTranslateFor(query, 1, 2);
        }

        [TestMethod]
        public void Or_Joins_Criteria_And_Without_Criteria_Selects_All()
        {
            var query = new LiteQuery<Policy>();
            query.Operator(QueryOperator.Or);
            query.OrderBy(x => x.Number, true);
            // Or with no criteria still selects all three rows, through the repository and through
            // both translators.
            CollectionAssert.AreEqual(new[] { 1, 2, 3 }, new PolicyRepository().FindBy<Policy>(query).Select(p => p.Id).ToArray());
            AssertTranslateFor(query, 1, 2, 3);

            query.Add(x => x.Number, CriteriaOperator.LesserThan, 2L);
            query.Add(x => x.Number, CriteriaOperator.GreaterThan, 2L);
            AssertTranslateFor(query, 1, 3);
        }

        [TestMethod]
        public void FindBy_Returns_The_Requested_Page()
        {
            var query = new LiteQuery<Policy>();
            query.OrderBy(x => x.Number, true);
            // Page 2 of size 1 is the second row in ascending Number order, which is Id 2.
            query.PageSize = 1;
            query.PageNumber = 2;

            CollectionAssert.AreEqual(new[] { 2 }, new PolicyRepository().FindBy<Policy>(query).Select(p => p.Id).ToArray());
        }

        private static void AssertTranslateFor(LiteQuery<Policy> query, params int[] expectedIds)
        {
            // Each translator gets its own new ICriteria, and the failure message names the
            // namespace so a failure shows which translator differs.
            var criteria = Lib.Query.NHibernate.NHibernateQueryTranslator.TranslateFor(query, NHSessionFactory.Context.CreateCriteria(typeof(Policy)));
            CollectionAssert.AreEqual(expectedIds, criteria.List<Policy>().Select(p => p.Id).ToArray(), "Lib.Query.NHibernate");

            criteria = Ralnolix.QueryExpressions.NHibernate.NHibernateQueryTranslator.TranslateFor(query, NHSessionFactory.Context.CreateCriteria(typeof(Policy)));
            CollectionAssert.AreEqual(expectedIds, criteria.List<Policy>().Select(p => p.Id).ToArray(), "Ralnolix.QueryExpressions.NHibernate");
        }
    }
}
