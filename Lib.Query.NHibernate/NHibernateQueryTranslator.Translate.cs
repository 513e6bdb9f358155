/*
 * Turns a query description into NHibernate criteria. Translate first registers an alias for each
 * association prefix that GetAliases finds in the filter and sort property names. It then maps
 * each filter to a restriction and joins them under one conjunction or disjunction. Last, it
 * applies ordering, a row limit and paging to the same ICriteria, which it returns for chaining.
 * GetAlias supplies each prefix, the text before the first dot.
 */
namespace Lib.Query.NHibernate
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    using global::NHibernate;
    using global::NHibernate.Criterion;
    using global::NHibernate.Linq;
    using global::NHibernate.Transform;

    #endregion

    public static partial class NHibernateQueryTranslator
    {
        /// <summary>
        /// Adds to the supplied criteria and returns that same instance, so calling it twice on one
        /// criteria adds the aliases and restrictions twice.
        /// </summary>
        public static ICriteria Translate<T>(this IReadLiteQuery query, ICriteria criteria)
        {
            if (query.Criteria != null)
            {
                // create aliases
                foreach (string alias in GetAliases<T>(query))
                {
                    // Each alias takes the association path's own name, so a property written as
                    // "Customer.Name" resolves through alias "Customer" without rewriting.
                    criteria.CreateAlias(alias, alias);
                }

                IList<ICriterion> processedCriteria = new List<ICriterion>();

                foreach (Criteria crit in query.Criteria)
                {
                    switch (crit.criteriaOperator)
                    {
                        case CriteriaOperator.Equal:
                            processedCriteria.Add(Property.ForName(crit.PropertyName).Eq(crit.Value));
                            break;
                        case CriteriaOperator.GreaterThan:
                            processedCriteria.Add(Property.ForName(crit.PropertyName).Gt(crit.Value));
                            break;
                        case CriteriaOperator.GreaterThanEqual:
                            processedCriteria.Add(Property.ForName(crit.PropertyName).Ge(crit.Value));
                            break;
                        case CriteriaOperator.LesserThan:
                            processedCriteria.Add(Property.ForName(crit.PropertyName).Lt(crit.Value));
                            break;
                        case CriteriaOperator.LesserThanEqual:
                            processedCriteria.Add(Property.ForName(crit.PropertyName).Le(crit.Value));
                            break;
                        case CriteriaOperator.Like:
                            // The wildcard goes only at the end, giving a prefix match: a value
                            // "Sm" becomes "Sm%", and a null value becomes just "%".
                            processedCriteria.Add(Property.ForName(crit.PropertyName).Like(crit.Value + "%"));
                            break;
                        case CriteriaOperator.NotEqual:
                            processedCriteria.Add(Restrictions.Not(Property.ForName(crit.PropertyName).Eq(crit.Value)));
                            break;
                        default:
                            // An operator without a case stops translation here, after the aliases
                            // have already been added to criteria.
                            throw new ApplicationException("No operator defined");
                    }
                }

                // Any operator other than And is treated as Or. An empty list adds an empty
                // conjunction, which every row matches.
                if (query.QueryOperator == QueryOperator.And || processedCriteria.Count == 0)
                {
                    Conjunction conjunction = Restrictions.Conjunction();
                    foreach (ICriterion criterion in processedCriteria)
                    {
                        conjunction.Add(criterion);
                    }
                    criteria.Add(conjunction);
                }
                else
                {
                    Disjunction disjunction = Restrictions.Disjunction();
                    foreach (ICriterion criterion in processedCriteria)
                    {
                        disjunction.Add(criterion);
                    }
                    criteria.Add(disjunction);
                }
            }

			if (query.OrderByClause != null)
                criteria.AddOrder(new Order(query.OrderByClause.PropertyName, query.OrderByClause.Ascending));

			if (query.TopN > 0)
                criteria.SetMaxResults(query.TopN);

			// A page of PageSize rows, starting at row PageIndex * PageSize.
			if (query.PageSize > 0 && query.PageNumber > 0)
                criteria.SetFirstResult(query.PageIndex * query.PageSize).SetMaxResults(query.PageSize);
       
            return criteria;
        }

        /// <summary>
        /// Gathers the distinct first path segments of every filter property and, when present, of
        /// the sort property, in first-seen order. It expects a non-null Criteria list, which
        /// Translate checks before calling.
        /// </summary>
        public static IList<string> GetAliases<T>(IReadLiteQuery query)
        {
            IList<string> result = new List<string>();
            string aliasBit = null;

            foreach (Criteria crit in query.Criteria)
            {
                aliasBit = GetAlias(crit.PropertyName);

                // A prefix shared by several properties is kept once, so each alias is created a
                // single time.
                if (aliasBit != null && !result.Contains(aliasBit))
                {
                    result.Add(aliasBit);
                }
            }

            // now the sort order
            if (query.OrderByClause != null && !string.IsNullOrWhiteSpace(query.OrderByClause.PropertyName))
            {
                aliasBit = GetAlias(query.OrderByClause.PropertyName);

                if (aliasBit != null && !result.Contains(aliasBit))
                {
                    result.Add(aliasBit);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the text before the first dot, or null when there is no dot:
        /// "Order.Customer.Name" gives "Order", and "Name" gives null. A null propertyName throws
        /// at IndexOf.
        /// </summary>
        public static string GetAlias(string propertyName)
        {
            string result = null;
            if (propertyName.IndexOf(".") != -1)
            {
                result = propertyName.Substring(0, propertyName.IndexOf("."));
            }
            return result;
        }
    }
}
