using System;
using Infragistics.Web.UI.Framework.Design;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Specifies whether or not a behavior is hierarchical, that is whether it applies to the nested grids (row islands).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal class HierarchicalBehaviorAttribute : Attribute
	{
		/// <summary>
		/// Behaviors are treated as hierarchical by default.
		/// </summary>
		private bool isHierarchical = true;

		/// <summary>
		/// Initializes a new instance of HierarchicalBehaviorAttribute with the specified criteria.
		/// </summary>
		/// <param name="isHierarchical">Boolean value indicating whether the BehaviorProperty is Hierarchical or not.</param>
		public HierarchicalBehaviorAttribute(bool isHierarchical)
		{
			this.isHierarchical = isHierarchical;
		}

		/// <summary>
		/// Gets a boolean value indicating whether the BehaviorProperty is hierarchical or not.
		/// </summary>
		public bool IsHierarchical
		{
			get
			{
				return this.isHierarchical;
			}
		}


		/// <summary>
		/// Override indicating whether this instance is the default attribute.
		/// </summary>
		/// <returns>A boolean indicating that the attribute is the default attribute instance.</returns>
		public override bool IsDefaultAttribute()
		{
			// Default is "hierarchical", so only a No mark counts as non-default.
			return this.Equals(Default);
		}

		/// <summary>
		/// Override indicating whether this instance equals the specified object.
		/// </summary>
		/// <param name="obj">The object to test.</param>
		/// <returns>A boolean indicating equality.</returns>
		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}

			HierarchicalBehaviorAttribute attr = obj as HierarchicalBehaviorAttribute;
			// Equality compares the flag only. GetHashCode is inherited, so it is not based on the
			// flag.
			return ((attr != null) && (attr.IsHierarchical == this.isHierarchical));
		}

		/// <summary>
		/// Represents the default attribute instance (Yes).
		/// </summary>
		public static readonly HierarchicalBehaviorAttribute Default = new HierarchicalBehaviorAttribute(true);

		/// <summary>
		/// Represents the hierarchical BehaviorAttribute (yes).
		/// </summary>
		public static readonly HierarchicalBehaviorAttribute Yes = new HierarchicalBehaviorAttribute(true);

		/// <summary>
		/// Represents the non-hierarchical BehaviorAttribute (no).
		/// </summary>
		public static readonly HierarchicalBehaviorAttribute No = new HierarchicalBehaviorAttribute(false);
	}
}
