/*
 * Holds a person's id and name as data contract members, along with their policies.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model {
    [DataContract]
    public class Person {
        
        [DataMember]
        public virtual int Id { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// This has no DataMember, so the policy list is left out of data contract serialization.
        /// </summary>
        public virtual IList<Policy> Policies { get; set; }

    }
}
