/*
 * Checks typed property values on entities. Values written with SetProperty or ToPropertyValue
 * read back through the As method of the matching type. Reading a value as another type or from
 * null is refused. Values and descriptors compare by their content.
 */
using System;
using System.Globalization;
using Autodesk.WipDm.Client.Entities;
using Xunit;

namespace Autodesk.WipDm.Client.Tests
{
    public class PropertyTests
    {
        [Fact]
        public void Set_properties_read_back_by_their_type()
        {
            // Starting with null Properties checks that SetProperty works when no collection
            // exists yet.
            var folder = new Folder { Properties = null };

            folder.SetProperty("name", "plan");
            folder.SetProperty("count", 42);
            folder.SetProperty("ratio", 2.50m);
            folder.SetProperty("done", true);

            Assert.Equal("plan", folder.GetProperty("name").Value.AsString());
            Assert.Equal(42, folder.GetProperty("count").Value.AsInt());
            Assert.Equal(2.50m, folder.GetProperty("ratio").Value.AsDecimal());
            Assert.True(folder.GetProperty("done").Value.AsBool());
            // A name that was never set reads back with HasValue false instead of throwing.
            Assert.False(folder.GetProperty("missing").HasValue);
        }

        [Fact]
        public void Numbers_read_back_alike_whatever_the_thread_culture()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // These cultures have decimal separators or number signs that differ from the
                // invariant ones, so a round trip here shows whether the stored text depends on
                // the current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(2.50m, 2.50m.ToPropertyValue().AsDecimal());
                CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
                Assert.Equal(-42, (-42).ToPropertyValue().AsInt());
            }
            finally
            {
                // The culture is restored in finally so that a failing assertion does not leave
                // later code on this thread running under another culture.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Reading_a_value_as_another_type_is_refused()
        {
            var value = 42.ToPropertyValue();

            Assert.Throws<ArgumentException>(() => value.AsString());
            Assert.Throws<ArgumentNullException>(() => ((PropertyValue)null).AsInt());
            Assert.Null(((string)null).ToPropertyValue());
        }

        [Fact]
        public void Values_and_descriptors_compare_by_content()
        {
            // Equality follows data type and content, not the constructor used. A string "7"
            // marked Integer equals the integer 7, while Boolean true differs from the string
            // "true".
            Assert.Equal(new PropertyValue(7), new PropertyValue("7") { DataType = PropertyDataType.Integer });
            Assert.True(new PropertyValue(true) != new PropertyValue("true"));
            Assert.Equal(new PropertyValue(1).GetHashCode(), 1.ToPropertyValue().GetHashCode());
            Assert.True(new PropertyDescriptor("a", PropertyDataType.String) == new PropertyDescriptor("a", PropertyDataType.String));
            // IsSystem is part of descriptor equality.
            Assert.NotEqual(new PropertyDescriptor("a", PropertyDataType.String), new PropertyDescriptor("a", PropertyDataType.String) { IsSystem = true });
        }

    }
}
