using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Design;

namespace Infragistics.Web.UI.GridControls
{
	#region WebMaskEditProvider
	///
	/// <summary>
	/// WebMaskEditProvider has been obsolete.  Please use MaskEditorProvider instead.
	/// A Provider for WebMaskEdit in the WebDataGrid row editing.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// The Provider has properties that allow you to configure the look and format of the mask.
	/// Custom behavior can be implemented if you handle the editor's client value change events.
	/// </p>
	/// </remarks>
    [System.Obsolete("This class is obsolete. Use the MaskEditorProvider instead.")]
    public class WebMaskEditProvider : WebDataInputProviderBase
	{
		/// <summary>
		/// Initializes a new instance of the WebMaskEditProvider class.
		/// </summary>
		/// <remarks>
		/// <p class="body">This constructor allows the default Provider ID to be used.</p>
		/// </remarks>
		public WebMaskEditProvider()
		{
			// just leave the ID to be the default editor ID
		}

		/// <summary>
		/// Initializes a new instance of the WebMaskEditProvider class.
		/// </summary>
		/// <param name="id">A unique identifier to use for the Provider.</param>
		/// <remarks>
		/// <p class="body">This constructor allows a specific Provider ID to be specified (e.g. when in a collection).</p>
		/// </remarks>
		public WebMaskEditProvider(string id)
		{
			// A null or empty id is ignored, so the default ID stays in place.
			if (null != id && id.Length > 0)
				this.ID = id;
		}

        #region Private Members

        /// <summary>
        /// The default is twelve positions of C, meaning alphanumeric or space. It also serves as
        /// DefaultValue, so the two cannot drift apart.
        /// </summary>
        private const string DefInputMask = "CCCCCCCCCCCC";
        #endregion //Private Members

        #region WebDataInputProviderBase Implementations

        /// <summary>
		/// Returns a value indicating whether the given type can be edited. 
		/// </summary>
		/// <param name="t">The <see cref="System.Type"/> used to determine if the Provider can edit cells of this type.</param>
		/// <remarks>
		/// <p class="body">
		/// Derived Editor Types that support only a certain type should override this
		/// method to indicate whether they can edit a given type. This method is called
		/// repeatedly until a matching type is found.
		/// </p>
		/// <p class="body">
		/// A reference to the System.Reflection.MethodBase namespace will be required.
		/// </p>
		/// <p class="body">
		/// Example:
		/// </p>
		/// <p class="body">
		/// <B>[Visual Basic]</B>
		/// </p>
		/// <code>
		/// 'Calling Editor Types can check for multiple types:
		/// Protected Overloads Overrides Function CanEditType(ByVal t As Type) As Boolean
		/// 	If (t.UnderlyingSystemType = GetType(System.DateTime)) Then
		/// 		Return True
		/// 
		/// 	ElseIf (t.UnderlyingSystemType = GetType(System.String)) Then
		/// 		Return True
		/// 
		/// 	Else
		/// 		Return False
		/// 	End If
		/// End Function 'IsTypeEditable
		/// </code>
		/// <p class="body">
		/// <B>[C#]</B>
		/// </p>
		/// <code>
		/// //Calling Editor Types can check for multiple types:
		/// protected override bool CanEditType( Type t )
		/// {
		/// 	if( t.UnderlyingSystemType == typeof( System.DateTime ) )
		/// 		return true;
		/// 	else if( t.UnderlyingSystemType == typeof( System.String ) )
		/// 		return true;
		/// 	else
		/// 		return false;
		/// } //IsTypeEditable
		/// </code>
		/// </remarks>
		protected override bool CanEditType(Type t)
		{
			string typeName = t.FullName;
			// This is an exact name match, so only System.String columns are accepted.
			if (typeName == "System.String")
				return true;

			return false;
		}

        /// <summary>
        /// Returns the Name of the WebDataInput editor.
        /// </summary>
        public override string Name
		{
			get
			{
				return "WebMaskEdit";
			}
        }

        #endregion // WebDataInputProviderBase Implementations

        #region Properties

        #region InputMask

