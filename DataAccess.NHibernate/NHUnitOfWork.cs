/*
 * Wraps one caller-supplied NHibernate session: the Register methods hand entities straight to it,
 * and Commit opens a transaction and commits it, rolling back and rethrowing on failure.
 */
using System;
using NHibernate;

namespace DataAccess.NHibernate
{
    public class NHUnitOfWork
    {
        protected ISession NHContext;

        public NHUnitOfWork(ISession nHContext)
        {
            NHContext = nHContext;
        }

        public void RegisterAmended(object entity, IUnitOfWorkRepository unitOfWorkRepository)
        {
            // SaveOrUpdate lets NHibernate pick insert or update from the entity's identifier
            // state.
            NHContext.SaveOrUpdate(entity);
        }

        public void RegisterNew(object entity, IUnitOfWorkRepository unitOfWorkRepository)
        {
            NHContext.Save(entity);
        }

        public void RegisterRemoved(object entity, IUnitOfWorkRepository unitOfWorkRepository)
        {
            NHContext.Delete(entity);
        }

        public void Commit()
        {
            using (ITransaction transaction = NHContext.BeginTransaction())
            {
                try
                {
                    transaction.Commit();
                }
                catch (Exception)
                {
                    // A bare throw keeps the original exception and stack trace for the caller.
                    transaction.Rollback();
                    throw;
                }
            }
        }
    }
}
