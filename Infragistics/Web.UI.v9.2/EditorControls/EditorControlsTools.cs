using System; 
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;

using Infragistics.Web.UI.Framework;



namespace Infragistics.Web.UI.EditorControls
{
    #region SliderValueLabelLocation
    /// <summary>
    /// Determines the position of the <see cref="SliderValueLabel"/> associated with the <see cref="SliderHandle"/> control.
    /// </summary>
    public enum SliderValueLabelLocation
    {
        /// <summary>
        /// Indicates that the SliderValueLabel will not be shown.
        /// </summary>
        Hidden,

        /// <summary>
        /// Indicates that the SliderValueLabel will appear directly below the handle.
        /// </summary>
        BelowHandle,

        /// <summary>
        /// Indicates that the SliderValueLabel will "float" next to the handle.
        /// <para class="note"><b>NOTE:</b> When this option is set the 
        /// <see cref="SliderValueLabel.FloatCssClass"/> and <see cref="SliderValueLabel.FloatHoverCssClass"/> 
        /// will determine the look and feel of the SliderValueLabel.</para>
        /// </summary>
        FloatNearHandle
    }
    #endregion // SliderValueLabelLocation


    #region Classes

    #region SliderValueLabel
    public class SliderValueLabel : ObjectBase
    {
        #region Private Consts

        /// <summary>
        /// These single-letter keys name the stored values. Each property must keep its own
        /// distinct key, since two properties sharing one key would overwrite each other.
        /// </summary>
        private const string CssClassID = "A";
        private const string FormatID = "B";
        private const string LocationID = "C";
        private const string FloatHoverCssClassID = "D";
        private const string FloatCssClassID = "E";

        /// <summary>
        /// This must stay equal to the DefaultValue attribute on Location and to the Hidden
        /// comparison in IsEmpty, or a default label would report itself as non-empty.
        /// </summary>
        private const SliderValueLabelLocation DefaultLocation = SliderValueLabelLocation.Hidden;
        #endregion //Private Consts

        #region Constructor

        /// <summary>
        /// Only code in this assembly can create a label. The flag is passed straight to the base
        /// class.
        /// </summary>
        internal SliderValueLabel(bool trackViewState)
            : base(trackViewState)
        {
        }
        #endregion //Constructor

        #region Properties

        #region Public

        /// <summary>
        /// Gets/sets the CSS class to apply to this label.
        /// </summary>
        /// <seealso cref="Format"/>
        /// <seealso cref="Location"/>
        /// <seealso cref="FloatHoverCssClass"/>
        /// <seealso cref="FloatCssClass"/>
        /// <seealso cref="SliderValueLabel Class"/>
        [DefaultValue( "" ), LocalizedDescription( "LD_SliderValueLabel_P_CssClass" )]
        [NotifyParentProperty( true )]
        public string CssClass
        {
            // An unset class reads as an empty string rather than null, which lets IsEmpty check
            // Length without a null test.
            get { return GetValue( CssClassID, string.Empty ); }
            set { SetValue( CssClassID, value ); }
        }

        /// <summary>
        /// Returns or sets a string that is used to determine the look and feel of the slider value label when the 
        /// <see cref="Location"/> property is set retured to <see cref="SliderValueLabelLocation.FloatNearHandle"/>
        /// </summary>
        /// <seealso cref="Format"/>
        /// <seealso cref="Location"/>
        /// <seealso cref="FloatHoverCssClass"/>
        /// <seealso cref="CssClass"/>
        /// <seealso cref="SliderValueLabel Class"/>
        [LocalizedDescription( "LD_SliderValueLabel_P_FloatCssClass" )]
        [NotifyParentProperty( true )]
        [DefaultValue( "" )]
        public string FloatCssClass
        {
            // This class only describes the look of the label when Location is FloatNearHandle.
            get { return GetValue( FloatCssClassID, string.Empty ); }
            set { SetValue( FloatCssClassID, value ); }
        }