        /// <summary>
		/// Gets or sets the string used to format the editor value.
		/// </summary>
		/// <value>
		/// <p class="body">
		/// Should be a valid mask string.
		/// </p>
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// Mask is a string consisting of mask characters which defines different formatting rules.
		/// </p>
		/// <p class="label">Mask characters</p>
		/// <table class="keyword">
		/// <thead valign="bottom">
		/// <tr><th valign="middle" colspan="2"><p class="body">
		///         <i>Mask character</i>
		///         <p class="note">* Case Sensitive</p>
		///     </p>
		/// </th><th valign="middle" colspan="1"><p class="body">
		///         <i>Validation Criteria</i>
		///     </p>
		/// </th><th valign="middle" colspan="1"><p class="body">
		///         <i>Value After Validation</i>
		///     </p>
		/// </th></tr>
		/// </thead>
		/// <tr valign="TOP">
		/// <td valign="middle">
		/// <p class="body" align="middle">X</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">
		///             <i>Editable Character Positions</i>
		///         </p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is any character</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x</p>
		/// </td>
		/// </tr>
		/// <tr valign="TOP">
		/// <tr valign="TOP">
		/// <td class="style1">
		/// <p class="body" align="middle">;</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">
		///             <i>Override/Ignore Character</i>
		///         </p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is any character</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x</p>
		/// </td>
		/// </tr>
		/// <tr valign="TOP">
		/// <td valign="middle">
		/// <p class="body" align="middle">9</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">
		///             <i>Required Decimal Digit</i>
		///         </p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is in [0-9]</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x</p>
		/// </td>
		/// </tr>
		/// <tr valign="TOP">
		/// <td valign="middle">
		/// <p class="body" align="middle">#</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">
		///             <i>Optional Decimal Digit</i>
		///         </p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is either [0-9] or a space</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is a number value, 0-9</p>
		/// </td>
		/// </tr>
		/// <tr valign="TOP">
		/// <td valign="middle">
		/// <p class="body" align="middle">L</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">
		///             <i>Required Letter</i>
		///         </p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">is in [a-zA-Z]</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is a letter [a-zA-Z]</p>
		/// </td>
		/// </tr>
		/// <tr valign="TOP">
		/// <td valign="middle">
		/// <p class="body" align="middle">l</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">
		///             <i>Optional Letter</i>
		///         </p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is either [a-zA-Z] or a space</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is a letter, [a-zA-Z]</p>
		/// </td>
		/// </tr>
		/// <tr valign="TOP">
		/// <td valign="middle">
		/// <p class="body" align="middle">A</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">
		///             <i>Required Alphanumeric Characters</i>
		///         </p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">is in [0-9], [a-zA-Z], [!%,\'\"\\-\\*_&amp;%$+:/=?\\.{}&lt;&gt;\{\}\[\]]</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is either [0-9], [a-zA-Z] or 
		///             [!%,\'\"\\-\\*_&amp;%$+:/=?\\.{}&lt;&gt;\{\}\[\]]</p>
		/// </td>
		/// </tr>
		/// <tr valign="TOP">
		/// <td valign="middle">
		/// <p class="body" align="middle">C</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">
		///             <i>Alphanumeric Characters With Space</i>
		///         </p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">is in [0-9], [a-zA-Z], [!%,\'\"\\-\\*_&amp;%$+:/=?\\.{}&lt;&gt;\{\}\[\]] 
		///             or space</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is either [0-9], [a-zA-Z], [!%,\'\"\\-\\*_&amp;%$+:/=?\\.{}&lt;&gt;\{\}\[\]] 
		///             or space</p>
		/// </td>
		/// </tr>
		/// <tr valign="TOP">
		/// <td valign="middle">
		/// <p class="body" align="middle">&amp;</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">
		///             <i>Required Printable Characters</i>
		///         </p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is not a space or control character</p>
		/// </td>
		/// <td valign="middle" colspan="1"><p class="body">x is not a space or control character</p>
		/// </td>
		/// </tr>
		/// </table>
		/// <p class="body">Example:</p>
		/// <p class="body">
		/// <B>[Visual Basic]</B>
		/// </p>
		/// <code>
		/// #Region "Sample 1"
		/// declare WebMaskEdit
		/// &lt;ignav:WebMaskEdit id="WebMaskEdit1" runat="server"/>
		/// #End Region ' Sample 1
		/// 
		/// #Region "Sample 2"
		/// WebMaskEdit1.InputMask = "LC;Other Characters";
		/// #End Region ' Sample 2
		/// </code>
		/// <p class="body">
		/// <B>[C#]</B>
		/// </p>
		/// <code>
		/// #region Sample 1
		/// declare WebMaskEdit
		/// &lt;ignav:WebMaskEdit id="WebMaskEdit1" runat="server"/>
		/// #endregion Sample 1
		/// 
		/// #region Sample 2
		/// WebMaskEdit1.InputMask = "LC;Other Characters";
		/// #endregion Sample 2
		/// </code>
		/// </remarks>
		[NotifyParentProperty(true)]
		[DefaultValue(DefInputMask)]
		[LocalizedDescription("LD_WDG_WMEP_P_InputMask")]
		public string InputMask
		{
			get
			{
				object pair = this.GetEditorProp("InputMask");
				if (pair is string)
					return (string)pair;

				// The getter returns the default mask rather than an empty string when the stored
				// value is missing or is not a string.
				return DefInputMask;
			}
			set
			{
				this.SetEditorProp(value, "InputMask");
			}
        }

