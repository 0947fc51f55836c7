/*
 * Carries one detail line of a priority policy between layers. It holds the parent
 * PriorityPolicyID, a name, a SpotPos character, a unit count, a PolicyType code, and an added
 * percent and added value as decimals. Each is a plain get and set property over its field, with
 * no checks, and there are three ways to construct one: empty, copy, and from values.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class PriorityPolicyDetailDTO : ObjectDTO
    {
        private Guid _iD;

        public Guid ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        private Guid _priorityPolicyID;

        public Guid PriorityPolicyID
        {
            get { return _priorityPolicyID; }
            set { _priorityPolicyID = value; }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Defaults to '\0' when not set, as the value constructor never sets it.
        /// </summary>
        private char _spotPos;

        public char SpotPos
        {
            get { return _spotPos; }
            set { _spotPos = value; }
        }

        private int _unit;

        public int Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        private short _policyType;

        public short PolicyType
        {
            get { return _policyType; }
            set { _policyType = value; }
        }

        private decimal _addedPercent;

        public decimal AddedPercent
        {
            get { return _addedPercent; }
            set { _addedPercent = value; }
        }

        private decimal _addedValue;

        public decimal AddedValue
        {
            get { return _addedValue; }
            set { _addedValue = value; }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public PriorityPolicyDetailDTO()
        {

        }

        /// <summary>
        /// Copies all nine fields, including ID, so the copy refers to the same record.
        /// </summary>
        public PriorityPolicyDetailDTO(PriorityPolicyDetailDTO obj)
        {
            _iD = obj._iD;
            _priorityPolicyID = obj._priorityPolicyID;
            _name = obj._name;
            _spotPos = obj._spotPos;
            _unit = obj._unit;
            _policyType = obj._policyType;
            _addedPercent = obj._addedPercent;
            _addedValue = obj._addedValue;
            _description = obj._description;
        }

        /// <summary>
        /// addedPercent and addedValue are ints widened to decimal, so fractional amounts cannot be
        /// passed here and must be set through the properties. ID stays Guid.Empty.
        /// </summary>
        public PriorityPolicyDetailDTO(Guid priorityPolicyID, string name, int unit, short policyType, int addedPercent, int addedValue, string description)
        {
            _priorityPolicyID = priorityPolicyID;
            _name = name;
            _unit = unit;
            _policyType = policyType;
            _addedPercent = addedPercent;
            _addedValue = addedValue;
            _description = description;
        }
    }
}
