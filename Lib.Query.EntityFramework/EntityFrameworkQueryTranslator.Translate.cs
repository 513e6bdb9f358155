/*
 * Builds an Entity SQL filter, sort, top count and page from a read-lite query and applies them to
 * an ObjectQuery. Translate checks each criterion's property path, appends a comparison joined by
 * the query's operator, and records a matching named ObjectParameter. It then applies Where,
 * OrderBy, Top and Skip in that order. The helper methods supply parameter names, sort direction
 * text and the path check.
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
		public static ObjectQuery<T> Translate<T>(this IReadLiteQuery query, ObjectQuery<T> objectSet)
		{
			var sb = new StringBuilder();
			IList<ObjectParameter> parameters = new List<ObjectParameter>();
			foreach (var item in query.Criteria)
			{
				// Property names go straight into the Entity SQL text, so each one is checked
				// before it is appended.
				EnsurePropertyPath(item.PropertyName);
				switch (item.criteriaOperator)
				{
					case CriteriaOperator.Equal:
						sb.Append(String.Format(" {2} it.{0} = @{1}",
							item.PropertyName,
							GetParameterName(item.PropertyName, parameters.Count),
							query.QueryOperator));
						break;
					case CriteriaOperator.GreaterThan:
						sb.Append(String.Format(" {2} it.{0} > @{1}",
							item.PropertyName,
							GetParameterName(item.PropertyName, parameters.Count),
							query.QueryOperator));
						break;
					case CriteriaOperator.GreaterThanEqual:
						sb.Append(String.Format(" {2} it.{0} >= @{1}",
							item.PropertyName,
							GetParameterName(item.PropertyName, parameters.Count),
							query.QueryOperator));
						break;
					case CriteriaOperator.LesserThan:
						sb.Append(String.Format(" {2} it.{0} < @{1}",
							item.PropertyName,
							GetParameterName(item.PropertyName, parameters.Count),
							query.QueryOperator));
						break;
					case CriteriaOperator.LesserThanEqual:
						sb.Append(String.Format(" {2} it.{0} <= @{1}",
							item.PropertyName,
							GetParameterName(item.PropertyName, parameters.Count),
							query.QueryOperator));
						break;
					case CriteriaOperator.Like:
						// The parameter value is followed by a trailing wildcard, so this is a
						// starts-with match.
						sb.Append(String.Format(" {2} it.{0} LIKE @{1} + '%'",
							item.PropertyName,
							GetParameterName(item.PropertyName, parameters.Count),
							query.QueryOperator));
						break;
					case CriteriaOperator.NotEqual:
						sb.Append(String.Format(" {2} it.{0} != @{1}",
							item.PropertyName,
							GetParameterName(item.PropertyName, parameters.Count),
							query.QueryOperator));
						break;
					// Any operator not listed above stops the whole translation.
					default:
						throw new ApplicationException("No operator defined");
				}
				// The index is parameters.Count before this Add, which is the same index used in
				// the text above, so the two names match.
				parameters.Add(new ObjectParameter(GetParameterName(item.PropertyName, parameters.Count), item.Value));
			}
			if (sb.Length > 0)
			{
				// Strips the leading space and operator word. For example, if the operator prints
				// as "And", " And it.Name = @Name_0" becomes " it.Name = @Name_0".
				string whereClause = sb.ToString().Substring(query.QueryOperator.ToString().Length + 1);
				objectSet = objectSet.Where(whereClause, parameters.ToArray());
			}
			// Skip needs sort keys: the query's own sort, else the entity key.
			string sortKeys = "it.Id";
			if (query.OrderByClause != null)
			{
				EnsurePropertyPath(query.OrderByClause.PropertyName);
				sortKeys = String.Format("it.{0} {1}", query.OrderByClause.PropertyName, GetOrderDirection(query.OrderByClause.Ascending));
				objectSet = objectSet.OrderBy(sortKeys);
			}
			if (query.TopN > 0)
			{
				objectSet = objectSet.Top(query.TopN.ToString(), new ObjectParameter("Top", query.TopN));		// Entity Framework has a bug - does not substitute parameters in top n statements, hence we have to send the whole amount as parameter
			}
			// A page of PageSize rows, starting at row PageIndex * PageSize.
			if (query.PageSize > 0 && query.PageNumber > 0)
				objectSet = objectSet.Skip(sortKeys, (query.PageIndex * query.PageSize).ToString()).Top(query.PageSize.ToString());

			return objectSet;
		}

		/// <summary>
		/// Dots become underscores, and the index keeps repeated properties distinct. For example,
		/// "Address.City" with index 2 gives "Address_City_2".
		/// </summary>
		public static string GetParameterName(string propertyName, int index)
		{
			return propertyName.Replace(".", "_") + "_" + index;
		}

		public static string GetOrderDirection(bool ascending)
		{
			return ascending ? "asc" : "desc";
		}

		/// <summary>
		/// Each dot-separated segment must start with a letter or underscore and contain only
		/// letters, digits or underscores. An empty segment, such as in "A..B", is rejected.
		/// </summary>
		private static void EnsurePropertyPath(string propertyName)
		{
			if (String.IsNullOrEmpty(propertyName))
				throw new ArgumentException("Property name is empty");
			foreach (var segment in propertyName.Split('.'))
			{
				if (segment.Length == 0 || !(Char.IsLetter(segment[0]) || segment[0] == '_')
					|| !segment.All(c => Char.IsLetterOrDigit(c) || c == '_'))
					throw new ArgumentException("Invalid property name: " + propertyName);
			}
		}
	}
}
