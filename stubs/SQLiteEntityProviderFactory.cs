// Stand-in, not the project's own code: an ADO.NET provider factory that lets the Entity Framework 4
// code run on SQLite under Mono, where the SQL Server it was written for is not at hand. It is
// registered under DbProviderFactories in the app config, hands on to System.Data.SQLite and its
// Entity Framework provider (System.Data.SQLite.Linq), and supplies what is missing here: the EDM
// schema resources that Mono's System.Data.Entity lacks (the EntityFramework 6.4.4 assembly holds
// them under the same names), and int keys (SQLite reports INTEGER columns as Int64).
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace Stubs
{
    public sealed class SQLiteEntityProviderFactory : DbProviderFactory, IServiceProvider
    {
        public static readonly SQLiteEntityProviderFactory Instance = new SQLiteEntityProviderFactory();

        static SQLiteEntityProviderFactory()
        {
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) =>
                args.Name.StartsWith("System.Data.Resources.") ? typeof(System.Data.Entity.DbContext).Assembly : null;
        }

        public override DbConnection CreateConnection()
        {
            var connection = new SQLiteConnection();
            connection.Flags |= SQLiteConnectionFlags.UseConnectionTypes;
            connection.AddTypeMapping("INTEGER", DbType.Int32, true);
            return connection;
        }

        public object GetService(Type serviceType)
        {
            return ((IServiceProvider)System.Data.SQLite.Linq.SQLiteProviderFactory.Instance).GetService(serviceType);
        }
    }
}
