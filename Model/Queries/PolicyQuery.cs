/*
 * Builds a policy query in which each property setter stores its value and then calls Add with a
 * criterion, so assigning properties is what shapes the filter. The constructor sets an ordering
 * on Id first. Getters return only the stored value. Assigning the same property twice calls Add
 * twice.
 */
using System;
using System.Runtime.Serialization;
using Lib.Query;

namespace Model.Queries {
    [Serializable]
    [KnownType(typeof(MotorPolicyQuery))]
    public class PolicyQuery : LiteQuery<Policy> {

        public PolicyQuery() {
            // Because this runs in the constructor, every instance gets the Id ordering before any
            // criterion is added.
            OrderBy(x => x.Id, false);
        }

        private int _id;
        public int Id {
            get { return _id; }
            set {
                _id = value;
                // Setting Id to 0 still adds an equality criterion on 0, because this setter has
                // no guard.
                Add<Policy>(x => x.Id, CriteriaOperator.Equal, value);
            }
        }

        private long _number;
        public long Number {
            get { return _number; }
            set {
                _number = value;
                Add<Policy>(x => x.Number, CriteriaOperator.Equal, value);
            }
        }

        private string _personName;
        public string PersonName {
            get { return _personName; }
            set {
                _personName = value;
                // Null, empty or whitespace names are stored but add no criterion.
                if(string.IsNullOrWhiteSpace(value) == false) {
                    Add<Policy>(x => x.Person.Name, CriteriaOperator.Like, value);
                }
            }
        }

        private int _personId;
        public int PersonId {
            get { return _personId; }
            set {
                _personId = value;
                Add<Policy>(x => x.Person.Id, CriteriaOperator.Equal, value);
            }
        }
    }
}
