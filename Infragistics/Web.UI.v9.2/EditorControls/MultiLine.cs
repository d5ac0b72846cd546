namespace Infragistics.Web.UI.EditorControls
{
    using System.ComponentModel;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using Infragistics.Web.UI;
    using Infragistics.Web.UI.Layout;
    using Infragistics.Web.UI.EditorControls.Design;

    using Infragistics.Web.UI.Framework;
	using System.ComponentModel.Design;

    /// <summary>
    /// A class that describes the multiline mode behavior when the input area is formed by using a &lt;textarea&gt; element.
    /// </summary>
    public class MultiLine : ObjectBase
    {

        /// <summary>
        /// Single-letter keys for the view-state values; changing a key drops values that were
        /// already stored under the old one.
        /// </summary>
        private const string ColumnsID = "A";
        private const string RowsID = "B";
        private const string WrapID = "C";
        private const string OverflowID = "D";

        internal MultiLine(bool trackViewState) :
            base(trackViewState)
        { }

        /// <summary>
        /// Gets / sets the overflow attribute of the multi-line control. If <see cref="MultiLine.Wrap">Wrap</see> is set to false Overflow behaves like the overflow attribute:  Auto means horizontal scroll-bar will appear in the input region only when needed when Wrap=false. 
        /// </summary>
        [LocalizedDescription("LD_TextEditor_MultiLine_Overflow")]
        [DefaultValue(ContentOverflow.Auto)]
        [NotifyParentProperty(true)]
        public ContentOverflow Overflow
        {
            get
            {
                // A default of 1 is assumed to be ContentOverflow.Auto, matching DefaultValue; if
                // the enum changes, this literal must change with it.
                return (ContentOverflow)this.GetValue<int>(OverflowID, 1);

            }
            set
            {
                this.SetValue(OverflowID, (int)value);
            }
        }


        /// <summary>
        /// Gets / sets the number of rows (when the editor is in multi-line mode). 
        /// </summary>
        [DefaultValue(2)]
        [LocalizedDescription("LD_TextEditor_MultiLine_Rows")]
        [NotifyParentProperty(true)]
        public int Rows
        {
            get
            {
                return this.GetValue<int>(RowsID, 2);

            }
            set
            {
                this.SetValue(RowsID, value);
            }
        }


        /// <summary>
        /// Gets / sets the number of columns (when the editor is in multi-line mode). 
        /// </summary>
        [LocalizedDescription("LD_TextEditor_MultiLine_Columns")]
        [DefaultValue(20)]
        [NotifyParentProperty(true)]
        public int Columns
        {
            get
            {
                return this.GetValue<int>(ColumnsID, 20);

            }
            set
            {
                this.SetValue(ColumnsID, value);
            }
        }

        /// <summary>
        /// Gets / sets whether the text in the editor control is wrapped. 
        /// </summary>
        [LocalizedDescription("LD_TextEditor_MultiLine_Wrap")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        public bool Wrap
        {
            get
            {
                return this.GetValue<bool>(WrapID, true);
            }
            set
            {
                this.SetValue(WrapID, value);
            }
        }

        /// <summary>
        /// Returns a text description of the current state of the object
        /// </summary>
        public override string ToString()
        {
            // The localized text returned for a non-empty object may be null if the resource is
            // missing, since there is no fallback here.
            if (this.IsEmpty)
                return string.Empty;

            return SR.GetString("LD_HasData");
        }

        /// <summary>
        /// True if the obvious properties have null/default values
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                if (this.IsDataPossible == false)
                    return true;

                // The literal defaults here must match those in the getters and DefaultValue
                // attributes, or a non-default object would be reported as empty.
                return this.Wrap == true &&
                        this.Columns == 20 &&
                        this.Rows == 2 &&
                        this.Overflow == ContentOverflow.Auto;
            }
        }

  
    }
}
