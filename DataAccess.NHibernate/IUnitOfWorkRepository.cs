/*
 * Declares create, update and delete persistence requests for untyped entities.
 */
namespace DataAccess.NHibernate
{
    public interface IUnitOfWorkRepository
    {
        void PersistCreationOf(object entity);
        void PersistUpdateOf(object entity);
        void PersistDeletionOf(object entity);
    }
}
