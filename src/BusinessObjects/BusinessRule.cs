using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace BusinessObjects
{
    /// <summary>
    /// A rule on one property of a business object or DTO; ErrorMessage says what it asks.
    /// </summary>
    public abstract class BusinessRule
    {
        protected BusinessRule(string propertyName)
        {
            PropertyName = propertyName;
            ErrorMessage = propertyName + " is not valid.";
        }

        public string PropertyName { get; private set; }
        public string ErrorMessage { get; set; }

        public abstract bool Validate(BusinessObject businessObject);
        public abstract bool Validate(ObjectDTO dtoObject);

        /// <summary>The value of the property the rule is on, or null when there is no such property.</summary>
        protected object GetPropertyValue(BusinessObject businessObject)
        {
            return GetValue(businessObject);
        }

        protected object GetPropertyValue(ObjectDTO dtoObject)
        {
            return GetValue(dtoObject);
        }

        private object GetValue(object obj)
        {
            System.Reflection.PropertyInfo property = obj.GetType().GetProperty(PropertyName);
            return property == null ? null : property.GetValue(obj, null);
        }
    }
}
