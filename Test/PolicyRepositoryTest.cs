/*
 * Runs queries against a policy repository and a remote policy service and checks the rows
 * returned. Before each test, InitContext starts the NHibernate session factory and creates a
 * repository. The orm field picks whether that repository is the NHibernate or the Entity
 * Framework one. Each test builds a LiteQuery or a predefined PolicyQuery, runs it through FindBy,
 * and asserts counts and Ids. Every test assumes the same stored data: three policies with Ids 1
 * to 3 and matching Numbers, each linked to a person, with motor policies carrying plate numbers.
 */
namespace Test
{
    using System.Collections.Generic;
    using System.Linq;
    using DataAccess.NHibernate;
    using Lib.Query;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using Model;
    using Model.IRepository;
    using Model.Queries;
    using System.IO;
    using System.Xml.Serialization;
    using Test.PolicyServiceReference;

    [TestClass]
    public class PolicyRepositoryTest
    {
        /// <summary>
        /// Only the exact value "EntityFramework" selects the Entity Framework repository; any
        /// other value, including a misspelling, falls back to NHibernate.
        /// </summary>
        private string orm = "NHibernate";
        private IPolicyRepository repository;

        /// <summary>
        /// Runs before every test method, so each test gets its own repository and does not share
        /// query state with other tests.
        /// </summary>
        [TestInitialize]
        public void InitContext()
        {
            // The session factory is initialised on every run, before the repository is built,
            // even when the Entity Framework repository is chosen.
            NHSessionFactory.Init();

            if (orm == "EntityFramework")
                repository = new DataAccess.EntityFramework.PolicyRepository();
            else 
                repository = new DataAccess.NHibernate.PolicyRepository();
        }

        [TestMethod]
        public void Select_All_Policies()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            // The count of 3 is the full set of stored policies that the other tests' expected
            // counts depend on.
            Assert.AreEqual(3, result.Count);
        }

