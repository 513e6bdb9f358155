using System;
using System.Runtime.Serialization;

namespace Lib.Query
{
    /// <summary>
    /// Class for specifing sorting by a property or field.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OrderByClause
    {
        [DataMember]
        public string PropertyName { get; set; }

        /// <summary>
        /// Defaults to false, so an omitted value means descending order.
        /// </summary>
        [DataMember]
        public bool Ascending { get; set; }
    }
}