        /// <summary>
        /// Returns or sets a string that is used to determine the look and feel of the slider value label when 
        /// the  when the <see cref="Location"/> property is set retured to one of the values that 
        /// is used to float the slider value label near the handle and the handle is hovered
        /// </summary>
        /// <seealso cref="Format"/>
        /// <seealso cref="Location"/>
        /// <seealso cref="FloatCssClass"/>
        /// <seealso cref="CssClass"/>
        /// <seealso cref="SliderValueLabel Class"/>
        [NotifyParentProperty( true )]
        [LocalizedDescription( "LD_SliderValueLabel_P_FloatHoverCssClass" )]
        [DefaultValue( "" )]
        public string FloatHoverCssClass
        {
            // This class only describes the look of the label when it floats near the handle and
            // the handle is hovered.
            get { return GetValue( FloatHoverCssClassID, string.Empty ); }
            set { SetValue( FloatHoverCssClassID, value ); }
        }

        /// <summary>
        /// Gets/sets the format to use when showning the value of the slider.
        /// This is equivalent to calling the value's ToString(Format).
        /// </summary>
        /// <seealso cref="String.Format"/>
        /// <seealso cref="Location"/>
        /// <seealso cref="FloatHoverCssClass"/>
        /// <seealso cref="FloatCssClass"/>
        /// <seealso cref="CssClass"/>
        /// <seealso cref="SliderValueLabel Class"/>
        [DefaultValue( "" )]
        [Localizable( true )]
        [LocalizedDescription( "LD_SliderValueLabel_P_Format" )]
        [NotifyParentProperty( true )]
        public string Format
        {
            // An unset format reads as an empty string, matching the DefaultValue attribute.
            get { return GetValue( FormatID, string.Empty ); }
            set { SetValue( FormatID, value ); }
        }

        /// <summary>
        /// Gets/sets a value used to determine how the the handle label will be displayed in relation to the Slider's Handle(s).
        /// <para class="note"><b>Note:</b> This property has no effect if the 
        /// <see cref="SliderHandle.EnableAdvancedRendering"/> proeprty is set to false.</para>
        /// </summary>        
        /// <seealso cref="Format"/>
        /// <seealso cref="FloatHoverCssClass"/>
        /// <seealso cref="FloatCssClass"/>
        /// <seealso cref="CssClass"/>
        /// <seealso cref="SliderValueLabel Class"/>
        /// <seealso cref="SliderValueLabelLocation"/>
        [LocalizedDescription( "LD_SliderValueLabel_P_Location" )]
        [DefaultValue( SliderValueLabelLocation.Hidden )]
        [NotifyParentProperty( true )]
        public SliderValueLabelLocation Location
        {
            // Location is stored as an int, so the getter casts back to the enum. An int that
            // matches no named member still casts without error and yields an unnamed enum value.
            get { return (SliderValueLabelLocation) GetValue( LocationID, (int) DefaultLocation ); }
            // The setter stores the int form, which must stay matched by the int-to-enum cast in
            // the getter.
            set { SetValue( LocationID, (int) value ); }
        }
        #endregion //Public

        #region Base Overrides

        /// <summary>
        /// Gets whether all properties are at their default value.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // When IsDataPossible is false the label reports empty without reading any
                // property, so ToString then returns an empty string.
                if ( false == IsDataPossible )
                    return true;

                // A label is treated as empty when its CssClass, Format and FloatHoverCssClass are
                // all zero-length and Location is Hidden, so setting Location back to Hidden with
                // no strings set makes it empty again.
                return this.CssClass.Length == 0 &&
                       this.Format.Length == 0 &&
                       this.FloatHoverCssClass.Length == 0 &&
                       this.Location == SliderValueLabelLocation.Hidden;
            }
        }
        #endregion //Base Overrides

        #endregion //Properties	

        #region Base override - ToString

        /// <summary>
        /// Returns a string representation of this object when not <see cref="IsEmpty"/>.
        /// </summary>
        public override string ToString()
        {
            // An empty label returns an empty string rather than a placeholder.
            if ( this.IsEmpty )
                return string.Empty;

            // A null or zero-length localized string falls through to the built-in "(Has Data)"
            // text, so ToString never returns an empty string for a label that has data.
            string hasData = SR.GetString( "LD_HasData" );

            if ( hasData != null && hasData.Length > 0 )
                return hasData;

            return "(Has Data)";
        }

        #endregion //Base override - ToString
    }


    #endregion // SliderValueLabel
    #endregion //Classes

}
