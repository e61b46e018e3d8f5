/*
 * Defines two property attributes that can be applied at most once per property and are not
 * inherited; one is a bare marker, the other stores a type and a property name.
 */
using System;

namespace System {
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public sealed class LookupKeyMemberAttribute : Attribute {

	}


	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public sealed class ForeignKeyForAttribute : Attribute {
		/// <summary>
		/// Neither argument is checked, so a null type or name is stored as given.
		/// </summary>
		public ForeignKeyForAttribute(Type foreignKeyObjectType, string foreignKeyPropertyName) {
			this.ForeignKeyObjectType = foreignKeyObjectType;
			this.ForeignKeyPropertyName = foreignKeyPropertyName;
		}

		public Type ForeignKeyObjectType { get; private set; }

		public string ForeignKeyPropertyName { get; private set; }
	}
}
