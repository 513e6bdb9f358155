/*
 * Builds a serializable query description for entity type T. The typed lambda overloads reduce a
 * property access to its name through LambdaExpressionHelper. They then forward to the
 * string-based Add and OrderBy, which append a Criteria to the list or set the single order
 * clause. Paging, top-N and the combining operator are plain stored values for whatever executes
 * the query; nothing here runs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.Contracts;
using System.Linq.Expressions;
using System.Runtime.Serialization;


namespace Lib.Query
{
    [DataContract, Serializable]
    public class LiteQuery<T> : IUntypedLiteQuery
    {
        public int _pageNumber;
        public int _pageSize;


        protected int _topN;
        protected OrderByClause _orderByClause;
        protected QueryOperator _queryOperator;


        protected List<Criteria> _criteria;

        public virtual Type EntityType
        {
            get { return typeof(T); }
        }




        /// <summary>
        /// Returns this so calls can be chained, for example query.Add(x =&gt; x.Name,
        /// CriteriaOperator.Equal, "a").OrderBy(x =&gt; x.Name, true).
        /// </summary>
        public LiteQuery<T> Add(Expression<Func<T, object>> expression,CriteriaOperator criteriaOperator,object value)
        {
            var propertyName = LambdaExpressionHelper.ResolvePropertyName(expression);
            this.Add(propertyName, criteriaOperator, value);
            return this;
        }

        public LiteQuery<T> OrderBy(Expression<Func<T, object>> expression, bool ascending)
        {
            var propertyName = LambdaExpressionHelper.ResolvePropertyName(expression);
            this.OrderBy(propertyName, ascending);
            return this;
        }


        /// <summary>
        /// Lets callers name a property declared on a type derived from T; only the resolved name
        /// is stored, so the criterion keeps no record of TChild.
        /// </summary>
        public LiteQuery<T> Add<TChild>(Expression<Func<TChild, object>> expression,CriteriaOperator criteriaOperator,object value) where TChild : T
        {
            var propertyName = LambdaExpressionHelper.ResolvePropertyName(expression);
            this.Add(propertyName, criteriaOperator, value);
            return this;
        }

        public LiteQuery<T> OrderBy<TChild>(Expression<Func<TChild, object>> expression, bool ascending) where TChild : T
        {
            var propertyName = LambdaExpressionHelper.ResolvePropertyName(expression);
            this.OrderBy(propertyName, ascending);
            return this;
        }

        /// <summary>
        /// Keeps a single ordering: the clause is created on first use, and each later call
        /// overwrites its property and direction rather than adding a secondary sort.
        /// </summary>
        public void OrderBy(string propertyName, bool ascending)
        {
            if (_orderByClause == null)
                _orderByClause = new OrderByClause();
            _orderByClause.PropertyName = propertyName;
            _orderByClause.Ascending = ascending;
        }

        public void Top(int n)
        {
            _topN = n;
        }

        public void Operator(QueryOperator queryOperator)
        {
            _queryOperator = queryOperator;
        }




        [DataMember]
        public int PageNumber
        {
            get
            {
                return _pageNumber;
            }
            set
            {
                _pageNumber = value;
            }
        }

        /// <summary>
        /// Treats PageNumber as one-based and yields a zero-based index, so PageNumber 3 gives
        /// PageIndex 2.
        /// </summary>
        public int PageIndex
        {
            get
            {
                return PageNumber - 1;
            }
        }

        [DataMember]
        public int PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                _pageSize = value;
            }
        }




        [DataMember]
        public int TopN
        {
            get { return _topN; }
            set { _topN = value; }
        }
        [DataMember]
        public OrderByClause OrderByClause
        {
            get { return _orderByClause; }
            set { _orderByClause = value; }
        }
        [DataMember]
        public QueryOperator QueryOperator
        {
            get { return _queryOperator; }
            set { _queryOperator = value; }
        }

        /// <summary>
        /// Starts with an empty criteria list, no top limit (0), And as the combining operator and
        /// no ordering.
        /// </summary>
        public LiteQuery()
        {
            this._criteria = new List<Criteria>();
            _topN = 0;
            _queryOperator = QueryOperator.And;
            _orderByClause = null;
        }

        [DataMember]
        public List<Criteria> Criteria
        {
            get { return _criteria; }
            set { _criteria = value; }
        }


        /// <summary>
        /// Appends without checking for duplicates, so the same property may carry several
        /// criteria.
        /// </summary>
        public void Add(string propertyName, CriteriaOperator criteriaOperator, object value)
        {
            var criteria = new Criteria(propertyName, value, criteriaOperator);
            this._criteria.Add(criteria);
        }
    }

    public static class LambdaExpressionHelper
    {
        /// <summary>
        /// Value-type properties arrive wrapped in a Convert to object, so when the body is not a
        /// member access, the operand of the unary node is used instead. The member's text, such as
        /// "x.Address.City", is cut after its first dot to give "Address.City", so nested paths
        /// keep their dotted form.
        /// </summary>
        public static string ResolvePropertyName<T>(Expression<Func<T, object>> expression)
        {
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression == null)
            {
                var unaryExpression = expression.Body as UnaryExpression;
                memberExpression = unaryExpression.Operand as MemberExpression;
            }
            return memberExpression.ToString().Substring(memberExpression.ToString().IndexOf(".") + 1);
        }
    }

}