        #endregion //InputMask

        #region PromptChar

        /// <summary>
		/// Gets or sets the character used as a placeholder for editable mask positions.
		/// </summary>
		/// <value>
		/// Should be a valid 
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// The PromptChar is the character used as a placeholder in the UltraWebGrid cell
		/// where a user can type in a value matching a mask criterion.  
		/// </p>
		/// <p class="body">
		/// For example, when
		/// the format criterion have been met the user can then type in the value within the
		/// cell; otherwise the PromptChar is displayed until the input mask criteria is met - unless the 
		/// PromptChar is set to blank, in which case the cell is  not editable until it has met the criteria of 
		/// the format.
		/// </p>
		/// </remarks>
		[NotifyParentProperty(true)]
		[DefaultValue('_')]
		[LocalizedDescription("LD_WDG_WMEP_P_PromptChar")]
		public char PromptChar
		{
			get
			{
				object pair = this.GetEditorProp("PromptChar");
				if (pair is char)
					return (char)pair;

				return '_';
			}
			set
			{
				this.SetEditorProp(value, "PromptChar");
			}
        }

        #endregion //PromptChar

        #region EmptyPositionChar

        /// <summary>
		/// Gets or sets the character with which empty positions are filled when returning the edited mask value.
		/// </summary> 
		/// <remarks>
		/// <p class="body">
		/// EmptyPositionChar is the character that will be displayed if no value is input into a position within the UltraWebGrid cell's mask.
		/// </p>
		/// </remarks>
		[NotifyParentProperty(true)]
		[DefaultValue(' ')]
		[LocalizedDescription("LD_WDG_WMEP_P_EmptyPositionChar")]
		public char EmptyPositionChar
		{
			get
			{
				object pair = this.GetEditorProp("EmptyPositionChar");
				if (pair is char)
					return (char)pair;

				return ' ';
			}
			set
			{
				this.SetEditorProp(value, "EmptyPositionChar");
			}
        }

        #endregion //EmptyPositionChar

        #region DataMode

        /// <summary>
		/// Gets or sets the type of value and storage formate that are being edited.
		/// </summary>
		/// <value>
		/// <p class="body">
		/// Should be a <see cref="MaskDataMode"/> value.
		/// </p>
		/// <p class="body">
		/// Default: RawTextWithRequiredPrompts
		/// </p>
		/// </value>
		/// <remarks>
		/// <p class="body">
		/// Determines the format in which the input text is stored depending on the value of the InputMask.
		/// </p>
		/// </remarks>
		[NotifyParentProperty(true)]
		[DefaultValue(MaskDataMode.RawTextWithRequiredPrompts)]
		[LocalizedDescription("LD_WDG_WMEP_P_DataMode")]
		public MaskDataMode DataMode
		{
			get
			{
				object pair = this.GetEditorProp("DataMode");
				// The value is unboxed through int into MaskDataMode. The editor's enum must share
				// its numeric values with it.
				if (pair != null)
					return (MaskDataMode)(int)pair;

				return MaskDataMode.RawTextWithRequiredPrompts;
			}
			set
			{
				// Without a stored value the editor's enum type is unknown, so the setter silently
				// does nothing.
				object pair = this.GetEditorProp("DataMode");
				if (pair == null)
					return;

				object prop;
				// The value is converted by member name. A name that the editor's enum lacks makes
				// Enum.Parse throw.
				prop = Enum.Parse(pair.GetType(), value.ToString());
				this.SetEditorProp(prop as object, "DataMode");
			}
        }

        #endregion //DataMode

        #endregion //Properties
    }

    #endregion // WebMaskEditProvider
}
