namespace Infragistics.Web.UI.EditorControls
{
	using System.ComponentModel;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Web.UI.Framework.JSON;
	using System.Web.UI;
	using Infragistics.Web.UI.Framework.JSONSerialization;

	/// <summary>
	/// Provides properties to configure the appearance and behavior of the track, including
	/// whether to enable the bar fill and whether to enable mouse click interactions on the track.
	/// </summary>
	public class SliderTrack : ObjectBase
	{
		#region Constants

		private const SliderTrackFillValueMode DefaultFillValueMode = SliderTrackFillValueMode.All;
		private const SliderTrackClickAction DefaultClickAction = SliderTrackClickAction.MoveToPoint;
		private const SliderTrackClickAction DefaultDoubleClickAction = SliderTrackClickAction.None;

		private const string FillValueModeID = "A";
		private const string ClickActionID = "B";
		private const string DoubleClickActionID = "C";
		private const string VisibleID = "D";
		#endregion //Constants

		#region Member Variables

		private SliderTrackCssClasses _cssClasses;

		#endregion //Member Variables

		#region Constructor
		/// <summary>
		/// Unlike SliderTickmarks, the track has no owner reference. Its CSS classes reach back
		/// only to this object.
		/// </summary>
		internal SliderTrack(bool trackViewState) : base(trackViewState) { }
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region FillValueMode

		/// <summary>
		/// Determines how the bar fill area between the origin and current value is filled in.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(DefaultFillValueMode)]
		[LocalizedDescription("LD_SliderTrack_P_FillValueMode")]
		public SliderTrackFillValueMode FillValueMode
		{
			get
			{
				return (SliderTrackFillValueMode)this.GetValue(FillValueModeID, (int)DefaultFillValueMode);
			}
			set
			{
				this.SetValue(FillValueModeID, (int)value);
			}
		}
		#endregion //FillValueMode

		#region Visible

		/// <summary>
		/// Determines if the track is rendered.
		/// </summary>
		[LocalizedDescription("LD_SliderTrack_P_Visible")]
		[NotifyParentProperty(true), DefaultValue(true)]
		public bool Visible
		{
			get
			{
				// The track is visible by default. IsEmpty treats only false as a non-default
				// value.
				return this.GetValue(VisibleID, true);
			}
			set
			{
				this.SetValue(VisibleID, value);
			}
		}
		#endregion //Visible

		#region ClickAction

		/// <summary>
		/// Determines whether the track area receives mouse related click interactions on the track.
		/// </summary>
		[DefaultValue(DefaultClickAction), NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTrack_P_ClickAction")]
		public SliderTrackClickAction ClickAction
		{
			get
			{
				return (SliderTrackClickAction)this.GetValue(ClickActionID, (int)DefaultClickAction);
			}
			set
			{
				this.SetValue(ClickActionID, (int)value);
			}
		}

		#endregion ClickAction

		#region DoubleClickAction

		/// <summary>
		/// Determines whether the track area receives mouse related double-click interactions on the track.
		/// </summary>
		[DefaultValue(DefaultDoubleClickAction), NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTrack_P_DoubleClickAction")]
		public SliderTrackClickAction DoubleClickAction
		{
			get
			{
				return (SliderTrackClickAction)this.GetValue(DoubleClickActionID, (int)DefaultDoubleClickAction);
			}
			set
			{
				this.SetValue(DoubleClickActionID, (int)value);
			}
		}

		#endregion DoubleClickAction

		#region CssClasses

		/// <summary>
		/// Provides access to the CSS properties for the <see cref="SliderTrackCssClasses"/>
		/// </summary>
		/// <remarks>
		/// <p class="note">
		/// <b>Note:</b> If you are programmatically adding a <see cref="WebSlider"/> to the page,
		/// you must set this property to a valid Style Sheet before adding the 
		/// control to the Controls collection of the ASP.NET Page Object.
		/// </p>
		/// </remarks>
		[LocalizedDescription("LD_SliderTrack_P_CssClasses")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public SliderTrackCssClasses CssClasses
		{
			get
			{
				if (_cssClasses == null)
					_cssClasses = new SliderTrackCssClasses(this);

				return _cssClasses;
			}
		}

		/// <summary>
		/// Returns true if any CSS class has been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCssClasses()
		{
			return (_cssClasses != null && !_cssClasses.IsEmpty);
		}

		/// <summary>
		/// Resets all of the common CSS properties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCssClasses()
		{
			if (this.ShouldSerializeCssClasses())
				this.CssClasses.Reset();
		}

		#endregion //CssClasses

		#endregion //Public Properties

		#endregion //Properties

		#region Methods

		#region Internal methods

		#region GetSubValue (internal)
		/// <summary>
		/// These accessors are the store used by SliderTrackCssClasses, keyed in this object's
		/// state alongside the single-letter keys above, so those keys must not collide.
		/// </summary>
		internal string GetSubValue(string id)
		{
			return base.GetValue(id, string.Empty);
		}
		#endregion // GetSubValue (internal)

		#region SetSubValue (internal)
		internal void SetSubValue(string id, string val)
		{
			base.SetValue(id, val);
		}
		#endregion // SetSubValue (internal)



		#endregion //Internal methods

		#region Overrides

		#region IsEmpty
		/// <summary>
		/// <CODE>true</CODE> if this object instance is not set and is not special; otherwise <CODE>false</CODE>	
		/// </summary>
		/// <seealso cref="ObjectBase.IsEmpty"/>
		public override bool IsEmpty
		{
			get
			{
				// some types never have a model stored

				if (!this.IsDataPossible)
					return true;

				// Every property must be compared against its getter's default here. A property
				// missing from this check will not be saved when it is the only value changed.
				return (
					this.FillValueMode == DefaultFillValueMode &&
					this.ClickAction == DefaultClickAction &&
					this.DoubleClickAction == DefaultDoubleClickAction &&
					this.Visible == true &&
					!this.ShouldSerializeCssClasses()
				);
			}
		}
		#endregion IsEmpty

		#region ToString
		/// <summary>
		/// Returns the string for the object instance.
		/// </summary>
		public override string ToString()
		{
			if (this.IsEmpty)
				return string.Empty;
			
			// Localize this string too. It will be shown in the designer.
			string s = SR.GetString("LD_HasData"); if (s != null && s.Length != 0) return s;
			return "(Has Data)";
		}
		#endregion //ToString

		#endregion //Overrides

		#endregion //Methods
	}
}
