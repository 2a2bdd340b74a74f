using System.Globalization;
using Autodesk.Extensions;
using Autodesk.WipDm.Client.Entities;

namespace Autodesk.WipDm.Client
{
	/// <summary>
	/// Wip Dm property value extensions
	/// </summary>
	public static class PropertyValueExtensions
	{
		/// <summary>
		/// Get the boolean value of a wip dm property
		/// </summary>
		/// <param name="propertyValue">WipDm <see cref="PropertyValue" /></param>
		/// <returns>boolean value</returns>
		public static bool AsBool(this PropertyValue propertyValue)
		{
			// A null value throws here; GetProperty's empty result must be checked before calling.
			Check.IsNotNull(propertyValue, nameof(propertyValue));
			// The stored DataType must match the requested type; no conversion is attempted
			// between types.
			Check.IsTrue(propertyValue.DataType == PropertyDataType.Boolean, nameof(propertyValue.DataType));
			return bool.Parse(propertyValue.Value);
		}

		/// <summary>
		/// Get the int value of a wip dm property
		/// </summary>
		/// <param name="propertyValue">WipDm <see cref="PropertyValue" /></param>
		/// <returns>int value</returns>
		public static int AsInt(this PropertyValue propertyValue)
		{
			Check.IsNotNull(propertyValue, nameof(propertyValue));
			Check.IsTrue(propertyValue.DataType == PropertyDataType.Integer, nameof(propertyValue.DataType));
			// The value is written with the invariant culture and read the same way; int.Parse
			// throws on text that is out of range or not a number.
			return int.Parse(propertyValue.Value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Get the decimal value of a wip dm property
		/// </summary>
		/// <param name="propertyValue">WipDm <see cref="PropertyValue" /></param>
		/// <returns>decimal value</returns>
		public static decimal AsDecimal(this PropertyValue propertyValue)
		{
			Check.IsNotNull(propertyValue, nameof(propertyValue));
			Check.IsTrue(propertyValue.DataType == PropertyDataType.Decimal, nameof(propertyValue.DataType));
			// The value is written with the invariant culture, so it is read with a dot as the
			// decimal separator whatever the thread culture.
			return decimal.Parse(propertyValue.Value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Get the string value of a wip dm property
		/// </summary>
		/// <param name="propertyValue">WipDm <see cref="PropertyValue" /></param>
		/// <returns>string value</returns>
		public static string AsString(this PropertyValue propertyValue)
		{
			Check.IsNotNull(propertyValue, nameof(propertyValue));
			Check.IsTrue(propertyValue.DataType == PropertyDataType.String, nameof(propertyValue.DataType));
			// Returns the raw stored text, which may be null.
			return propertyValue.Value;
		}

		/// <summary>
		/// Convert the string value to a WipDm <see cref="PropertyValue" />
		/// </summary>
		/// <param name="value">string value</param>
		/// <returns>WipDm <see cref="PropertyValue" /> representing the string argument</returns>
		public static PropertyValue ToPropertyValue(this string value) => value != null ? new PropertyValue(value) : null;

		/// <summary>
		/// Convert the int value to a WipDm <see cref="PropertyValue" />
		/// </summary>
		/// <param name="value">int value</param>
		/// <returns>WipDm <see cref="PropertyValue" /> representing the int argument</returns>
		public static PropertyValue ToPropertyValue(this int value) => new PropertyValue(value);

		/// <summary>
		/// Convert the boolean value to a WipDm <see cref="PropertyValue" />
		/// </summary>
		/// <param name="value">boolean value</param>
		/// <returns>WipDm <see cref="PropertyValue" /> representing the boolean argument</returns>
		public static PropertyValue ToPropertyValue(this bool value) => new PropertyValue(value);

		/// <summary>
		/// Convert the decimal value to a WipDm <see cref="PropertyValue" />
		/// </summary>
		/// <param name="value">decimal value</param>
		/// <returns>WipDm <see cref="PropertyValue" /> representing the decimal argument</returns>
		public static PropertyValue ToPropertyValue(this decimal value) => new PropertyValue(value);
	}
}
