using System;
using System.Drawing.Design;
using System.ComponentModel;

using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Core.Layers;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// An object to define the appearance of a CompositeChart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CompositeChartAppearance : ChartTypeAppearance
	{
		#region Private Varables

		/// <summary>
		/// These four collections are created once in the constructor and exposed through getters
		/// only, so they are never replaced, only cleared or changed in place.
		/// </summary>
		SeriesCollection _Series;
		ChartLayerCollection _ChartLayers;
		ChartAreaCollection _ChartAreas;
		CompositeLegendCollection _Legends;
		#endregion //Private Varables

		#region Constructor
		/// <summary>
		/// Initializes a new <see cref="CompositeChartAppearance"/> object.
		/// </summary>
		public CompositeChartAppearance() : this(null)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="CompositeChartAppearance"/> object.
		/// </summary>
		public CompositeChartAppearance(IChartComponent chartComponent) : base(chartComponent)
		{
			// Every collection gets the same component as this object, and SetComponent later
			// passes a new component on to all four.
			_Series			= new SeriesCollection(chartComponent);
			_ChartLayers	= new ChartLayerCollection(chartComponent);
			_ChartAreas		= new ChartAreaCollection(chartComponent);
			_Legends		= new CompositeLegendCollection(chartComponent);
		}
		#endregion // Constructor

		#region Public Properties

		#region Series
		/// <summary>
		/// Returns the <see cref="Infragistics.UltraChart.Data.Series.SeriesCollection"/> which contains the object used to draw chart data.
		/// </summary>
		[LocalizedDescription("SR_20053_4")]
		[NotifyParentProperty(true)]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.UltraChart.Resources.Editor.SeriesCollectionEditor, Midenix.WebUI.UltraChart.v9.2.Design, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public SeriesCollection Series { get { return this._Series; } }

		///<summary>
		/// Returns true if the <see cref="Series"/> property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeSeries() { return Series.Count > 0; }

		///<summary>
		///Resets the <see cref="Series"/> collection.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSeries() { this.Series.Clear(); }

		#region SetComponent
		/// <summary>
		/// Overridden. Sets a reference to the UltraChart component that these chart options are to function with.
		/// The framework will call this method internally when assigning appearance objects to the component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetComponent(IChartComponent component)
		{
			base.SetComponent (component);
			// Each collection has to be given the new component as well, or its items would stay
			// bound to the old one.
			this.Series.SetComponent(component);
			this.ChartLayers.SetComponent(component);
			this.ChartAreas.SetComponent(component);
			this.Legends.SetComponent(component);
		}
		#endregion
		#endregion
		
		#region ChartLayers
		/// <summary>
		/// Returns the <see cref="Infragistics.UltraChart.Core.Layers.ChartLayerCollection"/> which contains the object used to overlay the chart data.
		/// </summary>
		[LocalizedDescription("SR_20053_6")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.UltraChart.Resources.Editor.ChartLayerCollectionEditor, Midenix.WebUI.UltraChart.v9.2.Design, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public ChartLayerCollection ChartLayers { get { return this._ChartLayers; } }

		///<summary>
		/// Returns true if the <see cref="ChartLayers"/> property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeChartLayers() { return ChartLayers != null && ChartLayers.Count > 0; }
		///<summary>
		///Resets the <see cref="ChartLayers"/> collection.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetChartLayers() { this.ChartLayers.Clear(); }
		#endregion //ChartLayers

		#region ChartAreas
		/// <summary>
		/// Returns the <see cref="Infragistics.UltraChart.Resources.Appearance.ChartAreaCollection"/> which contains instances of the <see cref="Infragistics.UltraChart.Core.Layers.ChartArea"/> class.
		/// </summary>
		[LocalizedDescription("SR_20053_7")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartAreaCollection ChartAreas { get { return this._ChartAreas; } }

		///<summary>
		/// Returns true if the <see cref="ChartAreas"/> property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeChartAreas() { return this.ChartAreas.Count > 0; }
		///<summary>
		///Resets the <see cref="ChartAreas"/> collection.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetChartAreas() { this.ChartAreas.Clear(); }
		#endregion //ChartAreas

		#region Legends
		/// <summary>
		/// Returns the <see cref="Infragistics.UltraChart.Resources.Appearance.CompositeLegendCollection"/> which contains instance of the <see cref="Infragistics.UltraChart.Core.Layers.CompositeLegend"/> class.
		/// </summary>
		[LocalizedDescription("SR_20053_8")]
		[System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CompositeLegendCollection Legends { get { return this._Legends; } }
		///<summary>
		/// Returns true if the <see cref="Legends"/> property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeLegends() { return Legends.Count > 0; }
		///<summary>
		///Resets the <see cref="Legends"/> collection.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetLegends() { this.Legends.Clear(); }
		#endregion //Legends

		#region ShouldSerialize
		/// <summary>
		/// Returns true if the object has been modified from its default state.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShouldSerialize()
		{
			// A collection counts as changed only when it holds items, so an empty collection is
			// never written out.
			return this.ShouldSerializeChartAreas() ||
				this.ShouldSerializeChartLayers() ||
				this.ShouldSerializeLegends() ||
				this.ShouldSerializeSeries();
		}
		#endregion


		#endregion // Public Properties


		#region Public Methods
		/// <summary>
		/// Resets this object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Reset()
		{
			// Each collection is cleared in place, so code holding a reference to one of them
			// still sees the same object, now empty.
			ResetChartAreas();
			ResetChartLayers();
			ResetLegends();
			ResetSeries();
		}

		#endregion // Public Methods

	}
}
