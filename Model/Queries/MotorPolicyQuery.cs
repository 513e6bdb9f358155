/*
 * Extends the policy query with a plate-number filter and reports MotorPolicy as the entity type
 * queried.
 */
using System;
using Lib.Query;

namespace Model.Queries {

    [Serializable]
    public class MotorPolicyQuery : PolicyQuery {

        private string _plateNo;
        public string PlateNo {
            get { return _plateNo; }
            set {
                _plateNo = value;
                // Unlike PersonName, this adds a Like criterion even for null or blank values.
                Add<MotorPolicy>(x => x.PlateNo, CriteriaOperator.Like, value);
            }
        }

        public override Type EntityType {
            get { return typeof(MotorPolicy); }
        }

    }
}
