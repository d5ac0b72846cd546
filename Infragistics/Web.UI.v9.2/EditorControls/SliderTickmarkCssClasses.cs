namespace Infragistics.Web.UI.EditorControls
{
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Infragistics.Web.UI.Framework;
	using Infragistics.Web.UI;
	using Infragistics.Web.UI.Framework.JSONSerialization;

	/// <summary>
	/// Class representing a set of CSS classes for the <see cref="WebSlider" />'s tickmarks.
	/// </summary>
	public class SliderTickmarkCssClasses
	{
		/// <summary>
		/// The keys are "CS" followed by 0 through 24 in sequence, because Reset and IsEmpty
		/// rebuild each key as "CS" + i instead of naming these constants. A new key must take the
		/// next number and raise NumberOfProps, or those loops will not see it.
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
		/// This must equal the number of "CS" keys above. With 25 keys, the loops cover i = 0..24,
		/// which is "CS0" through "CS24". A smaller value leaves the highest keys out of Reset and
		/// IsEmpty.
		/// </summary>
		private const int NumberOfProps = 25;



		/// <summary>
		/// The CSS class values are not held here. They live in the owner's tracked state, so they
		/// are saved and restored with the owner's other values.
		/// </summary>
		private SliderTickmarks _owner;

		/// <summary>
		/// The constructor is internal, so the only way to get an instance is through the owning
		/// SliderTickmarks.CssClasses.
		/// </summary>
		internal SliderTickmarkCssClasses(SliderTickmarks owner) : base()
		{
			_owner = owner;
		}

		#region Public properties

		/// <summary>
		/// The CSS class applied to the minor tickmarks when they are shown at the top.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkMinorTopCssClass</b> is applied to the minor tickmarks when
		/// they are shown at the top, that is, when the <see cref="P:WebSlider.TickmarksPlacement" />
		/// property is set to <b>Top</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorTopCssClass")]
		public string TickmarkMinorTopCssClass
		{
			get
			{
				return GetValue(TickmarkMinorTopCssClassID);
			}
			set
			{
				SetValue(TickmarkMinorTopCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the major tickmarks when they are shown at the top.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkMajorTopCssClass</b> is applied to the major tickmarks when
		/// they are shown at the top, that is, when the <see cref="P:WebSlider.TickmarksPlacement" />
		/// property is set to <b>Top</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorTopCssClass")]
		[NotifyParentProperty(true)]
		public string TickmarkMajorTopCssClass
		{
			get
			{
				return GetValue(TickmarkMajorTopCssClassID);
			}
			set
			{
				SetValue(TickmarkMajorTopCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the last tickmark and "filler" tickmarks when it is shown at the top.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkLastTopCssClass</b> is applied to the last tickmark and any
		/// "filler" tickmarks when they are shown at the top, that is, when the
		/// <see cref="P:WebSlider.TickmarksPlacement" /> property is set to <b>Top</b> or
		/// <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastTopCssClass")]
		public string TickmarkLastTopCssClass
		{
			get
			{
				return GetValue(TickmarkLastTopCssClassID);
			}
			set
			{
				SetValue(TickmarkLastTopCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the minor tickmarks when they are shown at the bottom.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkMinorBottomCssClass</b> is applied to the minor tickmarks when
		/// they are shown at the bottom, that is, when the <see cref="P:WebSlider.TickmarksPlacement" />
		/// property is set to <b>Bottom</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorBottomCssClass")]
		[DefaultValue("")]
		public string TickmarkMinorBottomCssClass
		{
			get
			{
				return GetValue(TickmarkMinorBottomCssClassID);
			}
			set
			{
				SetValue(TickmarkMinorBottomCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the major tickmarks when they are shown at the bottom.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkMajorBottomCssClass</b> is applied to the major tickmarks when
		/// they are shown at the bottom, that is, when the <see cref="P:WebSlider.TickmarksPlacement" />
		/// property is set to <b>Bottom</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorBottomCssClass")]
		public string TickmarkMajorBottomCssClass
		{
			get
			{
				return GetValue(TickmarkMajorBottomCssClassID);
			}
			set
			{
				SetValue(TickmarkMajorBottomCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the last tickmark and "filler" tickmarks when they are shown at the bottom.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkLastBottomCssClass</b> is applied to the last tickmark and "filler"
		/// tickmarks when they are shown at the bottom, that is, when the
		/// <see cref="P:WebSlider.TickmarksPlacement" /> property is set to <b>Bottom</b> or
		/// <b>Both</b>.
		/// </para>
		/// </remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastBottomCssClass")]
		[DefaultValue("")]
		public string TickmarkLastBottomCssClass
		{
			get
			{
				return GetValue(TickmarkLastBottomCssClassID);
			}
			set
			{
				SetValue(TickmarkLastBottomCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the minor tickmarks when they are shown on the left.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkMinorLeftCssClass</b> is applied to the minor tickmarks when
		/// they are shown on the left, that is, when the <see cref="P:WebSlider.TickmarksPlacement" />
		/// property is set to <b>Left</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorLeftCssClass")]
		public string TickmarkMinorLeftCssClass
		{
			get
			{
				return GetValue(TickmarkMinorLeftCssClassID);
			}
			set
			{
				SetValue(TickmarkMinorLeftCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the major tickmarks when they are shown on the left.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkMajorLeftCssClass</b> is applied to the major tickmarks when
		/// they are shown on the left, that is, when the <see cref="P:WebSlider.TickmarksPlacement" />
		/// property is set to <b>Left</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorLeftCssClass")]
		public string TickmarkMajorLeftCssClass
		{
			get
			{
				return GetValue(TickmarkMajorLeftCssClassID);
			}
			set
			{
				SetValue(TickmarkMajorLeftCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the last tickmark and "filler" tickmarks when they are shown on the left.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkLastLeftCssClass</b> is applied to the last tickmarks and
		/// the "filler" tickmarks when they are shown on the left, that is, when the
		/// <see cref="P:WebSlider.TickmarksPlacement" /> property is set to <b>Left</b>
		/// or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastLeftCssClass")]
		public string TickmarkLastLeftCssClass
		{
			get
			{
				return GetValue(TickmarkLastLeftCssClassID);
			}
			set
			{
				SetValue(TickmarkLastLeftCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the minor tickmarks when they are shown at the right.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkMinorRightCssClass</b> is applied to the minor tickmarks when
		/// they are shown at the right, that is, when the <see cref="P:WebSlider.TickmarksPlacement" />
		/// property is set to <b>Right</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMinorRightCssClass")]
		public string TickmarkMinorRightCssClass
		{
			get
			{
				return GetValue(TickmarkMinorRightCssClassID);
			}
			set
			{
				SetValue(TickmarkMinorRightCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the major tickmarks when they are shown at the right.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkMajorRightCssClass</b> is applied to the major tickmarks when
		/// they are shown at the right, that is, when the <see cref="P:WebSlider.TickmarksPlacement" />
		/// property is set to <b>Right</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkMajorRightCssClass")]
		public string TickmarkMajorRightCssClass
		{
			get
			{
				return GetValue(TickmarkMajorRightCssClassID);
			}
			set
			{
				SetValue(TickmarkMajorRightCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the last tickmarks and "filler" tickmarks when they are shown at the right.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarkLastRightCssClass</b> is applied to the last tickmark and "filler"
		/// tickmarks when they are shown at the right, that is, when the
		/// <see cref="P:WebSlider.TickmarksPlacement" /> property is set to <b>Right</b> or
		/// <b>Both</b>.
		/// </para>
		/// </remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarkLastRightCssClass")]
		[DefaultValue("")]
		public string TickmarkLastRightCssClass
		{
			get
			{
				return GetValue(TickmarkLastRightCssClassID);
			}
			set
			{
				SetValue(TickmarkLastRightCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the labels when they are shown at the top.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>LabelTopCssClass</b> is applied to the labels when they are shown at
		/// the top, that is, when the <see cref="P:WebSlider.LabelPlacement" /> property is
		/// set to <b>Top</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelTopCssClass")]
		[NotifyParentProperty(true)]
		public string LabelTopCssClass
		{
			get
			{
				return GetValue(LabelTopCssClassID);
			}
			set
			{
				SetValue(LabelTopCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the labels when they are shown at the bottom.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>LabelBottomCssClass</b> is applied to the labels when they are shown at
		/// the bottom, that is, when the <see cref="P:WebSlider.LabelPlacement" /> property
		/// is set to <b>Bottom</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelBottomCssClass")]
		[NotifyParentProperty(true)]
		public string LabelBottomCssClass
		{
			get
			{
				return GetValue(LabelBottomCssClassID);
			}
			set
			{
				SetValue(LabelBottomCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the "edge" labels when they are shown horizontally.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>LabelEdgeHorizCssClass</b> is applied to the labels representing the edge
		/// values of the slider, i.e. <see cref="P:WebSlider.MinValueAsString" /> and
		/// <see cref="P:WebSlider.MaxValueAsString" />, that are shown horizontally,
		/// that is, when the <see cref="P:WebSlider.LabelPlacement" /> property is
		/// set to <b>Top</b>, <b>Both</b>, or <b>Bottom</b>, and the slider itself
		/// is horizontal.
		/// </para>
		/// </remarks>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelEdgeHorizCssClass")]
		[DefaultValue("")]
		public string LabelEdgeHorizCssClass
		{
			get
			{
				return GetValue(LabelEdgeHorizCssClassID);
			}
			set
			{
				SetValue(LabelEdgeHorizCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the labels when they are shown on the left.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>LabelLeftCssClass</b> is applied to the the labels when they are shown at
		/// the left, that is, when the <see cref="P:WebSlider.LabelPlacement" /> property is
		/// set to <b>Left</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelLeftCssClass")]
		[NotifyParentProperty(true)]
		public string LabelLeftCssClass
		{
			get
			{
				return GetValue(LabelLeftCssClassID);
			}
			set
			{
				SetValue(LabelLeftCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the labels when they are shown at the right.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>LabelRightCssClass</b> is applied to the labels when they are shown at
		/// the right, that is, when the <see cref="P:WebSlider.LabelPlacement" /> property
		/// is set to <b>Right</b> or <b>Both</b>.
		/// </para>
		/// </remarks>
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelRightCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string LabelRightCssClass
		{
			get
			{
				return GetValue(LabelRightCssClassID);
			}
			set
			{
				SetValue(LabelRightCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the "edge" labels when they are shown vertically.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>LabelEdgeVertCssClass</b> is applied to the labels representing the edge
		/// values of the slider, i.e. <see cref="P:WebSlider.MinValueAsString" /> and
		/// <see cref="P:WebSlider.MaxValueAsString" />, that are shown vertically,
		/// that is, when the <see cref="P:WebSlider.LabelPlacement" /> property is
		/// set to <b>Top</b>, <b>Both</b>, or <b>Bottom</b>, and the slider itself
		/// is vertical.
		/// </para>
		/// </remarks>
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelEdgeVertCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string LabelEdgeVertCssClass
		{
			get
			{
				return GetValue(LabelEdgeVertCssClassID);
			}
			set
			{
				SetValue(LabelEdgeVertCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the labels holder.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>LabelsHolderCssClass</b> is applied to the parent element of the
		/// slider's labels. This corresponds to the <see cref="P:WebSlider.LabelPlacement" />
		/// property and not the <see cref="P:WebSlider.Orientation" /> property of the
		/// slider, i.e. it specifies the location at which the labels appear.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelsHolderCssClass")]
		public string LabelsHolderCssClass
		{
			get
			{
				return GetValue(LabelsHolderCssClassID);
			}
			set
			{
				SetValue(LabelsHolderCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the first label, which exists at <see cref="P:WebSlider.MinValueAsString" />.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelFirstCssClass")]
		public string LabelFirstCssClass
		{
			get
			{
				return GetValue(LabelFirstCssClassID);
			}
			set
			{
				SetValue(LabelFirstCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the last label, which exists at <see cref="P:WebSlider.MaxValueAsString" />.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_LabelLastCssClass")]
		public string LabelLastCssClass
		{
			get
			{
				return GetValue(LabelLastCssClassID);
			}
			set
			{
				SetValue(LabelLastCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the tickmarks holder when they are shown at the top.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarksHolderTopCssClass</b> is applied to the parent element of the
		/// slider's tickmarks when they are shown at the top, that is, when the
		/// <see cref="P:WebSlider.TickmarksPlacement" /> property is set to <b>Top</b>
		/// or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderTopCssClass")]
		[NotifyParentProperty(true)]
		public string TickmarksHolderTopCssClass
		{
			get
			{
				return GetValue(TickmarksHolderTopCssClassID);
			}
			set
			{
				SetValue(TickmarksHolderTopCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the tickmarks holder when they are shown at the bottom.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarksHolderBottomCssClass</b> is applied to the parent element of the
		/// slider's tickmarks when they are shown at the bottom, that is, when the
		/// <see cref="P:WebSlider.TickmarksPlacement" /> property is set to <b>Bottom</b>
		/// or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderBottomCssClass")]
		public string TickmarksHolderBottomCssClass
		{
			get
			{
				return GetValue(TickmarksHolderBottomCssClassID);
			}
			set
			{
				SetValue(TickmarksHolderBottomCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the tickmarks holder when they are shown at the left.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarksHolderLeftCssClass</b> is applied to the parent element of the
		/// slider's tickmarks when they are shown at the left, that is, when the
		/// <see cref="P:WebSlider.TickmarksPlacement" /> property is set to <b>Left</b>
		/// or <b>Both</b>.
		/// </para>
		/// </remarks>
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderLeftCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string TickmarksHolderLeftCssClass
		{
			get
			{
				return GetValue(TickmarksHolderLeftCssClassID);
			}
			set
			{
				SetValue(TickmarksHolderLeftCssClassID, value);
			}
		}

		/// <summary>
		/// The CSS class applied to the tickmarks holder when they are shown at the right.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The <b>TickmarksHolderRightCssClass</b> is applied to the parent element of the
		/// slider's tickmarks when they are shown at the right, that is, when the
		/// <see cref="P:WebSlider.TickmarksPlacement" /> property is set to <b>Right</b>
		/// or <b>Both</b>.
		/// </para>
		/// </remarks>
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderTickmarkCssClasses_P_TickmarksHolderRightCssClass")]
		public string TickmarksHolderRightCssClass
		{
			get
			{
				return GetValue(TickmarksHolderRightCssClassID);
			}
			set
			{
				SetValue(TickmarksHolderRightCssClassID, value);
			}
		}
		#endregion // Public properties

		#region Internal methods

		#region GetValue (internal)
		/// <summary>
		/// This method reads the value from the owner's state by key. Without an owner it always
		/// returns an empty string and never null, so callers can read .Length with no null check.
		/// </summary>
		internal string GetValue(string id)
		{
			if (_owner != null)
				return _owner.GetSubValue(id);

			return string.Empty;
		}
		#endregion // GetValue (internal)

		#region SetValue (internal)
		/// <summary>
		/// Without an owner the value is dropped silently, because there is no store to write it
		/// to.
		/// </summary>
		internal void SetValue(string id, string val)
		{
			if (_owner != null)
				_owner.SetSubValue(id, val);
		}
		#endregion // SetValue (internal)

		#endregion // Internal methods

		#region Public methods

		#region Reset
		/// <summary>
		/// Resets the CSS class properties to their default values.
		/// </summary>
		public void Reset()
		{
			// When the owner cannot hold data there is nothing to clear, so the method returns
			// without touching state.
			if (_owner == null || !_owner.IsDataPossible)
				return ;

			// Only keys that already hold a value are written, so resetting a set that is already
			// empty leaves the owner's state unchanged.
			for (int i = 0; i < NumberOfProps; i++)
			{
				// We should not dirty the control when resetting.
				if (GetValue("CS" + i).Length > 0)
					SetValue("CS" + i, string.Empty);
			}
		}
		#endregion //Reset

		#region IsEmpty
		/// <summary>
		/// Property that determines whether any of the properties have been set.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmpty
		{
			// This property is read by SliderTickmarks.ShouldSerializeCssClasses and
			// SliderTickmarks.IsEmpty, so it decides whether any class string is saved at all.
			get
			{
				if (_owner == null || !_owner.IsDataPossible)
					return true;

				// The loop stops at the first key with a non-empty value, so one class set
				// anywhere is enough to make the set non-empty.
				for (int i = 0; i < NumberOfProps; i++)
				{
					if (GetValue("CS" + i).Length > 0)
						return false;
				}

				return true;
			}
		}
		#endregion // IsEmpty

		#region ToString
		/// <summary>
		/// Returns the string for the object instance.
		/// </summary>
		public override string ToString()
		{
			// An empty set shows as blank in the property grid. Otherwise it shows a localized
			// "has data" marker rather than listing each class.
			if (this.IsEmpty)
				return string.Empty;

			// Localize this string too. It will be shown in the designer.
			string s = SR.GetString("LD_HasData");
			// If the localized resource is missing or empty, the fixed English text is used
			// instead.
			if (s != null && s.Length != 0) return s;
			return "(Has Data)";
		}
		#endregion // ToString
		#endregion // Public methods
	}
}
