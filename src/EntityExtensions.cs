using Autodesk.Extensions;
using Autodesk.WipDm.Client.Entities;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client
{
	/// <summary>
	/// Wip Dm entity extensions
	/// </summary>
	public static class EntityExtensions
	{
		/// <summary>
		/// Get the argument entity's property or null if property doesn't exist
		/// </summary>
		/// <param name="entity">WipDm <see cref="Entity"/></param>
		/// <param name="propertyKey">property key</param>
		/// <returns>property or null</returns>
		public static Maybe<PropertyValue> GetProperty(this Entity entity, string propertyKey)
		{
			// A null entity throws, but a missing property or a null Properties dictionary yields
			// an empty Maybe instead.
			Check.IsNotNull(entity, nameof(entity));
			// The cast to PropertyValue gives both branches one type so the result converts to
			// Maybe; a stored null value also reads as empty.
			return entity.Properties != null && entity.Properties.ContainsKey(propertyKey) ? entity.Properties[propertyKey] : (PropertyValue)null;
		}

		/// <summary>
		/// Sets the value of the argument string property and adds it if it doesn't exist
		/// </summary>
		/// <param name="entity">WipDm <see cref="Entity"/></param>
		/// <param name="property">property key</param>
		/// <param name="value">property value</param>
		public static void SetProperty(this Entity entity, string property, string value)
		{
			Check.IsNotNull(entity, nameof(entity));
			EnsurePropertiesSetUp(entity);
			// A null string becomes a null PropertyValue, so the key is kept with a null value
			// rather than removed.
			entity.Properties[property] = value.ToPropertyValue();
		}

		/// <summary>
		/// Sets the value of the argument integer property and adds it if it doesn't exist
		/// </summary>
		/// <param name="entity">WipDm <see cref="Entity"/></param>
		/// <param name="property">property key</param>
		/// <param name="value">property value</param>
		public static void SetProperty(this Entity entity, string property, int value)
		{
			Check.IsNotNull(entity, nameof(entity));
			EnsurePropertiesSetUp(entity);
			entity.Properties[property] = value.ToPropertyValue();
		}

		/// <summary>
		/// Sets the value of the argument decimal property and adds it if it doesn't exist
		/// </summary>
		/// <param name="entity">WipDm <see cref="Entity"/></param>
		/// <param name="property">property key</param>
		/// <param name="value">property value</param>
		public static void SetProperty(this Entity entity, string property, decimal value)
		{
			Check.IsNotNull(entity, nameof(entity));
			EnsurePropertiesSetUp(entity);
			entity.Properties[property] = value.ToPropertyValue();
		}

		/// <summary>
		/// Sets the value of the argument bool property and adds it if it doesn't exist
		/// </summary>
		/// <param name="entity">WipDm <see cref="Entity"/></param>
		/// <param name="property">property key</param>
		/// <param name="value">property value</param>
		public static void SetProperty(this Entity entity, string property, bool value)
		{
			Check.IsNotNull(entity, nameof(entity));
			EnsurePropertiesSetUp(entity);
			entity.Properties[property] = value.ToPropertyValue();
		}

		/// <summary>
		/// Lazily creates the dictionary so setters work on entities deserialized without
		/// properties.
		/// </summary>
		private static void EnsurePropertiesSetUp(this Entity entity)
		{
			Check.IsNotNull(entity, nameof(entity));
			if (entity.Properties == null)
			{
				entity.Properties = new Dictionary<string, PropertyValue>();
			}
		}
	}
}
