using System;
using UnityEngine;

namespace TypeReferences
{
	/// <summary><para>Class type constraint requiring the reference to extend a class.</para></summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassExtendsAttribute : ClassTypeConstraintAttribute
	{
		/// <summary><para>Class type constraint requiring the reference to extend a class.</para></summary>
		public ClassExtendsAttribute() { }

		/// <summary><para>Class type constraint requiring the reference to extend a class.</para></summary>
		/// <param name="baseType"><para>The base type to use in the type constraint.</para></param>
		public ClassExtendsAttribute(Type baseType)
		{
			// BaseType must be set for the constraint check; the parameterless constructor leaves
			// it null.
			this.BaseType = baseType;
		}

		/// <summary><para>The base type to use in the type constraint.</para></summary>
		public Type BaseType { get; private set; }

		public override bool IsConstraintSatisfied(Type type)
		{
			// The base type itself is excluded, so only strict subclasses pass. Abstract types
			// also need AllowAbstract.
			return base.IsConstraintSatisfied(type)
				&& BaseType.IsAssignableFrom(type)
				&& type != BaseType;
		}
	}
}
