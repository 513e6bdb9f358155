/*
 * Policy data contract; KnownType lets a MotorPolicy be serialized where a Policy is declared.
 */
using System.Runtime.Serialization;

namespace Model {
    [DataContract]
    [KnownType(typeof(MotorPolicy))]
    public class Policy {
        [DataMember]
        public virtual int Id { get; set; }

        [DataMember]
        public virtual Person Person { get; set; }

        [DataMember]
        public virtual long Number { get; set; }

        /// <summary>
        /// This is kept alongside the Person reference, and nothing here keeps the two in step.
        /// </summary>
        [DataMember]
        public virtual int PersonID { get; set; }
    }
}
