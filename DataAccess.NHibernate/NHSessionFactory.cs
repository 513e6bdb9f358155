/*
 * Builds an NHibernate session factory from application configuration and opens one session into a
 * static field that repositories read.
 */
using NHibernate;
using NHibernate.Cfg;
using log4net.Config;

namespace DataAccess.NHibernate
{
    public class NHSessionFactory
    {
        public static ISession Context;

        /// <summary>
        /// Init must run before Context is used.
        /// </summary>
        public static void Init()
        {
            ISessionFactory sessionFactory = BuildSessionFactory();
            Context = sessionFactory.OpenSession();
        }

        public static ISessionFactory BuildSessionFactory()
        {
            Configuration configuration = new Configuration();
            // Sets up log4net before NHibernate reads its configuration.
            XmlConfigurator.Configure();
            configuration.Configure();
            return configuration.BuildSessionFactory();
        }
    }
}
