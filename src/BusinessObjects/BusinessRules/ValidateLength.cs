using System;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS;

namespace BusinessObjects.BusinessRules
{
    public class ValidateLength : BusinessRule
    {
       private int _min;
        private int _max;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyName">The name of the property this validation rule applies to.</param>
        /// <param name="min">The minimum length of the property.</param>
        /// <param name="max">The maximum length of the property.</param>
        public ValidateLength(string propertyName, int min, int max)
            : base(propertyName)
        {
            _min = min;
            _max = max;
            ErrorMessage = propertyName + " must be between " + _min + " and " + _max + " characters long.";
        }


        public ValidateLength(string propertyName, string description, int min, int max)
            : this(propertyName, min, max)
        {
            ErrorMessage = description + " phải có độ dài trong khoảng " + _min + " đến " + _max + " ký tự.";
        }

        public override bool Validate(BusinessObject businessObject)
        {
            // A null value counts as empty; bounds are inclusive, so min=0 accepts an empty string.
            int length = Convert.ToString(GetPropertyValue(businessObject)).Length;
            return (length >= _min && length <= _max);
        }

        public override bool Validate(TVAMS.DataTranslationServices.DataTranslationObjects.ObjectDTO dtoObject)
        {

            int length = Convert.ToString(GetPropertyValue(dtoObject)).Length;
            return (length >= _min && length <= _max);
        }
    }
}
