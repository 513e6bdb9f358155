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
        /// value as a parameter rather than inlining it. Descending order is applied only when a
        /// sort property is set.
        /// </summary>
        public static ObjectQuery<TEntity> TranslateFor<TEntity>(this LiteQuery<TEntity> query, ObjectQuery<TEntity> objectSet)
        {
            StringBuilder queryText = new StringBuilder();
            IList<ObjectParameter> parameters = new List<ObjectParameter>();

            foreach (var item in query.Criteria)
            {
                if (queryText.Length > 0)
                    queryText.Append(" and ");

                switch (item.criteriaOperator)
                {
                    case CriteriaOperator.Equal:
                        queryText.Append(string.Format("it.{0} = @{0}", item.PropertyName));
                        break;
                    case CriteriaOperator.LesserThanEqual:
                        queryText.Append(string.Format("it.{0} <= @{0}", item.PropertyName));
                        break;
                    default:
                        // Any operator other than the two handled aborts the whole translation.
                        throw new ApplicationException("No operator defined");
                }

                // The parameter is named after the property, so two criteria on the same property
                // produce duplicate parameter names.
                parameters.Add(new ObjectParameter(item.PropertyName, item.Value));                
            }

            //Apply ordering
            if (query.OrderByClause != null)
                return objectSet.Where(queryText.ToString(), parameters.ToArray()).OrderBy(string.Format("it.{0} desc", query.OrderByClause.PropertyName));
            else 
                return objectSet.Where(queryText.ToString(), parameters.ToArray());
        }
    }
}
