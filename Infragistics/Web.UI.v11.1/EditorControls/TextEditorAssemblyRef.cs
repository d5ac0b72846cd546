/*
 * Gathers, as internal constants, the client-side type names of the editor controls and the names
 * of the script file and resource folder they use.
 */
namespace Infragistics.Web.UI.EditorControls
{
    internal class TextEditorAssemblyRef
    {
        internal const string TextEditorTypeName = "Infragistics.Web.UI.WebTextEditor";
        internal const string MaskEditorTypeName = "Infragistics.Web.UI.WebMaskEditor";
        internal const string DateTimeEditorTypeName = "Infragistics.Web.UI.WebDateTimeEditor";
        internal const string NumericEditorTypeName = "Infragistics.Web.UI.WebNumericEditor";
        internal const string CurrencyEditorTypeName = "Infragistics.Web.UI.WebCurrencyEditor";
        internal const string PercentEditorTypeName = "Infragistics.Web.UI.WebPercentEditor";
        internal const string DatePickerTypeName = "Infragistics.Web.UI.WebDatePicker";
        internal const string TextEditorBehavior = "igTextEditor.js";
        /// <summary>
        /// The two folder constants differ only by the suffix on the _release variant; this class
        /// does not choose between them.
        /// </summary>
        internal const string TextEditorFolder = "Infragistics.Web.UI.EditorControls.WebTextEditor.js";
        internal const string TextEditorFolder_release = "Infragistics.Web.UI.EditorControls.WebTextEditor.js_obf";
    }
}
