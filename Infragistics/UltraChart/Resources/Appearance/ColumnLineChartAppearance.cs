using Infragistics.UltraChart.Resources.Appearance;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data.Events;
using System.ComponentModel;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Layers;
using System.Resources;


namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// The properties of a combination chart.
	/// </summary>
	public class ColumnLineChartAppearance : ChartTypeAppearance
	{

		#region Associated Appearance Objects

		private ColumnChartAppearance columnAppearance;
		private LineChartAppearance lineAppearance;
		private DataAppearance dataAppearanceColumn;
		private DataAppearance dataAppearanceLine;

		#endregion // Associated Appearance Objects




		#region Constructor
		/// <summary>
		/// Creates a ColumnLineChartAppearance.
		/// </summary>		
		public ColumnLineChartAppearance()
			: this( null )
		{
		}


		/// <summary>
		/// Creates a ColumnLineChartAppearance.
		/// </summary>
		/// <param name="component"></param>		
		public ColumnLineChartAppearance(IChartComponent component)
			: base( component )
		{
			// Series Spacing is not applicable to ColumnLine charts.
			//
			this.columnAppearance = new ColumnChartAppearance( component );
			// The previous no-update flag is saved and restored rather than cleared, so setting
			// SeriesSpacing to 0 raises no update while the object is being built, and the
			// caller's flag state is kept afterwards.
			bool oldNoUpdateColumnAppearance = this.columnAppearance.GetNoUpdate( );
			this.columnAppearance.SetNoUpdate( true );
			// Series spacing has no meaning for a combined column and line chart, so it is forced
			// to 0 here and again in the Column setter.
			this.columnAppearance.SeriesSpacing = 0;
			this.columnAppearance.SetNoUpdate( oldNoUpdateColumnAppearance );
			this.lineAppearance = new LineChartAppearance( component );

			// Store Separately primitives and material for data appearance depending on chart type (COLUMN OR LINE).
			this.dataAppearanceColumn = new DataAppearance( component );
			this.dataAppearanceLine = new DataAppearance( component );
		}
		#endregion

		#region Chart Appearance Objects

		/// <summary>
		/// Returns/sets line chart appearance.
		/// </summary>
		[LocalizedDescription("Win_SR_17")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedCategory("Win_SR_1")]
		public LineChartAppearance Line
		{
			get
			{
				return this.lineAppearance;
			}
			set
			{
				// A null assignment is replaced with a new default appearance, so the getter never
				// returns null after a set.
				if ( null == value )
				{
					value = new LineChartAppearance( this.component );
				}

				this.lineAppearance = value;
				this.lineAppearance.SetComponent( this.component );

				this.UpdateAll( false, true );
				
			}
		}//end Line

		/// <summary>
		/// Returns true if the object has been modified from its default state.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeLine()
		{
			return this.lineAppearance.ShouldSerialize();
		}

		/// <summary>
		/// Resets this property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetLine()
		{
			// This resets only the listed line settings on the current object and keeps the
			// instance, unlike ResetLineData, which replaces the object.
			this.Line.ResetDrawStyle( );
			this.Line.ResetEndStyle( );
			this.Line.ResetMidPointAnchors( );
			this.Line.ResetNullHandling( );
			this.Line.ResetStartStyle( );
			this.Line.ResetThickness( );
		}

		/// <summary>
		/// Returns/sets column chart appearance.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("Web_SR_21")]
		[LocalizedCategory("Win_SR_1")]
		public ColumnChartAppearance Column
		{
			get
			{
				return this.columnAppearance;
			}
			set
			{
				if ( null == value )
				{
					// Series Spacing is not applicable to ColumnLine charts.
					//
					this.columnAppearance = new ColumnChartAppearance( component );
					// This mirrors the constructor: a null assignment rebuilds the default column
					// appearance with SeriesSpacing 0, so a reset column part never takes the
					// plain column default spacing.
					bool oldNoUpdateColumnAppearance = this.columnAppearance.GetNoUpdate( );
					this.columnAppearance.SetNoUpdate( true );
					this.columnAppearance.SeriesSpacing = 0;
					this.columnAppearance.SetNoUpdate( oldNoUpdateColumnAppearance );
				}
				else
				{
					// A supplied object is stored as given, with no forced SeriesSpacing of 0, and
					// is then bound to this chart's component.
					this.columnAppearance = value;
					this.columnAppearance.SetComponent( this.component );
				}

				this.UpdateAll( false, true );
				
			}
		}

		
		/// <summary>
		/// Returns true if the object has been modified from its default state.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeColumn()
		{
			return this.columnAppearance.ShouldSerialize();
		}
		/// <summary>
		/// Resets this property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColumn()
		{
			// This keeps the same instance, and ResetSeriesSpacing restores the column default,
			// which may differ from the 0 used by the constructor.
			this.Column.ResetColumnSpacing( );
			this.Column.ResetNullHandling( );
			this.Column.ResetSeriesSpacing( );
		}			
		#endregion

		#region Chart Data Objects

		/// <summary>
		/// Sets/gets column chart data appearance
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("Win_SR_13")]
		[LocalizedCategory("Win_SR_1")]
		public DataAppearance ColumnData
		{
			get
			{
				return this.dataAppearanceColumn;
			}
			set
			{
				if ( null == value )
					value = new DataAppearance( this.component );

				this.dataAppearanceColumn = value;
				this.dataAppearanceColumn.SetComponent( this.component );
				// The new object is marked dirty so the change is picked up on the next update,
				// even if the object itself holds only defaults.
				this.dataAppearanceColumn.SetDirty( true );
				this.UpdateAll( false, true );
			}
		}

		/// <summary>
		/// Returns true if the object has been modified from its default state.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeColumnData()
		{
			return this.dataAppearanceColumn.ShouldSerialize();
		}
		/// <summary>
		/// Resets this property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColumnData()
		{
			// Assigning null goes through the setter, which swaps in a fresh default
			// DataAppearance and triggers an update.
			this.ColumnData = null;
		}

		/// <summary>
		/// Sets/gets data appearance object
		/// </summary>
		[LocalizedCategory("Win_SR_1")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("Win_SR_13")]
		public DataAppearance LineData
		{
			get
			{
				return this.dataAppearanceLine;
			}
			set
			{
				if ( null == value )
					value = new DataAppearance( this.component );

				this.dataAppearanceLine = value;
				this.dataAppearanceLine.SetComponent( this.component );
				this.dataAppearanceLine.SetDirty( true );
				this.UpdateAll( false, true );
			}
		}

		/// <summary>
		/// Returns true if the object has been modified from its default state.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeLineData()
		{
			return this.dataAppearanceLine.ShouldSerialize();
		}
		/// <summary>
		/// Resets this property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetLineData()
		{
			// As with ResetColumnData, the null assignment makes the setter build a new default
			// object.
			this.LineData = null;
		}

		#endregion // Chart Data Objects

		/// <summary>
		/// Sets the chart component on this object, and all subobjects.
		/// </summary>
		/// <param name="component"></param>
		public override void SetComponent(IChartComponent component)
		{
			base.SetComponent( component );

			// The null checks are a guard only; the constructor and setters never leave these
			// fields null.
			if ( null != this.Column )
				this.Column.SetComponent(component);

			if ( null != this.ColumnData )
				this.ColumnData.SetComponent(component);

			if ( null != this.Line )
				this.Line.SetComponent(component);

			if ( null != this.LineData )
				this.LineData.SetComponent(component);
		}

		/// <summary>
		/// Returns true if the object has been modified from its default state.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerialize()
		{
			
			// The four parts are independent, so the whole object is written out when any one of
			// them differs from its defaults.
			return ( this.columnAppearance.ShouldSerialize( ) ||
				this.lineAppearance.ShouldSerialize( ) ||
				this.dataAppearanceColumn.ShouldSerialize( ) ||
				this.dataAppearanceLine.ShouldSerialize( ) );
		}
	}
}