        [TestMethod]
        public void Select_Top_All_Policies()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            // Top caps the row count, so only 2 of the 3 stored policies come back.
            query.Top(2);

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(2, result.Count);
        }

        [TestMethod]
        public void Select_Equal_Policy_By_Number()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            // The test expects policy Id 1 to carry Number 1, so exactly that row matches.
            query.Add(x => x.Number, CriteriaOperator.Equal, 1L);

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(1, result[0].Id);
        }

        [TestMethod]
        public void Select_NotEqual_Policy_By_Number()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            query.Add(x => x.Number, CriteriaOperator.NotEqual, 1L);

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(2, result.Count);
            // With Number 1 excluded, the test expects Ids 2 and 3 in that order, even though no
            // ordering is set.
            Assert.AreEqual(2, result[0].Id);
            Assert.AreEqual(3, result[1].Id);
        }

        [TestMethod]
        public void Select_Or_2_Policies_By_Number()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            // Operator is set before the criteria are added, and Or joins them: Number 1 matches
            // Id 1 and Number 2 matches Id 2, giving 2 rows.
            query.Operator(QueryOperator.Or);
            query.Add(x => x.Number, CriteriaOperator.Equal, 1L);
            query.Add(x => x.Number, CriteriaOperator.Equal, 2L);

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(2, result.Count);
        }

        [TestMethod]
        public void Select_And_2_Policies_By_Number()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            // And requires one Number to equal both 1 and 2 at once, which no row can do, so the
            // expected result is empty rather than null.
            query.Operator(QueryOperator.And);
            query.Add(x => x.Number, CriteriaOperator.Equal, 1L);
            query.Add(x => x.Number, CriteriaOperator.Equal, 2L);

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(0, result.Count);
        }

        [TestMethod]
        public void Select_Equal_Policy_By_PersonName()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            // The property path reaches through the Person association, so the filter is on the
            // linked person's name and not on a policy column.
            query.Add(x => x.Person.Name, CriteriaOperator.Equal, "Name2");

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(3, result[0].Id);
        }

        [TestMethod]
        public void Select_Like_Policies_By_PersonName()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            query.Add(x => x.Person.Name, CriteriaOperator.Like, "Name2");

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(3, result[0].Id);

            query = new LiteQuery<Policy>();
            // The shorter pattern "Name" returns all three policies, so Like matches names that
            // only contain it, while "Name2" matched only Id 3.
            query.Add(x => x.Person.Name, CriteriaOperator.Like, "Name");

            result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(3, result.Count);
        }

        [TestMethod]
        public void Select_Like_With_Top_Policies_By_PersonName()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            query.Top(2);
            // Top and Like are combined here: all three names match "Name", and Top trims the
            // result to 2.
            query.Add<Policy>(x => x.Person.Name, CriteriaOperator.Like, "Name");

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(2, result.Count);
        }

        [TestMethod]
        public void Select_Inheritance_All_MotorPolicies()
        {
            // The query is typed to the MotorPolicy subtype, so PlateNo can be filtered; the match
            // has Id 2, which shows motor policies share Ids with the base policy rows.
            LiteQuery<MotorPolicy> query = new LiteQuery<MotorPolicy>();
            query.Add(x => x.PlateNo, CriteriaOperator.Equal, "PlateNo2");

            IList<MotorPolicy> result = repository.FindBy<MotorPolicy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual("PlateNo2", result[0].PlateNo);
            Assert.AreEqual(2, result[0].Id);
        }

        [TestMethod]
        public void Select_Order_Ascending_And_Descending_All_Policies_By_Policy_Number()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            // Passing true sorts ascending. By Number, Id 1 comes first ascending and Id 3 comes
            // first descending, as the two halves of the test check.
            query.OrderBy(x => x.Number, true);

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(3, result.Count);
            Assert.AreEqual(1, result[0].Id);

            query = new LiteQuery<Policy>();
            query.OrderBy(x => x.Number, false);

            result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(3, result.Count);
            Assert.AreEqual(3, result[0].Id);
        }

        [TestMethod]
        public void Select_Order_Ascending_And_Descending_All_Policies_By_PersonName()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            // Sorting by person name puts Id 1 first ascending and Id 2 first descending, so the
            // person linked to Id 2 has the greatest name.
            query.OrderBy(x => x.Person.Name, true);

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(3, result.Count);
            Assert.AreEqual(1, result[0].Id);

            query = new LiteQuery<Policy>();
            query.OrderBy(x => x.Person.Name, false);

            result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(3, result.Count);
            Assert.AreEqual(2, result[0].Id);
        }

        [TestMethod]
        public void Select_PredefinedQuery_Equal_Policy_By_Number()
        {
            // A predefined query exposes typed properties in place of Add calls, and is passed to
            // the same FindBy method as a LiteQuery.
            PolicyQuery query = new PolicyQuery();
            query.Number = 2;

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(2, result[0].Id);
        }

        [TestMethod]
        public void Select_PredefinedQuery_Like_PersonName()
        {
            PolicyQuery query = new PolicyQuery();
            // Setting PersonName alone filters on the linked person; "Name2" belongs to Id 3.
            query.PersonName = "Name2";

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(3, result[0].Id);
        }

        [TestMethod]
        public void Select_PredefinedQuery_And_Like_PersonName_And_Equal_Number()
        {
            // With no operator set, both properties must hold: Name3 and Number 2 both belong to
            // Id 2, so one row is expected.
            PolicyQuery query = new PolicyQuery();
            query.PersonName = "Name3";
            query.Number = 2;

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(2, result[0].Id);
        }

        [TestMethod]
        public void Select_PredefinedQuery_Or_Like_PersonName_And_Equal_Number()
        {
            PolicyQuery query = new PolicyQuery();
            query.PersonName = "Name3";
            query.Number = 1;
            // Or gives two matches: Name3 gives Id 2 and Number 1 gives Id 1. Ordering by Id
            // ascending fixes their order, so the index-based asserts hold.
            query.OrderBy(x => x.Id, true);
            query.Operator(QueryOperator.Or);

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(2, result.Count);
            Assert.AreEqual(1, result[0].Id);
            Assert.AreEqual(2, result[1].Id);
        }

        [TestMethod]
        public void Select_PredefinedQuery_Child_Like_PlateNo()
        {
            // A MotorPolicyQuery is passed where Policy results are requested, so the plate filter
            // works while the rows come back typed as Policy.
            MotorPolicyQuery query = new MotorPolicyQuery();
            query.PlateNo = "PlateNo3";

            IList<Policy> result = repository.FindBy<Policy>(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(3, result[0].Id);
        }

        [TestMethod]
        public void Select_WCF_Policy_By_Id()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            // This test compares Id with the int literal 1, while the Number filters above use
            // long literals such as 1L.
            query.Add(x => x.Id, CriteriaOperator.Equal, 1);

            // The default constructor takes its endpoint from the application configuration, so
            // this test needs the policy service running there. The returned array is used through
            // IList.
            PolicyServiceClient service = new PolicyServiceClient();
            IList<Policy> result = service.FindBy(query);
            service.Close();

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(1, result[0].Id);
        }

        [TestMethod]
        public void Select_WCF_PredefinedQuery_Policy_By_Id()
        {
            PolicyQuery query = new PolicyQuery();
            query.Id = 1;

            PolicyServiceClient service = new PolicyServiceClient();
            // Predefined queries go through the separate FindByPredefined operation, which takes a
            // PolicyQuery rather than a LiteQuery.
            IList<Policy> result = service.FindByPredefined(query);
            service.Close();

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(1, result[0].Id);
        }

        [TestMethod]
        public void Select_WCF_PredefinedQuery_MotorPolicy_By_PlateNo()
        {
            MotorPolicyQuery query = new MotorPolicyQuery();
            query.PlateNo = "PlateNo3";

            PolicyServiceClient service = new PolicyServiceClient();
            // The subclass is passed where a PolicyQuery is declared; the contract lists
            // MotorPolicyQuery as a known type so the service can serialize it.
            IList<Policy> result = service.FindByPredefined(query);
            service.Close();

            Assert.IsNotNull(result);
            Assert.AreEqual(1, result.Count);
            Assert.AreEqual(3, result[0].Id);
        }

        [TestMethod]
        public void Select_WCF_PredefinedQuery_OrderBy()
        {
            PolicyQuery query = new PolicyQuery();
            // A predefined query with only an ordering and no filters returns all three policies,
            // with Number 1 (Id 1) first.
            query.OrderBy(x => x.Number, true);

            PolicyServiceClient service = new PolicyServiceClient();
            IList<Policy> result = service.FindByPredefined(query);
            service.Close();

            Assert.IsNotNull(result);
            Assert.AreEqual(3, result.Count);
            Assert.AreEqual(1, result[0].Id);
        }

        [TestMethod]
        public void Select_WCF_Order_Ascending_And_Descending_All_Policies_By_PersonName()
        {
            LiteQuery<Policy> query = new LiteQuery<Policy>();
            query.OrderBy(x => x.Person.Name, true);

            // One client serves both calls and is closed only after the second, so the channel
            // stays open between them.
            PolicyServiceClient service = new PolicyServiceClient();
            IList<Policy> result = service.FindBy(query);

            Assert.IsNotNull(result);
            Assert.AreEqual(3, result.Count);
            Assert.AreEqual(1, result[0].Id);

            query = new LiteQuery<Policy>();
            query.OrderBy(x => x.Person.Name, false);

            result = service.FindBy(query);
            service.Close();

            Assert.IsNotNull(result);
            Assert.AreEqual(3, result.Count);
            Assert.AreEqual(2, result[0].Id);
        }

        [TestMethod]
        public void Serialize_To_String()
        {
            PolicyQuery query = new PolicyQuery();

            // The serializer is built for the runtime type of the query. Serialization throws if
            // that type cannot be written as XML, and the string from StringWriter is never null,
            // so the test really checks that no exception occurs.
            XmlSerializer serializer = new XmlSerializer(query.GetType());

            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, query);
            string serializedObj = writer.ToString();

            Assert.IsNotNull(serializedObj);
        }

    }
}
