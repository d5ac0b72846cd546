using System.ComponentModel;
using System.Text;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
    /// Defines the text label displayed in the slider.
    /// </summary>
    public class SliderValueLabel : ObjectBase
    {
        #region Constructor
        /// <summary>
        /// The flag is passed straight to the base class, which decides whether changes are tracked
        /// for saving.
        /// </summary>
        internal SliderValueLabel(bool trackViewState) : base(trackViewState) { }
        #endregion Constructor

        #region State Fields ID
        /// <summary>
        /// These one-letter keys name the entries in saved state; changing or reusing one breaks
        /// reading back state saved under the old key.
        /// </summary>
        private const string CssClassID = "A";
        private const string FormatID = "B";
        private const string LocationID = "C";
        private const string FloatHoverCssClassID = "D";
        private const string FloatCssClassID = "E";
        #endregion State Fields ID

        /// <summary>
        /// Indicates the CSS class to apply to the label.
        /// </summary>
        [LocalizedDescription("LD_SliderValueLabel_P_CssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string CssClass
        {
            get
            {
                // Unset values read as the empty string rather than null, which is what IsEmpty's
                // Length checks depend on.
                return GetValue<string>(CssClassID, string.Empty);
            }
            set
            {
                SetValue(CssClassID, value);
            }
        }

        /// <summary>
        /// Indicates the CSS class to apply to the "floating" label.
        /// </summary>
        [LocalizedDescription("LD_SliderValueLabel_P_FloatCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string FloatCssClass
        {
            get
            {
                return GetValue<string>(FloatCssClassID, string.Empty);
            }
            set
            {
                SetValue(FloatCssClassID, value);
            }
        }

        /// <summary>
        /// Indicates the CSS class to apply when the user hovers over the "float" label.
        /// </summary>
        [LocalizedDescription("LD_SliderValueLabel_P_FloatHoverCssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string FloatHoverCssClass
        {
            get
            {
                return GetValue<string>(FloatHoverCssClassID, string.Empty);
            }
            set
            {
                SetValue(FloatHoverCssClassID, value);
            }
        }

        /// <summary>
        /// Indicates the format of the value label. Use 'X' to indicate where the value of the slider should be located.
        /// </summary>
        [Localizable(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderValueLabel_P_Format")]
        [DefaultValue("")]
        public string Format
        {
            get
            {
                return GetValue<string>(FormatID, string.Empty);
            }
            set
            {
                SetValue(FormatID, value);
            }
        }

        /// <summary>
        /// Indicates where the value should be placed on the slider handle.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_SliderValueLabel_P_Location")]
        [DefaultValue(SliderValueLabelLocation.Hidden)]
        public SliderValueLabelLocation Location
        {
            get
            {
                // Stored as an int under key "C"; an unset key reads back as 0, so this cast
                // relies on Hidden having the value 0 to match DefaultValue and DefaultLocation.
                return (SliderValueLabelLocation)GetValue<int>(LocationID, 0);
            }
            set
            {
                // The enum is saved as its int value, so reordering or renumbering
                // SliderValueLabelLocation changes how saved state reads back.
                SetValue(LocationID, (int)value);
            }
        }

        private const SliderValueLabelLocation DefaultLocation = SliderValueLabelLocation.Hidden;
        

        #region Base class overrides

        /// <summary>
        /// Returns if this instance of save state container object contains any data that needs to be saved in view state. 
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // When no data can be held yet, the object is empty without reading any property.
                if (!IsDataPossible)
                {
                    return true;
                }
                else
                {
                    // Empty only while every property still holds its default: all four strings
                    // have zero length and Location is Hidden. Setting a class back to "" counts
                    // as empty again.
                    return CssClass.Length == 0
                        && Format.Length == 0
                        && FloatHoverCssClass.Length == 0
                        && FloatCssClass.Length == 0
                        && Location == SliderValueLabelLocation.Hidden;
                }
            }
        }

        /// <summary>
        /// Returns the string representation. 
        /// </summary>
        /// <returns>The string representation of this class.</returns>
        public override string ToString()
        {
            // An empty label shows as an empty string, so the property grid only shows text when
            // something has been set.
            if (IsEmpty)
            {
                return string.Empty;
            }
            else
            {
                // Falls back to the fixed "(Has Data)" text when the resource lookup yields null
                // or an empty string.
                string sHasData = SR.GetString("LD_HasData");
                if (sHasData != null && sHasData.Length > 0)
                    return sHasData;
                else
                    return "(Has Data)"; //"Has Data" is not a string that needs localizing
            }
        }
        #endregion Base class overrides
    }
}
