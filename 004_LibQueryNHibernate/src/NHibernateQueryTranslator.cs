using System;
using System.Linq.Expressions;
using NHibernate;
using NHibernate.Criterion;

namespace Lib.Query.NHibernate {
    public static partial class NHibernateQueryTranslator {
        /// <summary>
        /// Adds the query's filters and sort to the given criteria and returns that same instance,
        /// so calls can be chained.
        /// </summary>
        public static ICriteria TranslateFor<T>(this LiteQuery<T> query, ICriteria criteria)
        {
            var orderList = new System.Collections.Generic.List<ICriterion>();

            // A null filter list adds no restrictions.
            if (query.Criteria != null)
            {
                foreach (var item in query.Criteria)
                {
                    ICriterion restriction;
                    switch (item.criteriaOperator)
                    {
                        case CriteriaOperator.Equal:
                            restriction = Restrictions.Eq(item.PropertyName, item.Value);
                            break;
                        case CriteriaOperator.LesserThanEqual:
                            restriction = Restrictions.Le(item.PropertyName, item.Value);
                            break;
                        default:
                            // Throws for any other operator, and restrictions from earlier items
                            // stay added to the criteria.
                            throw new System.ApplicationException("No operator defined");
                    }

                    orderList.Add(restriction);
                    // Restrictions added this way are combined with AND.
                    criteria.Add(restriction);
                }
            }

            // A null sort property leaves the criteria without ordering.
            if (query.OrderByClause != null)
                criteria.AddOrder(new Order(query.OrderByClause.PropertyName, query.OrderByClause.Ascending));

            return criteria;
        }
    }
}
