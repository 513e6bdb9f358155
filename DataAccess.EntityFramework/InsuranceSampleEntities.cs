using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;
using Model;

namespace DataAccess.EntityFramework
{
    /// <summary>
    /// Object context for the stored people and policies; each set is named after its entity set in
    /// the model.
    /// </summary>
    public class InsuranceSampleEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new InsuranceSampleEntities object using the connection string found in the 'InsuranceSampleEntities' section of the application configuration file.
        /// </summary>
        public InsuranceSampleEntities()
            : base("name=InsuranceSampleEntities", "InsuranceSampleEntities")
        {
            // Lazy loading is switched on in every constructor, so related entities load on first
            // access unless a caller turns it off.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new InsuranceSampleEntities object.
        /// </summary>
        public InsuranceSampleEntities(string connectionString)
            : base(connectionString, "InsuranceSampleEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new InsuranceSampleEntities object.
        /// </summary>
        public InsuranceSampleEntities(EntityConnection connection)
            : base(connection, "InsuranceSampleEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        #endregion
        #region ObjectSet Properties
    
        public ObjectSet<Person> People
        {
            get
            {
                // Each set is created once per context and then reused, so repeated reads share
                // one ObjectSet.
                if ((_People == null))
                {
                    _People = base.CreateObjectSet<Person>("People");
                }
                return _People;
            }
        }
        private ObjectSet<Person> _People;
    
        public ObjectSet<Policy> Policies
        {
            get
            {
                if ((_Policies == null))
                {
                    _Policies = base.CreateObjectSet<Policy>("Policies");
                }
                return _Policies;
            }
        }
        private ObjectSet<Policy> _Policies;

        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the People EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPeople(Person person)
        {
            // The set name must match the entity set name in the model, or adding fails.
            base.AddObject("People", person);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Policies EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPolicies(Policy policy)
        {
            // The object is only attached as added; it is stored once SaveChanges runs on this
            // context.
            base.AddObject("Policies", policy);
        }

        #endregion
    }
}
