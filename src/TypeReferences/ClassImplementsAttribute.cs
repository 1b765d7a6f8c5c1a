using System;
using UnityEngine;

namespace TypeReferences
{
	/// <summary><para>Class type constraint requiring the reference to implement an interface.</para></summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassImplementsAttribute : ClassTypeConstraintAttribute
	{
		/// <summary><para>Class type constraint requiring the reference to implement an interface.</para></summary>
		public ClassImplementsAttribute() { }

		/// <summary><para>Class type constraint requiring the reference to implement an interface.</para></summary>
		/// <param name="interfaceType"><para>The interface type to use in the type constraint.</para></param>
		public ClassImplementsAttribute(Type interfaceType)
		{
			this.InterfaceType = interfaceType;
		}

		/// <summary><para>The interface type to use in the type constraint.</para></summary>
		public Type InterfaceType { get; private set; }

		public override bool IsConstraintSatisfied(Type type)
		{
			if (base.IsConstraintSatisfied(type))
			{
				// GetInterfaces includes inherited interfaces. The match is exact, so an open
				// generic interface does not match its closed forms.
				foreach (var implementedInterface in type.GetInterfaces())
				{
					if (implementedInterface == InterfaceType)
						return true;
				}
			}

			// Types rejected by the base check never pass, whatever interfaces they implement.
			return false;
		}
	}
}
