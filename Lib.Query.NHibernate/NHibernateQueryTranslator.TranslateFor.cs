/*
 * Turns a LiteQuery's filter list into NHibernate restrictions, one per criterion, and collects
 * them all before touching the criteria object. They are then wrapped in a conjunction when the
 * query operator is And, or in a disjunction for any other value, and that junction is added only
 * if at least one restriction exists. The sort, if any, is appended last. Unlike Translate, this
 * path creates no aliases and applies no top-N or paging.
 */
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
            var restrictions = new System.Collections.Generic.List<ICriterion>();

            // A null filter list adds no restrictions.
            if (query.Criteria != null)
            {
                // Criteria are processed in list order, so the restrictions inside the junction
                // keep the caller's order.
                foreach (var item in query.Criteria)
                {
                    ICriterion restriction;
                    switch (item.criteriaOperator)
                    {
                        case CriteriaOperator.Equal:
                            restriction = Restrictions.Eq(item.PropertyName, item.Value);
                            break;
                        case CriteriaOperator.NotEqual:
                            // Built as a negated equality, so under SQL's null rules a row whose
                            // property is null matches neither Equal nor NotEqual.
                            restriction = Restrictions.Not(Restrictions.Eq(item.PropertyName, item.Value));
                            break;
                        case CriteriaOperator.GreaterThan:
                            restriction = Restrictions.Gt(item.PropertyName, item.Value);
                            break;
                        case CriteriaOperator.GreaterThanEqual:
                            restriction = Restrictions.Ge(item.PropertyName, item.Value);
                            break;
                        case CriteriaOperator.LesserThan:
                            restriction = Restrictions.Lt(item.PropertyName, item.Value);
                            break;
                        case CriteriaOperator.LesserThanEqual:
                            restriction = Restrictions.Le(item.PropertyName, item.Value);
                            break;
                        case CriteriaOperator.Like:
                            // Appending "%" makes a prefix match, so "Smi" becomes "Smi%". A null
                            // value concatenates to just "%".
                            restriction = Restrictions.Like(item.PropertyName, item.Value + "%");
                            break;
                        default:
                            // Throws for an undeclared operator, before any restriction is added.
                            throw new System.ApplicationException("No operator defined");
                    }

                    restrictions.Add(restriction);
                }
            }

            // The restrictions are joined with the query's operator.
            Junction junction = query.QueryOperator == QueryOperator.And ? (Junction)Restrictions.Conjunction() : Restrictions.Disjunction();
            foreach (var restriction in restrictions)
                junction.Add(restriction);
            // Skipping an empty list avoids adding an empty junction, so a query with no filters
            // leaves the criteria unrestricted by this call.
            if (restrictions.Count > 0)
                criteria.Add(junction);

            // A null sort property leaves the criteria without ordering.
            if (query.OrderByClause != null)
                criteria.AddOrder(new Order(query.OrderByClause.PropertyName, query.OrderByClause.Ascending));

            return criteria;
        }
    }
}
