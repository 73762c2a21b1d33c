/*
 * Checks the BaseValidation subclasses, which throw a plain Exception whose message names the
 * broken rule. Check drives every case: a value meant to pass must return without throwing, and a
 * value meant to fail must throw with exactly the expected message. It also shows that
 * JointProperty runs its validation before it stores a new value.
 */
using System;
using Xunit;

namespace ASBaseLibrary.Tests
{
    public class ValidationTests
    {
        [Theory]
        [InlineData("12.5", true)]
        [InlineData("abc", false)]
        public void NumericValidation_AcceptsNumbersOnly(string value, bool ok) => Check(new NumericValidation(), value, ok, "The value is not numeric");

        [Theory]
        [InlineData(0.01, true)]
        [InlineData(0.0, false)]
        [InlineData(-1.5, false)]
        public void GreaterThanZeroValidation_RejectsZeroAndBelow(double value, bool ok) => Check(new GreaterThanZeroValidation(), value, ok, "The value must be greater than zero");

        /// <summary>
        /// The parameter is object, so a number passed as text is also judged by sign. The string
        /// "-2" fails with the negative message, not the numeric one.
        /// </summary>
        [Theory]
        [InlineData(0.0, true)]
        [InlineData("-2", false)]
        public void NonNegativeValidation_RejectsBelowZero(object value, bool ok) => Check(new NonNegativeValidation(), value, ok, "The value must not be negative");

        /// <summary>
        /// The numeric test comes before the sign test, so text gets the not-numeric message.
        /// </summary>
        [Fact]
        public void GreaterThanZeroValidation_RejectsTextAsNotNumeric() => Check(new GreaterThanZeroValidation(), "x", false, "The value is not numeric");

        /// <summary>
        /// Both bounds count as inside. 0 and 10 pass, while -0.1 and 10.5 fail.
        /// </summary>
        [Theory]
        [InlineData(0.0, true)]
        [InlineData(10.0, true)]
        [InlineData(-0.1, false)]
        [InlineData(10.5, false)]
        public void RangeValidation_KeepsBoundsInclusive(double value, bool ok) => Check(new RangeValidation(0, 10), value, ok, "Value is outside the range 0 to 10");

        /// <summary>
        /// Equal bounds are refused at construction, before any value is checked.
        /// </summary>
        [Fact]
        public void RangeValidation_RefusesEmptyRange() => Assert.Throws<Exception>(() => new RangeValidation(5, 5));

        [Theory]
        [InlineData("MET C14214", true)]
        [InlineData("MET X999", false)]
        public void ExistsInTableValidation_LooksTheValueUp(string value, bool ok) =>
            Check(new ExistsInTableValidation("UK_SPT_ColdRolled_Profiles", 2), value, ok, "The value is not in the table");

        [Fact]
        public void RejectedValueLeavesThePropertyAsItWas()
        {
            var property = new JointProperty("Thickness", 3.0, ePersistency.kSaveWithJoint, 1, new GreaterThanZeroValidation());
            var e = Assert.Throws<Exception>(() => property.Value = -1.0);
            Assert.Equal("The value must be greater than zero", e.Message);
            // The failed assignment left 3.0 in place, so the check runs before the value is
            // stored.
            Assert.Equal(3.0, property.Value);
            property.Value = 4.0;
            Assert.Equal(4.0, property.Value);
        }

        private static void Check(BaseValidation validation, object value, bool ok, string message)
        {
            // Assert.Throws<Exception> matches the exact type only, so a validation throwing a
            // subclass of Exception would not pass here.
            if (ok)
                validation.Validation(value);
            else
                Assert.Equal(message, Assert.Throws<Exception>(() => validation.Validation(value)).Message);
        }
    }
}
