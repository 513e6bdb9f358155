/*
 * Runs integration tests of the query layer against the Entity Framework back end. Each test
 * builds a LiteQuery from criteria, an And/Or joiner, sort keys, a Top limit or a page, and runs
 * it through PolicyRepository.FindBy or straight through TranslateFor on the Policies set. It then
 * compares the returned Ids in order. The assertions expect three stored policies whose Ids and
 * Numbers both run from 1 to 3, so a test that adds rows deletes them again.
 */
namespace Test
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using DataAccess.EntityFramework;
    using Lib.Query;
    using Lib.Query.EntityFramework;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using Model;

    [TestClass]
    public class EntityFrameworkTest
    {
        /// <summary>
        /// MSTest creates a new class instance for each test method, so every test gets its own
        /// repository.
        /// </summary>
        private PolicyRepository repository = new PolicyRepository();

        [TestInitialize]
        public void RequireNativeSQLite()
        {
            // Marks each test in the class inconclusive rather than failed on other architectures.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                Assert.Inconclusive("The native SQLite library for the Entity Framework back end exists for x86_64 only.");
        }

        [TestMethod]
        public void FindBy_Returns_Matching_Policies()
        {
            var query = new LiteQuery<Policy>();
            // With Numbers 1 to 3, Number > 1 keeps Ids 2 and 3, and the ascending sort fixes
            // their order for the array comparison.
            query.Add(x => x.Number, CriteriaOperator.GreaterThan, 1L);
            query.OrderBy(x => x.Number, true);

            IList<Policy> result = repository.FindBy<Policy>(query);

            CollectionAssert.AreEqual(new[] { 2, 3 }, result.Select(p => p.Id).ToArray());
        }

        [TestMethod]
        public void AddToPeople_And_AddToPolicies_Then_SaveChanges()
        {
            var context = new InsuranceSampleEntities();
            var person = new Person { Name = "Name4" };
            var policy = new MotorPolicy { Number = 40L, Person = person, PlateNo = "PlateNo4" };
            context.AddToPeople(person);
            context.AddToPolicies(policy);
            context.SaveChanges();
            try
            {
                // SaveChanges has filled in store-generated Ids, and values above 3 show the rows
                // are new rather than stored ones.
                Assert.IsTrue(person.Id > 3 && policy.Id > 3);
                var query = new LiteQuery<MotorPolicy>();
                query.Add(x => x.Number, CriteriaOperator.Equal, 40L);
                // Single fails if Number 40 matches no row or several rows.
                MotorPolicy stored = repository.FindBy<MotorPolicy>(query).Single();
                Assert.AreEqual("PlateNo4", stored.PlateNo);
                Assert.AreEqual(person.Id, stored.PersonID);
            }
            finally
            {
                // Cleanup runs even when an assertion fails, so the stored data stays as the other
                // tests expect; the policy is deleted before the person it refers to.
                context.DeleteObject(policy);
                context.DeleteObject(person);
                context.SaveChanges();
            }
        }

        [TestMethod]
        public void Each_Operator_Selects_Its_Policies()
        {
            // Each call filters on Number 2 and sorts by Id, e.g. NotEqual 2 leaves Ids 1 and 3.
            AssertIds(CriteriaOperator.Equal, 2L, 2);
            AssertIds(CriteriaOperator.NotEqual, 2L, 1, 3);
            AssertIds(CriteriaOperator.GreaterThanEqual, 2L, 2, 3);
            AssertIds(CriteriaOperator.LesserThan, 2L, 1);
            AssertIds(CriteriaOperator.LesserThanEqual, 2L, 1, 2);
        }

        [TestMethod]
        public void Like_On_Person_Name_Matches_Prefix()
        {
            var query = new LiteQuery<Policy>();
            query.Add(x => x.Person.Name, CriteriaOperator.Like, "Name3");

            Assert.AreEqual(2, repository.FindBy<Policy>(query).Single().Id);
        }

        [TestMethod]
        public void Or_Joins_Criteria()
        {
            var query = new LiteQuery<Policy>();
            query.Operator(QueryOperator.Or);
            query.Add(x => x.Number, CriteriaOperator.Equal, 1L);
            query.Add(x => x.Number, CriteriaOperator.Equal, 3L);
            query.OrderBy(x => x.Id, true);

            CollectionAssert.AreEqual(new[] { 1, 3 }, repository.FindBy<Policy>(query).Select(p => p.Id).ToArray());
        }

        [TestMethod]
        public void Descending_Sort_On_Person_Name_With_Top()
        {
            var query = new LiteQuery<Policy>();
            // false sorts Person.Name descending, and Top keeps the first two rows, which the test
            // expects to be Ids 2 and 3.
            query.OrderBy(x => x.Person.Name, false);
            query.Top(2);

            CollectionAssert.AreEqual(new[] { 2, 3 }, repository.FindBy<Policy>(query).Select(p => p.Id).ToArray());
        }

        [TestMethod]
        public void MotorPolicy_Property_Selects_Subclass()
        {
            var query = new LiteQuery<MotorPolicy>();
            query.Add(x => x.PlateNo, CriteriaOperator.Equal, "PlateNo3");

            Assert.AreEqual(3, repository.FindBy<MotorPolicy>(query).Single().Id);
        }

        [TestMethod]
        public void FindBy_Returns_The_Requested_Page()
        {
            var query = new LiteQuery<Policy>();
            // Pages count from 1: page 2 of size 2 skips two of the three rows, and the test
            // expects Id 3 to remain when no sort is given.
            query.PageSize = 2;
            query.PageNumber = 2;

            CollectionAssert.AreEqual(new[] { 3 }, repository.FindBy<Policy>(query).Select(p => p.Id).ToArray());

            // Sorted by Number descending, the rows run 3, 2, 1, so the same page now holds Id 1.
            query.OrderBy(x => x.Number, false);
            CollectionAssert.AreEqual(new[] { 1 }, repository.FindBy<Policy>(query).Select(p => p.Id).ToArray());
        }

        [TestMethod]
        public void TranslateFor_Names_Each_Parameter_And_Sorts_In_The_Query_Direction()
        {
            var query = new LiteQuery<Policy>();
            query.Add(x => x.Number, CriteriaOperator.LesserThanEqual, 3L);
            // Two bounds on the same Number property give the translator more than one parameter
            // for one member; the tighter bound of 2, together with the Name bound, should leave
            // Ids 1 and 2.
            query.Add(x => x.Number, CriteriaOperator.LesserThanEqual, 2L);
            query.Add(x => x.Person.Name, CriteriaOperator.LesserThanEqual, "Name3");
            query.OrderBy(x => x.Number, true);

            // Applies the query to the context's Policies set without the repository, and ToList
            // runs it.
            var result = query.TranslateFor(new InsuranceSampleEntities().Policies).ToList();

            CollectionAssert.AreEqual(new[] { 1, 2 }, result.Select(p => p.Id).ToArray());
        }

        [TestMethod]
        public void TranslateFor_Without_Criteria_Returns_All_And_Joins_With_The_Query_Operator()
        {
            var query = new LiteQuery<Policy>();
            query.OrderBy(x => x.Id, true);
            CollectionAssert.AreEqual(new[] { 1, 2, 3 }, query.TranslateFor(new InsuranceSampleEntities().Policies).Select(p => p.Id).ToArray());

            // Number < 2 or Number > 2 keeps Ids 1 and 3, a pair that no single number could match
            // under And.
            query.Operator(QueryOperator.Or);
            query.Add(x => x.Number, CriteriaOperator.LesserThan, 2L);
            query.Add(x => x.Number, CriteriaOperator.GreaterThan, 2L);
            CollectionAssert.AreEqual(new[] { 1, 3 }, query.TranslateFor(new InsuranceSampleEntities().Policies).Select(p => p.Id).ToArray());
        }

        /// <summary>
        /// Sorting by Id gives the array comparison a fixed order, and the operator name is the
        /// failure message, so a failing case names itself.
        /// </summary>
        private void AssertIds(CriteriaOperator criteriaOperator, long number, params int[] expectedIds)
        {
            var query = new LiteQuery<Policy>();
            query.Add(x => x.Number, criteriaOperator, number);
            query.OrderBy(x => x.Id, true);

            CollectionAssert.AreEqual(expectedIds, repository.FindBy<Policy>(query).Select(p => p.Id).ToArray(), criteriaOperator.ToString());
        }
    }
}
