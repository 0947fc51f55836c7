/*
 * Checks ValidateLength on a property read by name from both business objects and DTOs. Both
 * bounds are inclusive, and empty or null values fail. The error message is English by default and
 * uses the given label, in Vietnamese, when one is passed.
 */
using BusinessObjects;
using BusinessObjects.BusinessRules;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using Xunit;

namespace TVAMS.Tests.BusinessRules
{
    public class ValidateLengthTests
    {
        /// <summary>
        /// A minimal BusinessObject with a Code property, so the rule can be tried without a real
        /// entity.
        /// </summary>
        private class CodedObject : BusinessObject
        {
            public string Code { get; set; }
        }

        [Fact]
        public void A_code_passes_within_its_bounds_and_fails_outside_on_objects_and_DTOs()
        {
            ValidateLength rule = new ValidateLength("Code", 1, 5);
            Assert.True(rule.Validate(new CodedObject { Code = "A" }));
            Assert.True(rule.Validate(new CodedObject { Code = "ABCDE" }));
            Assert.False(rule.Validate(new CodedObject { Code = "" }));
            // An unset Code is null and fails just like an empty one.
            Assert.False(rule.Validate(new CodedObject()));
            Assert.False(rule.Validate(new CodedObject { Code = "ABCDEF" }));
            Assert.True(rule.Validate(new ResourceDTO { Code = "RES" }));
            Assert.False(rule.Validate(new ResourceDTO { Code = "RESOURCE" }));
            Assert.Equal("Code must be between 1 and 5 characters long.", rule.ErrorMessage);

            ValidateLength described = new ValidateLength("Code", "Mã", 1, 5);
            Assert.False(described.Validate(new ResourceDTO { Code = "" }));
            Assert.False(described.Validate(new ResourceDTO()));
            Assert.Equal("Mã phải có độ dài trong khoảng 1 đến 5 ký tự.", described.ErrorMessage);
        }
    }
}
