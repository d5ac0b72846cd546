namespace Infragistics.UltraChart.Shared.Styles
{
	/// <summary>
	/// Layout style for a tree map. Values are fixed explicitly, so renumbering changes what stored
	/// or serialized settings mean.
	/// </summary>
	public enum TreeMapType
	{
		/// <summary>
		/// This is the style that the TreeMap will use.
		/// </summary>
		Rectangular = 0,

		/// <summary>
		/// This is the style that the TreeMap will use.
		/// </summary>
		Circular = 1,

		/// <summary>
		/// This is the style that the TreeMap will use.
		/// </summary>
		Rings = 2
	}
}
