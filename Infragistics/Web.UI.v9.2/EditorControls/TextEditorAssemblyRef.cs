/*
 * Collects internal string constants: the full type names of the seven editor controls and two
 * manifest resource names for the igTextEditor.js client script.
 */
namespace Infragistics.Web.UI.EditorControls
{
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.ComponentModel.Design;

    using Infragistics.Web.UI;
    using Infragistics.Web.UI.Layout;
    using Infragistics.Web.UI.EditorControls.Design;
    using Infragistics.Web.UI.Framework;
#pragma warning disable 1591
    internal class TextEditorAssemblyRef
    {
        /// <summary>
        /// Each name places the control directly under Infragistics.Web.UI, not under this
        /// EditorControls namespace.
        /// </summary>
        internal const string TextEditorTypeName = "Infragistics.Web.UI.WebTextEditor";
        internal const string MaskEditorTypeName = "Infragistics.Web.UI.WebMaskEditor";
        internal const string DateTimeEditorTypeName = "Infragistics.Web.UI.WebDateTimeEditor";
        internal const string NumericEditorTypeName = "Infragistics.Web.UI.WebNumericEditor";
        internal const string CurrencyEditorTypeName = "Infragistics.Web.UI.WebCurrencyEditor";
        internal const string PercentEditorTypeName = "Infragistics.Web.UI.WebPercentEditor";
        internal const string DatePickerTypeName = "Infragistics.Web.UI.WebDatePicker";

        /// <summary>
        /// Resource names run namespace, then folder path, then file name; the two names differ
        /// only in the folder segment after WebTextEditor.
        /// </summary>
        internal const string TextEditorBehavior = "Infragistics.Web.UI.EditorControls.WebTextEditor.js.igTextEditor.js";
        internal const string TextEditorBehavior_release = "Infragistics.Web.UI.EditorControls.WebTextEditor.js_obf.igTextEditor.js";
    }
#pragma warning restore 1591
}
