namespace Infragistics.WebUI.UltraWebNavigator
{
	/// <summary>
	/// Derived from the Infragistics.WebUI.Shared.Style class, this class adds compatibility methods
	/// for the v1LevelOverrideStyle's ToString method.
	/// </summary>
	public class Style : Infragistics.WebUI.Shared.Style
	{
		/// <summary>
		/// Initializes a new Style object.
		/// </summary>
		public Style():base()
		{}

		/// <summary>
		/// Returns just the CssClass property.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The text form is only the CSS class name; other style settings are not part of it.
			return this.CssClass;
		}
	}
}
