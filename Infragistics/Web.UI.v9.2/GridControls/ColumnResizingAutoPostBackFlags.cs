using System;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// An object describing the features of column resizing and whether they will cause a roundtrip.
	/// </summary>
	public class ColumnResizingAutoPostBackFlags : Infragistics.Web.UI.Framework.ObjectBase
	{
		private const string ColumnResizedID = "columnResized";
		/// <summary>
		/// Creates a new instance of the ColumnResizingAutoPostBackFlags class
		/// </summary>
		/// <param name="trackViewState">	A bool indicating if changes to a set of properties on the object should be persisted in the view-state of the control.</param>  
		public ColumnResizingAutoPostBackFlags(bool trackViewState) : base(trackViewState) { }

		#region Base class overrides
		/// <summary>
		/// Gets/sets whether resizing a column causes a roundtrip to the server.
		/// </summary>
		[LocalizedDescription("LD_ColumnResizingAutoPostBackFlags_P_ColumnResized")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public bool ColumnResized
		{
			get { return this.GetValue<bool>(ColumnResizingAutoPostBackFlags.ColumnResizedID, false); }
			set { this.SetValue(ColumnResizingAutoPostBackFlags.ColumnResizedID, value); }
		}
		/// <summary>
		/// Gets a bool indicating if all of the properties on this object are empty (i.e. have been left at their default values).
		/// </summary>
		/// <remarks>This is a convenience property which allows you to test if your object has any visual content. It is primarily used by the framework, however users may find it useful as well</remarks>
		public override bool IsEmpty
		{
			get
			{
				// The object is empty only while ColumnResized is false, its only property.
				return !this.ColumnResized;
			}
		}
		/// <summary>
		/// Returns a string describing whether the object holds data.
		/// </summary>
		/// <returns>An empty string if all of our properties are default.</returns>
		public override string ToString()
		{
			if (this.IsEmpty)
				return System.String.Empty;
			else
			{
				string message = SR.GetString("LD_HasData");
				// Falls back to a fixed text when the resource is missing or empty.
				return (null != message && 0 < message.Length) ? message : "(Has Data)";
			}
		}
		#endregion //Base class overrides 
	}
}
