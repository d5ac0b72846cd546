using System.Text;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.UI;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// An object that holds CSS class information for various portions of the WebSlider.
	/// </summary>
	public class SliderTrackCssClasses
	{
		/// <summary>
		/// Reset and IsEmpty reach these keys as CSSidStem plus 0..NumberOfProps-1, so a third
		/// class needs key CS2 and a count of 3.
		/// </summary>
		private const string TrackCssClassID = "CS0";
		private const string TrackFillCssClassID = "CS1";
		private const int NumberOfProps = 2;
		private const string CSSidStem = "CS";

		/// <summary>
		/// All values are stored in the track's state. Without an owner, the getters return an
		/// empty string and the setters do nothing.
		/// </summary>
		private SliderTrack _owner;

		internal SliderTrackCssClasses(SliderTrack owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets or sets the CSS class used for the track.
		/// </summary>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Track
		{
			get
			{
				return this.GetValue(SliderTrackCssClasses.TrackCssClassID);
			}
			set
			{
				this.SetValue(SliderTrackCssClasses.TrackCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class used for the fill applied on the track.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string Fill
		{
			get
			{
				return this.GetValue(SliderTrackCssClasses.TrackFillCssClassID);
			}
			set
			{
				this.SetValue(SliderTrackCssClasses.TrackFillCssClassID, value);
			}
		}

		internal string GetValue(string id)
		{
			if (_owner != null)
			{
				return _owner.GetSubValue(id);
			}
			return string.Empty;
		}

		internal void SetValue(string id, string val)
		{
			if (_owner != null)
			{
				_owner.SetSubValue(id, val);
			}
		}

		/// <summary>
		/// Reset all the css class properties to their empty state.
		/// </summary>
		public void Reset()
		{
			if (null == _owner || !_owner.IsDataPossible)
			{
				return;
			}

			for (int c = 0; c < SliderTrackCssClasses.NumberOfProps; c++)
			{
				// Only keys that hold text are cleared, so resetting does not write entries into
				// state for classes that were never set.
				if (this.GetValue(SliderTrackCssClasses.CSSidStem + c).Length > 0)
				{
					this.SetValue(SliderTrackCssClasses.CSSidStem + c, string.Empty);
				}
			}
		}

		/// <summary>
		/// Determines whether this CssClasses has any values.
		/// </summary>
		/// <returns></returns>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				if (null == _owner || !_owner.IsDataPossible)
				{
					return true;
				}
				for (int c = 0; c < SliderTrackCssClasses.NumberOfProps; c++)
				{
					if (this.GetValue(SliderTrackCssClasses.CSSidStem + c).Length > 0)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Returns either an empty string if the object has no data else returns "(Has Data)".
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if (this.IsEmpty)
			{
				return string.Empty;
			}
			string v = SR.GetString("LD_HasData");
			if (v != null && v.Length > 0)
			{
				return v;
			}
			return "(Has Data)";
		}
	}

	/// <summary>
	/// An object that holds information for the track displayed
	/// at on a WebSlider.
	/// </summary>
	public class SliderTrack : ObjectBase
	{
		#region Constants
		/// <summary>
		/// Each default here has to match its DefaultValue attribute and the literals in IsEmpty.
		/// Otherwise the designer and IsEmpty will disagree about what counts as default.
		/// </summary>
		private const SliderTrackFillValueMode DefaultFillValueMode = SliderTrackFillValueMode.All;
		private const SliderTrackClickAction DefaultClickAction = SliderTrackClickAction.MoveToPoint;
		private const SliderTrackClickAction DefaultDoubleClickAction = SliderTrackClickAction.None;
		/// <summary>
		/// These keys share the state with the CssClasses keys "CS0" and "CS1", so a new key must
		/// not begin with "CS" followed by a digit.
		/// </summary>
		private const string FillValueModeID = "A";
		private const string ClickActionID = "B";
		private const string DoubleClickActionID = "C";
		private const string VisibleID = "D";
		#endregion

		#region Private Members
		private SliderTrackCssClasses _cssClasses;
		#endregion

		#region Constructor
		internal SliderTrack(bool trackViewState)
			: base(trackViewState)
		{
		}
		#endregion //Constructor

		#region Public Properties

		#region FillValueMode
		/// <summary>
		/// Gets or sets the FillValueMode
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTrack_P_FillValueMode")]
		[DefaultValue(SliderTrack.DefaultFillValueMode)]
		public SliderTrackFillValueMode FillValueMode
		{
			get
			{
				return (SliderTrackFillValueMode)base.GetValue(FillValueModeID, (int)SliderTrack.DefaultFillValueMode);
			}
			set
			{
                    base.SetValue(FillValueModeID, (int)value);
			}
		}
		#endregion

		#region Visible
		/// <summary>
		/// Gets or sets a value that indicates whether the slider track 
		/// is displayed in the slider.
		/// </summary>
		/// <value>True - displays the slider track.</value>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTrack_P_Visible")]
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
                // When no value is stored, the track is visible. Setting it to false makes IsEmpty
                // report data.
                return base.GetValue(VisibleID, true);
			}
			set
			{
                    base.SetValue(VisibleID, value);
			}
		}
		#endregion

		#region ClickAction
		/// <summary>
		/// Get or sets the action to take when a track is single clicked
		/// by the user.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTrack_P_ClickAction")]
		[DefaultValue(SliderTrack.DefaultClickAction)]
		public SliderTrackClickAction ClickAction
		{
			get
			{
				return (SliderTrackClickAction)base.GetValue(ClickActionID, (int)SliderTrack.DefaultClickAction);
			}
			set
			{
                    base.SetValue(ClickActionID, (int)value);
			}
		}
		#endregion

		#region DoubleClickAction
		/// <summary>
		/// Get or sets the action to take when a track is double-clicked
		/// by the user.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTrack_P_DoubleClickAction")]
		[DefaultValue(SliderTrack.DefaultDoubleClickAction)]
		public SliderTrackClickAction DoubleClickAction
		{
			get
			{
				return (SliderTrackClickAction)base.GetValue(DoubleClickActionID, (int)SliderTrack.DefaultDoubleClickAction);
			}
			set
			{
                    base.SetValue(DoubleClickActionID, (int)value);
			}
		}
		#endregion //DoubleClickAction

		#region CssClasses

		/// <summary>
		/// Gets the SliderTrackCssClasses object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_SliderTrack_P_CssClasses")]
		public SliderTrackCssClasses CssClasses
		{
			get
			{
				if (_cssClasses == null)
				{
					// Passing this track as owner makes the CSS classes share its state and its
					// IsDataPossible flag.
					_cssClasses = new SliderTrackCssClasses(this);
				}
				return _cssClasses;
			}
		}

		/// <summary>
		/// Returns true if CssClasses should be serialized;
		/// otherwise, returns false.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCssClasses()
		{
			// A null field means CssClasses was never read, so there is nothing to save. This
			// check avoids creating the object.
			return (_cssClasses != null && !_cssClasses.IsEmpty);
		}

		/// <summary>
		/// Resets CssClasses.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCssClasses()
		{
			if (this.ShouldSerializeCssClasses())
			{
				this.CssClasses.Reset();
			}
		}
		#endregion

		#endregion Public Properties

		#region Methods
		/// <summary>
		/// Gets the sub-value with given id.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		internal string GetSubValue(string id)
		{
			return base.GetValue(id, string.Empty);
		}

		/// <summary>
		/// Sets the sub-value with given id.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="val"></param>
		internal void SetSubValue(string id, string val)
		{
			base.SetValue(id, val);
		}
		#endregion //Methods

		#region Base Class Overrides

		/// <summary>
		/// Determines whether this object's data is the default.
		/// </summary>
		/// <returns></returns>
		public override bool IsEmpty
		{
			get
			{
				if ( !this.IsDataPossible )
				{
					return true;
				}
                // These literals repeat the Default constants, so a changed default has to be
                // updated here too.
                return this.FillValueMode == SliderTrackFillValueMode.All &&
                    this.ClickAction == SliderTrackClickAction.MoveToPoint &&
                    this.DoubleClickAction == SliderTrackClickAction.None &&
                    this.Visible &&
                    !this.ShouldSerializeCssClasses();
			}
		}

		/// <summary>
		/// Returns either an empty string if IsEmpty is true
		/// else returns "(Has Data)".
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if (this.IsEmpty)
			{
				return string.Empty;
			}
			string v = SR.GetString("LD_HasData");
			if (v != null && v.Length > 0)
			{
				return v;
			}
			return "(Has Data)";
		}
		#endregion //Base Class Overrides
	}
}
