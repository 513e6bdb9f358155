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
        /// Builds one Entity SQL filter from every criterion, joined with "and", and binds each
        /// value as a parameter rather than inlining it. The sort, when a sort property is set, is
        /// applied in its own direction.
        /// </summary>
        public static ObjectQuery<TEntity> TranslateFor<TEntity>(this LiteQuery<TEntity> query, ObjectQuery<TEntity> objectSet)
        {
            StringBuilder queryText = new StringBuilder();
            IList<ObjectParameter> parameters = new List<ObjectParameter>();

            foreach (var item in query.Criteria)
            {
                if (queryText.Length > 0)
                    queryText.Append(" and ");

                string parameterName = GetParameterName(item.PropertyName, parameters.Count);
                switch (item.criteriaOperator)
                {
                    case CriteriaOperator.Equal:
                        queryText.Append(string.Format("it.{0} = @{1}", item.PropertyName, parameterName));
                        break;
                    case CriteriaOperator.LesserThanEqual:
                        queryText.Append(string.Format("it.{0} <= @{1}", item.PropertyName, parameterName));
                        break;
                    default:
                        // Any operator other than the two handled aborts the whole translation.
                        throw new ApplicationException("No operator defined");
                }

                parameters.Add(new ObjectParameter(parameterName, item.Value));                
            }

            //Apply ordering
            if (query.OrderByClause != null)
                return objectSet.Where(queryText.ToString(), parameters.ToArray()).OrderBy(string.Format("it.{0} {1}", query.OrderByClause.PropertyName, GetOrderDirection(query.OrderByClause.Ascending)));
            else 
                return objectSet.Where(queryText.ToString(), parameters.ToArray());
        }
    }
}
