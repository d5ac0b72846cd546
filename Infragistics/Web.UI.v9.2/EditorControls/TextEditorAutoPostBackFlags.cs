namespace Infragistics.Web.UI.EditorControls
{
    using System.ComponentModel;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    using Infragistics.Web.UI;
    using Infragistics.Web.UI.Layout;
    using Infragistics.Web.UI.EditorControls.Design;
    using Infragistics.Web.UI.Framework;
    using System.ComponentModel.Design;

    /// <summary>
    /// Represents automatic posting back flags for specific client events.
    /// </summary>
    public class TextEditorAutoPostBackFlags : ObjectBase
    {
        /// <summary>
        /// The key for the ValueChanged property.
        /// </summary>
        private const string ValueChangedID = "A";

        /// <summary>
        /// The key for the EnterKeyDown property.
        /// </summary>
        private const string EnterKeyDownID = "B";

        /// <summary>
        /// The key for the CustomButtonClick property.
        /// </summary>
        private const string CustomButtonClickID = "C";

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="TextEditorAutoPostBackFlags"/>.
        /// </summary>
        public TextEditorAutoPostBackFlags(bool trackViewState)
            : base(trackViewState)
        {
        }
        #endregion

        #region public properties

        #region ValueChanged

        /// <summary>
        /// Gets / sets whether the event ValueChanged be automatically posted back.
        /// </summary>
        [LocalizedDescription("LD_TextEditorAutoPostBackFlags_ValueChanged")]
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag ValueChanged
        {
            get
            {
                // Enum values are stored as int; an unset key reads back as Off.
                return (AutoPostBackFlag)this.GetValue<int>(ValueChangedID, (int)AutoPostBackFlag.Off);

            }
            set
            {
                this.SetValue(ValueChangedID, (int)value);
            }
        }
        #endregion //ValueChanged

        #region EnterKeyDown

        /// <summary>
        /// Describes AutoPostBack from the ENTER key down.
        /// </summary>
        [LocalizedDescription("LD_TextEditorAutoPostBackFlags_EnterKey")]
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag EnterKeyDown
        {
            get
            {
                return (AutoPostBackFlag)this.GetValue<int>(EnterKeyDownID, (int)AutoPostBackFlag.Off);
            }
            set
            {
                this.SetValue(EnterKeyDownID, (int)value);
            }
        }

        #endregion //EnterKeyDown

		#region CustomButtonClick

        /// <summary>
        /// Gets / Sets whether a PostBack event will be trigerred when a CustomButton is clicked.
        /// </summary>
        [LocalizedDescription("LD_TextEditorAutoPostBackFlags_CustomButton")]
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        public AutoPostBackFlag CustomButtonClick
        {
            get
            {
                return (AutoPostBackFlag)this.GetValue<int>(CustomButtonClickID, (int)AutoPostBackFlag.Off);
            }
            set
            {
                this.SetValue(CustomButtonClickID, (int)value);
            }
        }
        #endregion //CustomButtonClick

       
        /// <summary>
        /// True if all of the properties that are also public are set to <em>null</em>
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // Empty means every flag is Off, which matches each property's default.
                return this.ValueChanged == AutoPostBackFlag.Off &&
                    this.EnterKeyDown == AutoPostBackFlag.Off &&
                    this.CustomButtonClick == AutoPostBackFlag.Off;


            }
        }

        /// <summary>
        /// Returns a text description of the current state of the object
        /// </summary>
        public override string ToString()
        {
            if (this.IsEmpty)
                return string.Empty;

            return SR.GetString("LD_HasData");
        }
        #endregion //properties
    }
}
