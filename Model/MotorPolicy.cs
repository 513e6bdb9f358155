/*
 * Extends Policy with a plate number, exposed as a data contract member.
 */
using System.Runtime.Serialization;

namespace Model {
    [DataContract]
    public class MotorPolicy:Policy {

        [DataMember]
        public virtual string PlateNo { get; set; }
    }
}
