using System;
using UnityEngine;

namespace TypeReferences
{
	/// <summary>
	/// Property attribute used to attach an attribute to a field of type <see cref="Type"/>, specifying the constraint
	/// the type of the assigned value must fulfill.
	/// </summary>
	public abstract class ClassTypeConstraintAttribute : PropertyAttribute
	{
		/// <summary>
		/// False by default, so abstract types are rejected unless enabled.
		/// </summary>
		private bool _allowAbstract;

		private ClassGrouping _grouping = ClassGrouping.ByNamespaceFlat;

		/// <summary><para>Property attribute used to attach an attribute to a field of type <see cref="Type"/>,
		/// specifying the constraint the type of the assigned value must fulfill.</para></summary>
		protected ClassTypeConstraintAttribute() { }

		public ClassGrouping Grouping
		{
			get { return _grouping; }
			set { _grouping = value; }
		}

		/// <summary><para>Whether or not abstract types may be assigned to the field this attribute
		/// is attached to.</para></summary>
		public bool AllowAbstract
		{
			get { return _allowAbstract; }
			set { _allowAbstract = value; }
		}

		/// <summary>
		/// This is the shared check that derived constraints call first. Interfaces and static
		/// classes count as abstract here.
		/// </summary>
		public virtual bool IsConstraintSatisfied(Type type)
		{
			return AllowAbstract || !type.IsAbstract;
		}
	}
}
