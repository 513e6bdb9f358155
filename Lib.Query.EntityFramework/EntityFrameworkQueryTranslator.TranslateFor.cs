/*
 * Turns a LiteQuery into an Entity Framework ObjectQuery by writing Entity SQL text against the
 * "it" alias. One pass over the criteria appends a predicate and its matching ObjectParameter for
 * each criterion, then the text is applied through a single Where call and an optional OrderBy.
 * The helpers GetParameterName and GetOrderDirection come from elsewhere in this partial class.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Text;


namespace Lib.Query.EntityFramework
{
    public static partial class EntityFrameworkQueryTranslator
    {
        /// <summary>
        /// Builds one Entity SQL filter from every criterion, joined with the query's operator, and
        /// binds each value as a parameter rather than inlining it. The sort, when a sort property is
        /// set, is applied in its own direction.
        /// </summary>
        public static ObjectQuery<TEntity> TranslateFor<TEntity>(this LiteQuery<TEntity> query, ObjectQuery<TEntity> objectSet)
        {
            StringBuilder queryText = new StringBuilder();
            // Each predicate's @name must match exactly one entry in this list, so the text and
            // the list have to grow in step.
            IList<ObjectParameter> parameters = new List<ObjectParameter>();

            foreach (var item in query.Criteria)
            {
                // A separator goes only between predicates. With three criteria and an AND
                // operator the result is "p1 AND p2 AND p3".
                if (queryText.Length > 0)
                    queryText.Append(" " + query.QueryOperator + " ");

                // parameters.Count equals this criterion's zero-based position here, because its
                // parameter is only added after the switch.
                string parameterName = GetParameterName(item.PropertyName, parameters.Count);
                switch (item.criteriaOperator)
                {
                    case CriteriaOperator.Equal:
                        queryText.Append(string.Format("it.{0} = @{1}", item.PropertyName, parameterName));
                        break;
                    case CriteriaOperator.NotEqual:
                        queryText.Append(string.Format("it.{0} != @{1}", item.PropertyName, parameterName));
                        break;
                    case CriteriaOperator.GreaterThan:
                        queryText.Append(string.Format("it.{0} > @{1}", item.PropertyName, parameterName));
                        break;
                    case CriteriaOperator.GreaterThanEqual:
                        queryText.Append(string.Format("it.{0} >= @{1}", item.PropertyName, parameterName));
                        break;
                    case CriteriaOperator.LesserThan:
                        queryText.Append(string.Format("it.{0} < @{1}", item.PropertyName, parameterName));
                        break;
                    case CriteriaOperator.LesserThanEqual:
                        queryText.Append(string.Format("it.{0} <= @{1}", item.PropertyName, parameterName));
                        break;
                    case CriteriaOperator.Like:
                        // This is a prefix match: a value of "Sm" becomes "Sm%", which matches any
                        // text that starts with "Sm".
                        queryText.Append(string.Format("it.{0} LIKE @{1} + '%'", item.PropertyName, parameterName));
                        break;
                    default:
                        // An undeclared operator aborts the whole translation.
                        throw new ApplicationException("No operator defined");
                }

                // Adding the parameter after the switch means a thrown operator error leaves no
                // unmatched parameter. The exception also ends the method before Where is ever
                // applied.
                parameters.Add(new ObjectParameter(parameterName, item.Value));                
            }

            // No criteria means no filter.
            if (queryText.Length > 0)
                objectSet = objectSet.Where(queryText.ToString(), parameters.ToArray());

            //Apply ordering
            if (query.OrderByClause != null)
                return objectSet.OrderBy(string.Format("it.{0} {1}", query.OrderByClause.PropertyName, GetOrderDirection(query.OrderByClause.Ascending)));
            else 
                return objectSet;
        }
    }
}
