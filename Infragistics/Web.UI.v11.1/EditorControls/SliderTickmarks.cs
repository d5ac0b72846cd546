using System;
using System.Text;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Web.UI;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// An object that holds CSS class information for various portions of the WebSlider.
	/// </summary>
	public class SliderTickmarkCssClasses
	{
        /// <summary>
        /// These keys share the owner's state bag with the SliderTickmarks keys "A" to "P", so a
        /// new key here must not clash with any of those single letters.
        /// </summary>
        private const string TickmarksHolderRightCssClassID = "CS0";
        private const string TickmarkMajorRightCssClassID = "CS1";
        private const string TickmarkMinorRightCssClassID = "CS2";
        private const string TickmarkLastRightCssClassID = "CS3";
        private const string TickmarksHolderTopCssClassID = "CS4";
        private const string TickmarkMajorTopCssClassID = "CS5";
        private const string TickmarkMinorTopCssClassID = "CS6";
        private const string TickmarkLastTopCssClassID = "CS7";
        private const string TickmarksHolderBottomCssClassID = "CS8";
        private const string TickmarkMajorBottomCssClassID = "CS9";
        private const string TickmarkMinorBottomCssClassID = "CS10";
        private const string TickmarkLastBottomCssClassID = "CS11";
        private const string TickmarksHolderLeftCssClassID = "CS12";
        private const string TickmarkMajorLeftCssClassID = "CS13";
        private const string TickmarkMinorLeftCssClassID = "CS14";
        private const string TickmarkLastLeftCssClassID = "CS15";
        private const string LabelsHolderCssClassID = "CS16";
        private const string LabelTopCssClassID = "CS17";
        private const string LabelBottomCssClassID = "CS18";
        private const string LabelLeftCssClassID = "CS19";
        private const string LabelRightCssClassID = "CS20";
        private const string LabelEdgeHorizCssClassID = "CS21";
        private const string LabelEdgeVertCssClassID = "CS22";
        private const string LabelFirstCssClassID = "CS23";
        private const string LabelLastCssClassID = "CS24";
        
        /// <summary>
        /// Reset and IsEmpty build keys as CSSidStem plus 0..NumberOfProps-1, so this count must
        /// stay equal to the number of CSn keys above and they must stay numbered without gaps.
        /// With 25, the keys CS0 through CS24 are visited; a new class needs key CS25 and a count
        /// of 26.
        /// </summary>
        private const int NumberOfProps = 25;
        private const string CSSidStem = "CS";

		/// <summary>
		/// Every value is stored in the owner's state, and this object keeps none of its own. With
		/// no owner, getters return an empty string and setters drop the value.
		/// </summary>
		private SliderTickmarks _owner;

		internal SliderTickmarkCssClasses(SliderTickmarks owner)
		{
			_owner = owner;
		}

		#region Public top and bottom Css setters and getters
		/// <summary>
		/// Gets or sets the CSS class for the minor tickmarks
		/// displayed at the top of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorTopCssClass")]
		[DefaultValue("")]
		public string TickmarkMinorTopCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkMinorTopCssClassID);
			}
			set
			{
				this.SetValue(SliderTickmarkCssClasses.TickmarkMinorTopCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the major tickmarks
		/// displayed at the top of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorTopCssClass")]
		[DefaultValue("")]
		public string TickmarkMajorTopCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkMajorTopCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkMajorTopCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the end points
		/// displayed at the top of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastTopCssClass")]
		[DefaultValue("")]
		public string TickmarkLastTopCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkLastTopCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkLastTopCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the minor tickmarks
		/// displayed at the bottom of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorBottomCssClass")]
		[DefaultValue("")]
		public string TickmarkMinorBottomCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkMinorBottomCssClassID);
			}
			set
			{
				this.SetValue(SliderTickmarkCssClasses.TickmarkMinorBottomCssClassID, value);				
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the major tickmarks
		/// displayed at the bottom of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorBottomCssClass")]
		[DefaultValue("")]
		public string TickmarkMajorBottomCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkMajorBottomCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkMajorBottomCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the end point tickmarks
		/// displayed at the bottom of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastBottomCssClass")]
		[DefaultValue("")]
		public string TickmarkLastBottomCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkLastBottomCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkLastBottomCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the minor tickmarks
		/// displayed at the left of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorLeftCssClass")]
		[DefaultValue("")]
		public string TickmarkMinorLeftCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkMinorLeftCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkMinorLeftCssClassID, value);				
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the major tickmarks
		/// displayed at the left of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorLeftCssClass")]
		[DefaultValue("")]
		public string TickmarkMajorLeftCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkMajorLeftCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkMajorLeftCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the end point tickmarks
		/// displayed at the left of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastLeftCssClass")]
		[DefaultValue("")]
		public string TickmarkLastLeftCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkLastLeftCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkLastLeftCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the minor tickmarks
		/// displayed at the right of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorRightCssClass")]
		[DefaultValue("")]
		public string TickmarkMinorRightCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkMinorRightCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkMinorRightCssClassID, value);				
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the major tickmarks
		/// displayed at the right of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorRightCssClass")]
		[DefaultValue("")]
		public string TickmarkMajorRightCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkMajorRightCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkMajorRightCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the end point tickmarks
		/// displayed at the right of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastRightCssClass")]
		[DefaultValue("")]
		public string TickmarkLastRightCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarkLastRightCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarkLastRightCssClassID, value);
			}
		}
		#endregion

		#region Public label css setter and getters

		/// <summary>
		/// Gets or sets the CSS class for a label 
		/// displayed at the top of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelTopCssClass")]
		[DefaultValue("")]
		public string LabelTopCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.LabelTopCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.LabelTopCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for a label 
		/// displayed at the bottom of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelBottomCssClass")]
		[DefaultValue("")]
		public string LabelBottomCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.LabelBottomCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.LabelBottomCssClassID, value);				
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for a label
		/// displayed at the left or right end of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelEdgeHorizCssClass")]
		[DefaultValue("")]
		public string LabelEdgeHorizCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.LabelEdgeHorizCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.LabelEdgeHorizCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for a label
		/// displayed at the left of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelLeftCssClass")]
		[DefaultValue("")]
		public string LabelLeftCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.LabelLeftCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.LabelLeftCssClassID, value);				
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for a label 
		/// displayed at the right of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelRightCssClass")]
		[DefaultValue("")]
		public string LabelRightCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.LabelRightCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.LabelRightCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for a label
		/// displayed at the top or bottom end of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelEdgeVertCssClass")]
		[DefaultValue("")]
		public string LabelEdgeVertCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.LabelEdgeVertCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.LabelEdgeVertCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the container of the tickmarks
		/// displayed at the top of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderTopCssClass")]
		[DefaultValue("")]
		public string TickmarksHolderTopCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarksHolderTopCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarksHolderTopCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the container of the tickmarks
		/// displayed at the bottom of the horizontal slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderBottomCssClass")]
		[DefaultValue("")]
		public string TickmarksHolderBottomCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarksHolderBottomCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarksHolderBottomCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the container of the tickmarks
		/// displayed at the left of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderLeftCssClass")]
		[DefaultValue("")]
		public string TickmarksHolderLeftCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarksHolderLeftCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarksHolderLeftCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the container of the tickmarks
		/// displayed at the right of the vertical slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderRightCssClass")]
		[DefaultValue("")]
		public string TickmarksHolderRightCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.TickmarksHolderRightCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.TickmarksHolderRightCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the container of the labels.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelsHolderCssClass")]
		[DefaultValue("")]
		public string LabelsHolderCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.LabelsHolderCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.LabelsHolderCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the first label of the slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelFirstCssClass")]
		[DefaultValue("")]
		public string LabelFirstCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.LabelFirstCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.LabelFirstCssClassID, value);
			}
		}

		/// <summary>
		/// Gets or sets the CSS class for the last label of the slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelLastCssClass")]
		[DefaultValue("")]
		public string LabelLastCssClass
		{
			get
			{
                return this.GetValue(SliderTickmarkCssClasses.LabelLastCssClassID);
			}
			set
			{
                this.SetValue(SliderTickmarkCssClasses.LabelLastCssClassID, value);
			}
		}
		#endregion Public label css setter and getters

		/// <summary>
		/// Reads through the owner so that the CSS classes are saved in the same page state as the
		/// other tickmark settings. An unset class reads as an empty string, not null.
		/// </summary>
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
            // When the owner cannot hold data there is nothing stored to clear, so reading the
            // keys is skipped.
            if ( null == _owner || !_owner.IsDataPossible)
			{
				return;
			}

            for (int c = 0; c < SliderTickmarkCssClasses.NumberOfProps; c++)
			{
				// Only keys that hold text are written, so classes that were never set are not
				// recorded in state just by resetting.
				if (this.GetValue(SliderTickmarkCssClasses.CSSidStem + c).Length > 0)
				{
					this.SetValue(SliderTickmarkCssClasses.CSSidStem + c, string.Empty);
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
                // Stops at the first CS key with text, so a single class set is enough to make the
                // whole group non-empty.
                for (int c = 0; c < SliderTickmarkCssClasses.NumberOfProps; c++)
				{
					if (this.GetValue(SliderTickmarkCssClasses.CSSidStem + c).Length > 0)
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
			// The localized text is preferred, and the literal below is used only when the
			// resource is missing or empty.
			string v = SR.GetString("LD_HasData");
			if (v != null && v.Length > 0)
			{
				return v;
			}
			return "(Has Data)";
		}
    }

	/// <summary>
	/// An object that holds information for the tickmarks
	/// displayed at the edge of a WebSlider.
	/// </summary>
	public class SliderTickmarks : ObjectBase
	{
		#region Private variables

		/// <summary>
		/// Created on first access to CssClasses. ShouldSerializeCssClasses treats a null field as
		/// nothing to save, so the object is never created just to check it.
		/// </summary>
		private SliderTickmarkCssClasses _cssClasses;

        /// <summary>
        /// The first and last tickmark values are stored on this slider and not in this object's
        /// state. Without an owner they read as null and writes are dropped.
        /// </summary>
        private WebSlider _owner;
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes the SliderTickmark
		/// </summary>
        /// <param name="owner"></param>
        /// <param name="trackViewState"></param>
		internal SliderTickmarks( WebSlider owner, bool trackViewState )
            : base(trackViewState)
		{
            _owner = owner;
		}

		#endregion //Constructor

		#region Public Properties

		#region FirstTickmarkValue
		/// <summary>
		/// Gets or sets the Value to be applied to the first tickmark being displayed.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_FirstTickmarkValue")]
		[TypeConverter(typeof(ValueStringConverter))]
		public object FirstTickmarkValue
		{
			get
			{
				WebSlider owner = _owner;
				if (owner != null)
				{
					// The value is kept as a string on the slider and converted back to an object
					// on each read, so the object returned is rebuilt every time and is not the
					// instance that was set.
					return owner.StringToObject(owner.FirstTickmarkValueAsString, true );
				}
				return null;
			}
			set
			{
				WebSlider owner = _owner;
				if (owner != null)
				{
					owner.SetStringProp("FirstTickmarkValueAsString", value, true);
				}
				return;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeFirstTickmarkValue()
		{
            WebSlider owner = _owner;
			// A value is saved only when its string form is non-empty, and ResetFirstTickmarkValue
			// clears it to that same empty string.
			return ( owner != null && owner.FirstTickmarkValueAsString.Length > 0 );
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFirstTickmarkValue()
		{
            WebSlider owner = _owner;
			if ( owner != null )
			{
				owner.SetStringProp("FirstTickmarkValueAsString", string.Empty, true);	
			}
		}
		#endregion

		#region LastTickmarkValue
		/// <summary>
		/// Gets or sets the Value to be applied to the last tickmark being displayed.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_LastTickmarkValue")]
		[TypeConverter(typeof(ValueStringConverter))]
		public object LastTickmarkValue
		{
			get
			{
				WebSlider owner = _owner;
				if (owner != null)
				{
					// Same string round-trip as FirstTickmarkValue, using
					// LastTickmarkValueAsString on the slider.
					return owner.StringToObject(owner.LastTickmarkValueAsString, true);
				}
				return null;
			}
			set
			{				
                WebSlider owner = _owner;
				if (owner != null)
				{
					owner.SetStringProp("LastTickmarkValueAsString", value, true);
				}
				return;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeLastTickmarkValue()
		{
            WebSlider owner = _owner;
            return (owner != null && owner.LastTickmarkValueAsString.Length > 0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetLastTickmarkValue()
		{
            WebSlider owner = _owner;
            if (owner != null)
			{
				owner.SetStringProp("LastTickmarkValueAsString", string.Empty, true);
			}
		}
		#endregion
		
		/// <summary>
		/// Gets or sets the location of the tickmarks on a slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_Location")]
		[DefaultValue(SliderTickmarksLocation.Both)]
		public SliderTickmarksLocation Location
		{
			get
			{
                // When no value is stored, the default from the constant below is returned. It
                // must match the DefaultValue attribute, or the designer and IsEmpty will disagree
                // about what counts as default.
                return (SliderTickmarksLocation)GetValue(LocationID, (int)SliderTickmarks.DefaultLocation);
			}
			set
			{
                SetValue(LocationID, (int)value);
			}
		}

		/// <summary>
		/// Gets or sets the location of the labels in relation to a tickmark.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_LabelLocation")]
		[DefaultValue(SliderTickmarkLabelLocation.BottomOrRight)]
		public SliderTickmarkLabelLocation LabelLocation
		{
			get
			{
				return (SliderTickmarkLabelLocation)GetValue(LabelLocationID, (int)SliderTickmarks.DefaultLabelLocation );
			}
			set
			{
				SetValue(LabelLocationID, (int)value);
			}
		}

		/// <summary>
		/// Gets or sets the format string used to convert the value to a string
		/// when not using CustomLabels.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_LabelFormatString")]
		[Localizable(true)]
		[DefaultValue("")]
		public string LabelFormatString
		{
			get
			{
				return base.GetValue(LabelFormatStringID, string.Empty);
			}
			set
			{
				base.SetValue(LabelFormatStringID, value);
			}
		}

		/// <summary>
		/// Gets or sets the number of minor tickmarks between two major tickmarks.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_NumberOfMinorTickmarks")]
		[DefaultValue(SliderTickmarks.DefaultNumberOfMinorTickMarks)]
		public int NumberOfMinorTickmarks
		{
			get
			{
				return GetValue(NumberOfMinorTickmarksID, SliderTickmarks.DefaultNumberOfMinorTickMarks );
			}
			set
			{
				SetValue(NumberOfMinorTickmarksID, value);
			}
		}

		/// <summary>
		/// Gets or sets the number of major tickmarks in a slider.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_NumberOfMajorTickmarks")]
		[DefaultValue(SliderTickmarks.DefaultNumberOfMajorTickMarks)]
		public int NumberOfMajorTickmarks
		{
			get
			{
                return GetValue(NumberOfMajorTickmarksID, SliderTickmarks.DefaultNumberOfMajorTickMarks); 
			}
			set
			{
                SetValue(NumberOfMajorTickmarksID, value);
			}
		}

        /// <summary>
        /// Gets or sets the number of labels to be displayed in a slider.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderTickmarks_P_NumberOfLabels")]
        [DefaultValue(SliderTickmarks.DefaultNumberOfLabels)]
        public int NumberOfLabels
        {
            get
            {
                return GetValue(NumberOfLabelsID, SliderTickmarks.DefaultNumberOfLabels);
            }
            set
            {
                SetValue(NumberOfLabelsID, value);
            }
        }
        
        /// <summary>
		/// Get or sets the action to take when a tickmark is single clicked
		/// by the user.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_TickmarkClickAction")]
		[DefaultValue(SliderTickmarks.DefaultTickmarkClickAction)]
		public SliderTickmarkClickAction TickmarkClickAction
		{
			get
			{
                return (SliderTickmarkClickAction)GetValue(TickmarkClickActionID, (int)SliderTickmarks.DefaultTickmarkClickAction);
			}
			set
			{
                SetValue(TickmarkClickActionID, (int)value);
			}
		}

		/// <summary>
		/// Get or sets the action to take when a tickmark is double-clicked
		/// by the user.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_TickmarkDoubleClickAction")]
		[DefaultValue(SliderTickmarks.DefaultTickmarkDoubleClickAction)]
		public SliderTickmarkClickAction TickmarkDoubleClickAction
		{
			get
			{
                return (SliderTickmarkClickAction)GetValue(TickmarkDoubleClickActionID, (int)SliderTickmarks.DefaultTickmarkDoubleClickAction);
			}
			set
			{
                SetValue(TickmarkDoubleClickActionID, (int)value);
			}
		}

		/// <summary>
		/// Gets or sets the action to take when a label is single-clicked
		/// by the user.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_LabelClickAction")]
		[DefaultValue(SliderTickmarks.DefaultLabelClickAction)]
		public SliderTickmarkLabelClickAction LabelClickAction
		{
			get
			{
				return (SliderTickmarkLabelClickAction)GetValue(LabelClickActionID, (int)SliderTickmarks.DefaultLabelClickAction);
			}
			set
			{
				SetValue(LabelClickActionID, (int)value);
			}
		}

		/// <summary>
		/// Gets or sets the action to take when a label is double-clicked
		/// by the user.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_LabelDoubleClickAction")]
		[DefaultValue(SliderTickmarks.DefaultLabelDoubleClickAction)]
		public SliderTickmarkLabelClickAction LabelDoubleClickAction
		{
			get
			{
				return (SliderTickmarkLabelClickAction)GetValue(LabelDoubleClickActionID, (int)SliderTickmarks.DefaultLabelDoubleClickAction);
			}
			set
			{
				SetValue(LabelDoubleClickActionID, (int)value);
			}
		}

		#region CustomLabelsText
		/// <summary>
		/// Gets or sets the labels to display with the tickmarks. 
		/// A custom label will take precedence over the value displayed with the tickmark.
		/// Each label should be on a separate line, separated with a newline character.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_CustomLabelsText")]
		[Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		public string CustomLabelsText
		{
			get
			{
				return base.GetValue(CustomLabelsTextID, string.Empty);
			}
			set
			{
				base.SetValue(CustomLabelsTextID, value);
			}
		}
		#endregion
		#region CssClasses
		/// <summary>
		/// Gets the SliderTickmarkCssClasses object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_SliderTickmarks_P_CssClasses")]
		public SliderTickmarkCssClasses CssClasses
		{
			get
			{
				if (_cssClasses == null)
				{
					// Passing this object as owner makes the CSS classes share this object's state
					// and its IsDataPossible flag.
					_cssClasses = new SliderTickmarkCssClasses(this);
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
			return (_cssClasses != null && !_cssClasses.IsEmpty); 
		}

		/// <summary>
		/// Resets CssClasses.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCssClasses()
		{
			// Reset is skipped when no class has text, which also avoids creating the CssClasses
			// object just to clear it.
			if ( this.ShouldSerializeCssClasses())
			{
				this.CssClasses.Reset();	
			}
		}

		#endregion
		#endregion Public Properties

		#region Private Methods
		internal string[] GetLabels()
		{
            // CustomLabelsText is never null here, because the getter falls back to an empty
            // string.
            string s = this.CustomLabelsText;
			if (s.Length == 0)
			{
				return null;
			}
			else
			{
				// Carriage returns are removed before splitting on '\n', so text with CRLF line
				// endings gives the same labels as text with LF only and no label keeps a trailing
				// '\r'. For example "a\r\nb" splits into "a" and "b".
				s = s.Replace("\r","");
				return s.Split('\n');
			}
		}
		#endregion Private Methods

		#region Public Methods
		/// <summary>
		/// Sets a custom label at a specific index.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="index"></param>
		public void SetCustomLabelAt(string label, int index)
		{
			// A negative index is ignored and nothing is stored.
			if (index < 0)
			{
				return;
			}
            string[] a = this.GetLabels();
			int c;
            //need to check for null, need to pad out w/ empty strings if necessary
            if ( null == a )
			{
                // When there are no labels yet, the earlier slots stay null and are written as
                // empty lines below. For example, index 2 gives "\n\nlabel".
                a = new string[index + 1];
			}
            else if (a.Length <= index)
			{
                // Copies the existing labels into a larger array so that every slot up to index
                // exists. The new slots between the old end and index are null and come out as
                // empty lines.
                string[] resized = new string[index + 1];
                c = a.Length;
                while (c-- > 0)
				{
                    resized[c] = a[c];
				}
                a = resized;
			}
            a[index] = label;
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            // index is reused here to hold the label count. From this point it no longer holds the
            // caller's index.
            index = a.Length;
            for (c = 0; c < index; c++ )
			{
                label = a[c];
                b.Append(label == null ? string.Empty : label);
                // A separator goes between labels and never after the last one, so GetLabels
                // splits the text back into the same count. Three labels give "a\nb\nc".
                if ( c + 1 != index)
				{
					b.Append('\n');
				}
			}
            // The whole list is rewritten as one string, since labels are stored only as
            // CustomLabelsText.
            this.CustomLabelsText = b.ToString();
		}

		/// <summary>
		/// Returns the label at 'index' if it exists.
		/// </summary>
		/// <param name="index">The label index to find.</param>
		/// <returns>Label text for the given index if those labels exist.</returns>
		public string GetCustomLabelAt(int index)
		{
			if (index < 0)
			{
				return string.Empty;
			}
            string[] a = this.GetLabels();
            // Out-of-range and negative indexes return an empty string, the same as a label that
            // was set to empty.
            if (a == null || a.Length <= index)
			{
				return string.Empty;
			}
            string labelValue = a[index];
			if (labelValue != null)
			{
				return labelValue;
			}
			else
			{
				return string.Empty;
			}
		}
		#endregion Public Methods

		#region Internal Methods

		internal string GetSubValue(string id)
		{
			return base.GetValue(id, string.Empty);
		}

		internal void SetSubValue(string id, string val)
		{
			base.SetValue(id, val);
		}

		#endregion Internal Methods

		#region Base Class Overrides

		/// <summary>
		/// Determines whether this object's data is the default.
		/// </summary>
		/// <returns></returns>
		public override bool IsEmpty
		{
			get
			{
                // A first or last tickmark value makes this object non-empty even when
                // IsDataPossible is false, because those values are stored on the slider and not
                // in this object's state.
                if ( this.ShouldSerializeFirstTickmarkValue() || this.ShouldSerializeLastTickmarkValue() )
				{
					return false;
				}
				if ( !this.IsDataPossible )
				{
					return true;
				}
                return this.LabelFormatString.Length == 0 &&
                    this.Location == DefaultLocation &&
                    this.LabelLocation == DefaultLabelLocation &&
                    this.NumberOfLabels == DefaultNumberOfLabels &&
                    this.NumberOfMajorTickmarks == DefaultNumberOfMajorTickMarks &&
                    this.NumberOfMinorTickmarks == DefaultNumberOfMinorTickMarks &&
                    this.TickmarkClickAction == DefaultTickmarkClickAction &&
                    this.TickmarkDoubleClickAction == DefaultTickmarkDoubleClickAction &&
                    this.LabelClickAction == DefaultLabelClickAction &&
                    this.LabelDoubleClickAction == DefaultLabelDoubleClickAction &&
                    this.CustomLabelsText.Length == 0 && 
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

        #region TickmarkPropertyIDs

        /// <summary>
        /// These letters are keys in this object's state and are shared with the CssClasses keys
        /// CS0 to CS24. "F" and "G" are not used in this file, because the first and last tickmark
        /// values are kept on the slider.
        /// </summary>
        private const string LocationID = "A";
        private const string LabelLocationID = "B";
        private const string NumberOfMinorTickmarksID = "C";
        private const string NumberOfMajorTickmarksID = "D";
        private const string NumberOfLabelsID = "E";
        private const string FirstTickmarkValueID = "F";
        private const string LastTickmarkValueID = "G";
        private const string LabelFormatStringID = "P";
        private const string TickmarkClickActionID = "K";
        private const string TickmarkDoubleClickActionID = "L";
        private const string LabelClickActionID = "M";
        private const string LabelDoubleClickActionID = "N";
        private const string CustomLabelsTextID = "O";

        private const SliderTickmarksLocation DefaultLocation = SliderTickmarksLocation.Both;
        private const SliderTickmarkLabelLocation DefaultLabelLocation = SliderTickmarkLabelLocation.BottomOrRight;
        private const SliderTickmarkClickAction DefaultTickmarkClickAction = SliderTickmarkClickAction.None;
        private const SliderTickmarkClickAction DefaultTickmarkDoubleClickAction = SliderTickmarkClickAction.MoveToTick;
        private const SliderTickmarkLabelClickAction DefaultLabelClickAction = SliderTickmarkLabelClickAction.None;
        private const SliderTickmarkLabelClickAction DefaultLabelDoubleClickAction = SliderTickmarkLabelClickAction.MoveToLabel;
        private const int DefaultNumberOfLabels = 2;
        private const int DefaultNumberOfMajorTickMarks = 3;
        private const int DefaultNumberOfMinorTickMarks = 4;
        
        #endregion //TickmarkPropertyIDs
    }
}
