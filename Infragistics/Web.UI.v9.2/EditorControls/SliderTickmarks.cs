namespace Infragistics.Web.UI.EditorControls
{
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Web.UI;
	using Infragistics.Web.UI.Framework.JSON;
	using Infragistics.Web.UI.Framework.JSONSerialization;

	/// <summary>
	/// Class representing the tickmarks which are rendered within the <see cref="WebSlider" />.
	/// </summary>
	public class SliderTickmarks : ObjectBase
	{
		#region Constants
		/// <summary>
		/// These are single-letter keys into the tracked state. They must stay distinct from each
		/// other and from the "CS" keys, because the CSS classes are stored in this same state
		/// through GetSubValue and SetSubValue.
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
		/// <summary>
		/// Each default below must match both the default passed to GetValue and the DefaultValue
		/// attribute, and IsEmpty compares against it. If these drift apart, a value the designer
		/// treats as default could still be saved, or the other way round.
		/// </summary>
		private const SliderTickmarksLocation DefaultLocation = SliderTickmarksLocation.Both;
		private const SliderTickmarkLabelLocation DefaultLabelLocation = SliderTickmarkLabelLocation.BottomOrRight;
		private const SliderTickmarkClickAction DefaultTickmarkClickAction = SliderTickmarkClickAction.None;
		private const SliderTickmarkClickAction DefaultTickmarkDoubleClickAction = SliderTickmarkClickAction.MoveToTick;
		private const SliderTickmarkLabelClickAction DefaultLabelClickAction = SliderTickmarkLabelClickAction.None;
		private const SliderTickmarkLabelClickAction DefaultLabelDoubleClickAction = SliderTickmarkLabelClickAction.MoveToLabel;
		private const int DefaultNumberOfLabels = 2;
		private const int DefaultNumberOfMajorTickMarks = 3;
		private const int DefaultNumberOfMinorTickMarks = 4;
		#endregion // Constants

		#region Member variables
		private SliderTickmarkCssClasses _cssClasses;
		private WebSlider _owner;
		#endregion // Member variables

		#region Constructor

		/// <summary>
		/// trackViewState is passed straight to ObjectBase, which decides whether changes are
		/// tracked from construction.
		/// </summary>
		internal SliderTickmarks(WebSlider owner, bool trackViewState) : base(trackViewState)
		{
			_owner = owner;
		}
		#endregion // Constructor

		#region Properties

		#region Public properties

		#region FirstTickmarkValue
		/// <summary>
		/// The value at which the first (lowest) tickmark will be drawn.
		/// </summary>
		[TypeConverter(typeof(ValueStringConverter))]
		[LocalizedDescription("LD_SliderTickmarks_P_FirstTickmarkValue")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true)]
		public object FirstTickmarkValue
		{
			// The first and last tickmark values are kept as strings on the owning WebSlider, not
			// in this object's state. With no owner the getter returns null and the setter does
			// nothing.
			get
			{
				if (_owner != null)
					return _owner.StringToObject(_owner.FirstTickmarkValueAsString, true);

				return null;
			}
			set
			{
				if (_owner != null)
					_owner.SetStringProp("FirstTickmarkValueAsString", value, true);
			}
		}

		/// <summary>
		/// The value is saved only when the owner's string is non-empty, so an empty string means
		/// the value is not set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeFirstTickmarkValue()
		{
			return _owner != null && _owner.FirstTickmarkValueAsString.Length > 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFirstTickmarkValue()
		{
			if (_owner != null)
				_owner.SetStringProp("FirstTickmarkValueAsString", string.Empty, true);
		}
		#endregion //FirstTickmarkValue

		#region LastTickmarkValue

		/// <summary>
		/// The value at which the last (highest) tickmark will be drawn.
		/// </summary>
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ValueStringConverter))]
		[LocalizedDescription("LD_SliderTickmarks_P_LastTickmarkValue")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object LastTickmarkValue
		{
			get
			{
				if (_owner != null)
					return _owner.StringToObject(_owner.LastTickmarkValueAsString, true);

				return null;
			}
			set
			{
				if (_owner != null)
					_owner.SetStringProp("LastTickmarkValueAsString", value, true);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeLastTickmarkValue()
		{
			return _owner != null && _owner.LastTickmarkValueAsString.Length > 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetLastTickmarkValue()
		{
			if (_owner != null)
				_owner.SetStringProp("LastTickmarkValueAsString", string.Empty, true);
		}

		#endregion //LastTickmarkValue

		#region Location

		/// <summary>
		/// Determines where the tickmarks are rendered with respect to the content of the <see cref="WebSlider"/>
		/// </summary>
		[LocalizedDescription("LD_SliderTickmarks_P_Location")]
		[DefaultValue(DefaultLocation)]
		[NotifyParentProperty(true)]
		public SliderTickmarksLocation Location
		{
			get
			{
				// Defaulting to not serialize.
				return (SliderTickmarksLocation)this.GetValue(LocationID, (int)DefaultLocation);
			}
			set
			{
				// Defaulting to not serialize.
				this.SetValue(LocationID, (int)value);
			}
		}
		#endregion //Location

		#region LabelLocation

		/// <summary>
		/// Determines where the tick labels are rendered with respect to the tickmarks.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(DefaultLabelLocation)]
		[LocalizedDescription("LD_SliderTickmarks_P_LabelLocation")]
		public SliderTickmarkLabelLocation LabelLocation
		{
			get
			{
				return (SliderTickmarkLabelLocation)this.GetValue(LabelLocationID, (int)DefaultLabelLocation);
			}
			set
			{
				this.SetValue(LabelLocationID, (int)value);
			}
		}
		#endregion //LabelLocation

		#region LabelFormatString

		/// <summary>
		/// Gets or sets a formatting string which indicates how labels are rendered.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_LabelFormatString")]
		public string LabelFormatString
		{
			get { return this.GetValue(LabelFormatStringID, string.Empty); }
			set { this.SetValue(LabelFormatStringID, value); }
		}
		#endregion //LabelFormatString

		#region NumberOfMinorTickmarks

		/// <summary>
		/// Gets or sets the number of minor tickmarks to render along the length of the slider.
		/// </summary>
		[DefaultValue(DefaultNumberOfMinorTickMarks)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_NumberOfMinorTickmarks")]
		public int NumberOfMinorTickmarks
		{
			get
			{
				return this.GetValue(NumberOfMinorTickmarksID, DefaultNumberOfMinorTickMarks);
			}
			set
			{
				this.SetValue(NumberOfMinorTickmarksID, value);
			}
		}
		#endregion //NumberOfMinorTickmarks

		#region NumberOfMajorTickmarks

		/// <summary>
		/// Gets or sets the number of major tickmarks to render along the length of the slider.
		/// </summary>
		[DefaultValue(DefaultNumberOfMajorTickMarks), NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarks_P_NumberOfMajorTickmarks")]
		public int NumberOfMajorTickmarks
		{
			get
			{
				return this.GetValue(NumberOfMajorTickmarksID, DefaultNumberOfMajorTickMarks);
			}
			set
			{
				this.SetValue(NumberOfMajorTickmarksID, value);
			}
		}
		#endregion //NumberOfMajorTickmarks

		#region NumberOfLabels

		/// <summary>
		/// Gets or sets the number of tick labels to render along the length of the slider.
		/// </summary>
		[LocalizedDescription("LD_SliderTickmarks_P_NumberOfLabels")]
		[DefaultValue(DefaultNumberOfLabels), NotifyParentProperty(true)]
		public int NumberOfLabels
		{
			get
			{
				return this.GetValue(NumberOfLabelsID, DefaultNumberOfLabels);
			}
			set
			{
				this.SetValue(NumberOfLabelsID, value);
			}
		}
		#endregion //NumberOfLabels

		#region TickmarkClickAction

		/// <summary>
		/// Gets or sets the action to perform when a tickmark has been clicked.
		/// </summary>
		/// <remarks>
		/// <p class="body">If an user agent does not allow for indirect user interaction with a tickmark, this value is ignored.</p>
		/// </remarks>
		[LocalizedDescription("LD_SliderTickmarks_P_TickmarkClickAction")]
		[DefaultValue(DefaultTickmarkClickAction), NotifyParentProperty(true)]
		public SliderTickmarkClickAction TickmarkClickAction
		{
			get
			{
				return (SliderTickmarkClickAction)this.GetValue(TickmarkClickActionID, (int)DefaultTickmarkClickAction);
			}
			set
			{
				this.SetValue(TickmarkClickActionID, (int)value);
			}
		}
		#endregion //TickmarkClickAction

		#region TickmarkDoubleClickAction

		/// <summary>
		/// Gets or sets the action to perform when a tickmark has been double clicked.
		/// </summary>
		/// <remarks>
		/// <p class="body">If an user agent does not allow for indirect user interaction with a tickmark, this value is ignored.</p>
		/// </remarks>
		[LocalizedDescription("LD_SliderTickmarks_P_TickmarkDoubleClickAction")]
		[DefaultValue(DefaultTickmarkDoubleClickAction), NotifyParentProperty(true)]
		public SliderTickmarkClickAction TickmarkDoubleClickAction
		{
			get
			{
				return (SliderTickmarkClickAction)this.GetValue(TickmarkDoubleClickActionID, (int)DefaultTickmarkDoubleClickAction);
			}
			set
			{
				this.SetValue(TickmarkDoubleClickActionID, (int)value);
			}
		}
		#endregion //TickmarkDoubleClickAction

		#region LabelClickAction

		/// <summary>
		/// Gets or sets the action to perform when a label has been clicked.
		/// </summary>
		/// <remarks>
		/// <p class="body">If an user agent does not allow for indirect user interaction with a tickmark, this value is ignored.</p>
		/// </remarks>
		[LocalizedDescription("LD_SliderTickmarks_P_LabelClickAction")]
		[DefaultValue(DefaultLabelClickAction), NotifyParentProperty(true)]
		public SliderTickmarkLabelClickAction LabelClickAction
		{
			get
			{
				return (SliderTickmarkLabelClickAction)this.GetValue(LabelClickActionID, (int)DefaultLabelClickAction);
			}
			set
			{
				this.SetValue(LabelClickActionID, (int)value);
			}
		}
		#endregion //LabelClickAction

		#region LabelDoubleClickAction

		/// <summary>
		/// Gets or sets the action to perform when a label has been double clicked.
		/// </summary>
		/// <remarks>
		/// <p class="body">If an user agent does not allow for indirect user interaction with a tickmark, this value is ignored.</p>
		/// </remarks>
		[LocalizedDescription("LD_SliderTickmarks_P_LabelDoubleClickAction")]
		[NotifyParentProperty(true), DefaultValue(DefaultLabelDoubleClickAction)]
		public SliderTickmarkLabelClickAction LabelDoubleClickAction
		{
			get
			{
				return (SliderTickmarkLabelClickAction)this.GetValue(LabelDoubleClickActionID, (int)DefaultLabelDoubleClickAction);
			}
			set
			{
				this.SetValue(LabelDoubleClickActionID, (int)value);
			}
		}
		#endregion //LabelDoubleClickAction

		#region CustomLabelsText

		/// <summary>
		/// Gets or sets the custom labels separated by new line characters, starting from <see cref="SliderTickmarks.FirstTickmarkValue"/> to <see cref="SliderTickmarks.LastTickmarkValue"/>
		/// </summary>
		/// <remarks>
		/// <para class="body">Setting this property to null or empty string would remove all previously set custom labels.</para>
		/// </remarks>
		/// <seealso cref="SetCustomLabelAt"/>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_SliderTickmarks_P_CustomLabelsText")]
		public string CustomLabelsText
		{
			get { return this.GetValue(CustomLabelsTextID, string.Empty); }
			set { this.SetValue(CustomLabelsTextID, value); }
		}
		#endregion //CustomLabelsText

		#region CssClasses
		/// <summary>
		/// Provides access to the CSS properties for the <see cref="SliderTickmarkCssClasses"/>
		/// </summary>
		/// <remarks>
		/// <p class="note">
		/// <b>Note:</b> If you are programmatically adding a <see cref="WebSlider"/> to the page,
		/// you must set this property to a valid Style Sheet before adding the 
		/// control to the Controls collection of the ASP.NET Page Object.
		/// </p>
		/// </remarks>
		[LocalizedDescription("LD_SliderTickmarks_P_CssClasses")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public SliderTickmarkCssClasses CssClasses
		{
			get
			{
				if (_cssClasses == null)
					_cssClasses = new SliderTickmarkCssClasses(this);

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

		#region Public methods

		#region GetLabels
		/// <summary>
		/// This returns null, not an empty array, when there are no custom labels. Callers must
		/// check for null.
		/// </summary>
		internal string[] GetLabels()
		{
			string labelsText = this.CustomLabelsText;
			if( labelsText.Length == 0 )
			{
				return null;
			}

			// Carriage returns are removed before splitting so that "\r\n" and "\n" line endings
			// give the same labels. For example, "a\r\nb" becomes ["a", "b"].
			labelsText = labelsText.Replace( "\r", "" );

			string[] labels = labelsText.Split( '\n' );
			return labels;
		}
		#endregion //GetLabels

		#region SetCustomLabelAt
		/// <summary>
		/// Sets the custom label at the specified index to the given text.
		/// </summary>
		/// <param name="label">The label that needs to be set at the specified index</param>
		/// <param name="index">The index of the custom label to be replaced.</param>
		public void SetCustomLabelAt( string label, int index )
		{
			// A negative index is ignored rather than rejected.
			if( index < 0 )
			{
				return;
			}

			string[] labels = this.GetLabels();
			if( labels == null )
			{
				// Slots below index stay null and are written as empty lines. For example, setting
				// "x" at index 2 with no labels gives "\n\nx".
				labels = new string[index + 1];
			}
			else if( labels.Length <= index )
			{
				string[] newLabels = new string[index + 1];
				// The loop counts down and copies every existing label into the longer array
				// before the new one is placed.
				for( int i = labels.Length; i-- > 0; )
				{
					newLabels[i] = labels[i];
				}

				labels = newLabels;
			}

			labels[index] = label;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// The labels are joined with '\n' and no trailing newline, so GetLabels splits them
			// back into the same count.
			for( int i = 0, count = labels.Length; i < count; i++ )
			{
				label = labels[i];
				sb.Append( label == null ? string.Empty : label );

				if (i + 1 != count)
				    sb.Append('\n');
			}

			this.CustomLabelsText = sb.ToString();
		}
		#endregion //SetCustomLabelAt

		#region GetCustomLabelAt
		/// <summary>
		/// Returns the text of the custom label at the specified index.
		/// </summary>
		/// <param name="index">The index of the custom label.</param>
		/// <returns>The Text of the custom label</returns>
		public string GetCustomLabelAt( int index )
		{
			// A negative or out-of-range index returns an empty string instead of throwing.
			if( index < 0 )
			{
				return string.Empty;
			}

			string[] labels = this.GetLabels();
			if (labels == null || labels.Length <= index)
			{
				return string.Empty;
			}

			string label = labels[index];
			return label != null ? label : string.Empty;
		}

		#endregion //GetCustomLabelAt

		#endregion //Public methods

		#region Internal methods

		#region GetSubValue (internal)
		/// <summary>
		/// These accessors let SliderTickmarkCssClasses share this object's tracked state. Empty
		/// string is the default for a missing key.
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
		/// <CODE>true</CODE> if this tickmarks is not set and is not special; otherwise <CODE>false</CODE>	
		/// </summary>
		/// <seealso cref="ObjectBase.IsEmpty"/>
		public override bool IsEmpty
		{
			get
			{
				// The first and last tickmark values are stored on the
				// owner, so check them before anything else.
				if (this.ShouldSerializeFirstTickmarkValue() || this.ShouldSerializeLastTickmarkValue())
					return false;

				// Only the owner-held tickmark values, checked above, can make the result
				// non-empty when this object cannot hold data.
				if (!this.IsDataPossible)
					return true;

				// Every property must be compared against the same default its getter uses. A
				// property added to the class but left out of this check would not be saved when
				// it is the only value set.
				return
					this.LabelFormatString.Length == 0 &&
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
			string s = SR.GetString("LD_HasData");
			if (s != null && s.Length != 0) return s;
			return "(Has Data)";
		}
		#endregion //ToString
		#endregion //Overrides
		#endregion //Methods
	}
}
