/*
 * Holds one filter condition (a property name, a comparison value and an operator), each exposed
 * as a serializable data member that reads and writes its backing field directly.
 */
using System;
using System.Runtime.Serialization;


namespace Lib.Query
{
    [DataContract, Serializable]
    public class Criteria
    {
        private string _propertyName;
        private object _value;
        private CriteriaOperator _criteriaOperator;
    
        /// <summary>
        /// Chains to the full constructor with a null name, a null value and Equal, so a bare
        /// instance is an equality test against null until its properties are set.
        /// </summary>
        public Criteria()
            : this(null, null, CriteriaOperator.Equal)
        {
            
        }

        public Criteria(string propertyName, object value, CriteriaOperator criteriaOperator)
        {
            this._propertyName = propertyName;
            this._value = value;
            this._criteriaOperator = criteriaOperator;
        }
    
        [DataMember]
        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

        [DataMember]
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [DataMember]
        public CriteriaOperator criteriaOperator
        {
            get { return _criteriaOperator; }
            set { _criteriaOperator = value; }
        }
    }
}
