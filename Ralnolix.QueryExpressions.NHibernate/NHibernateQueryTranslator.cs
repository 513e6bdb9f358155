using Ralnolix.QueryExpressions;
using Lib.Query;
using NHibernate.Criterion;
using NHibernate;
using System.Collections.Generic;
using System;

namespace Ralnolix.QueryExpressions.NHibernate
{
  /// <summary>
  /// Provides functionality for translating queries to a NHibernate ICriteria object
  /// </summary>
  public static class NHibernateQueryTranslator
  {
    /// <summary>
    /// Modifies a <see cref="ICriteria"/> object to include in the query a <see cref="LiteQuery{T}"/> object
    /// </summary>
    /// <param name="query">Query to add to the criteria object</param>
    /// <param name="criteria">ICriteria object to modify</param>
    /// <returns>The modified ICriteria object with applied criterions.</returns>
    public static ICriteria TranslateFor<T>(this LiteQuery<T> query, ICriteria criteria)
    {
      IList<ICriterion> criterions = new List<ICriterion>();
      // A null Criteria list adds no restrictions, and ordering can still apply.
      if (query.Criteria != null)
        foreach (var criterion in query.Criteria)
        {
          ICriterion subCriterion;
          switch (criterion.criteriaOperator)
          {
            case CriteriaOperator.Equal:
              subCriterion = Restrictions.Eq(criterion.PropertyName, criterion.Value);
              break;
            case CriteriaOperator.NotEqual:
              subCriterion = Restrictions.Not(Restrictions.Eq(criterion.PropertyName, criterion.Value));
              break;
            case CriteriaOperator.GreaterThan:
              subCriterion = Restrictions.Gt(criterion.PropertyName, criterion.Value);
              break;
            case CriteriaOperator.GreaterThanEqual:
              subCriterion = Restrictions.Ge(criterion.PropertyName, criterion.Value);
              break;
            case CriteriaOperator.LesserThan:
              subCriterion = Restrictions.Lt(criterion.PropertyName, criterion.Value);
              break;
            case CriteriaOperator.LesserThanEqual:
              subCriterion = Restrictions.Le(criterion.PropertyName, criterion.Value);
              break;
            case CriteriaOperator.Like:
              subCriterion = Restrictions.Like(criterion.PropertyName, criterion.Value + "%");
              break;
            default:
              // An undeclared operator stops the whole translation.
              throw new ApplicationException("No operator defined");
          }
          criterions.Add(subCriterion);
        }
      // All criterions are built before any is added, so an unsupported operator throws while the
      // criteria object is still unchanged. They are joined with the query's operator.
      Junction junction = query.QueryOperator == QueryOperator.And ? (Junction)Restrictions.Conjunction() : Restrictions.Disjunction();
      foreach (var item in criterions)
        junction.Add(item);
      if (criterions.Count > 0)
        criteria.Add(junction);
      if (query.OrderByClause != null)
        criteria.AddOrder(new Order(query.OrderByClause.PropertyName, query.OrderByClause.Ascending));
      // The same criteria instance is returned so calls can be chained.
      return criteria;
    }
  }
}
