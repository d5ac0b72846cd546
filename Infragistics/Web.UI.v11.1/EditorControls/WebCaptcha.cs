using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Imaging;
using Infragistics.Web.UI.Framework;
using System.IO;
using System.Web.Security;
using System.Security.Cryptography;

namespace Infragistics.Web.UI.EditorControls
{
	#region WebCaptcha
	/// <summary>
	/// The WebCaptcha is a special editor control that is used to identify whether a human reader or a machine is entering the data into a form. Machine is identified by showing a CAPTCHA image and asking user to enter a text. Sample usage of this control is for registering a web page or entering data into a forum on the website.
	/// </summary>
	[ ValidationProperty( "InputValue" ), ParseChildren( true ), PersistChildren( false ) ]
	[ UltraLicense( "WebCaptcha" ) ]
    [LicenseProvider( typeof( UltraLicenseProvider ) )] 
    [Designer( "Infragistics.Web.UI.Design.WebCaptchaDesigner,Infragistics4.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb" )]
	[ToolboxData("<{0}:WebCaptcha runat=\"server\" Width=\"250px\"></{0}:WebCaptcha>")]
	public class WebCaptcha : ControlMain, IValidator, IPostBackDataHandler, INamingContainer
	{
		#region Member Variables

		/// <summary>
		/// Represents default number of seconds user has to submit the form when FormSubmissionTimeoutSeconds
		/// property isn't set.
		/// </summary>
		public const int DefaultFormSubmissionTimeoutSeconds = 10;

		/// <summary>
		/// Represents default timeout in seconds for CaptchaImageRegenerationTimeout when
		/// CaptchaImageRegenerationTimeout property isn't set.
		/// </summary>
		internal const int DefaultCaptchaImageRegenerationTimeout = 600;

		/// <summary>
		/// The default URL of the image displayed when the button is in its normal state.
		/// </summary>
		internal const string RefreshButtonImageUrl = "igc_RefreshButton.gif";
		/// <summary>
		/// The default URL of the image displayed when the pointer moves over the button.
		/// </summary>
		internal const string RefreshButtonHoverImageUrl = "igc_RefreshButton.gif";
		/// <summary>
		/// The default URL of the image displayed when the button is pressed.
		/// </summary>
		internal const string RefreshButtonPressedImageUrl = "igc_RefreshButton.gif";
		/// <summary>
		/// The default URL of the image displayed when the button is disabled.
		/// </summary>
		internal const string RefreshButtonDisabledImageUrl = "igc_RefreshButton.gif";

		/// <summary>
		/// The default URL of the image displayed when the button is in its normal state.
		/// </summary>
		internal const string AudioButtonImageUrl = "igc_AudioButton.gif";
		/// <summary>
		/// The default URL of the image displayed when the pointer moves over the button.
		/// </summary>
		internal const string AudioButtonHoverImageUrl = "igc_AudioButton.gif";
		/// <summary>
		/// The default URL of the image displayed when the button is pressed.
		/// </summary>
		internal const string AudioButtonPressedImageUrl = "igc_AudioButton.gif";
		/// <summary>
		/// The default URL of the image displayed when the button is disabled.
		/// </summary>
		internal const string AudioButtonDisabledImageUrl = "igc_AudioButton.gif";

		/// <summary>
		/// The default value for CaptchaDictionaryPath.
		/// </summary>
		internal const string DefaultDictionaryPath = "dictionary.txt";

		/// <summary>
		/// Default value for CaptchaImagesPath.
		/// </summary>
		internal const string DefaultImagesPath = "";

		/// <summary>
		/// Default value for CaptchaSoundsPath.
		/// </summary>
		internal const string DefaultSoundsPath = "";

		/// <summary>
		/// The default value of ValidationGroup.
		/// </summary>
		internal const string DefaultValidationGroup = "";

		//this member is created in sub controls so it isn't persisted through the post backs
		private WebTextEditor				_textEditor;
		private TextBox						_textBox;

		//this is persisted because it's not created on the fly and can contain user made settings
		private CaptchaImageSettings _imageSettings;

		private SubmitButton				_submitButton;
		private CaptchaImageButton			_refreshButton;
		private CaptchaImageButton			_audioButton;
		private bool						_isValid;
		private Object[] _controlState;
		private Dictionary<string,string> _dictionaryQuestions;
		private static readonly RandomNumberGenerator _randomGenerator = RandomNumberGenerator.Create();
		
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="WebCaptcha"/> class.
		/// </summary>
		public WebCaptcha()
		{
			//these controls are virtual in the sense that they are only for the time of rendering
			//entered value won't be exposed in the TextEditor
			_textEditor = new WebTextEditor();
			_textEditor.ReadOnly = false;
			_textEditor.TextMode = TextBoxMode.SingleLine;
			_textEditor.ID = this.ID + "_editor";
			_textEditor.Width = CaptchaImageSettings.DefaultImageWidth;
			_textEditor.NullText = SR.GetString( "LS_C_DefaultNullText" );
			_textBox = new TextBox();
			_textBox.Text = string.Empty;
			_textBox.ID = this.ID + "_textbox";
			_textBox.Style.Add( HtmlTextWriterStyle.Display, "none" );
			_textBox.Style.Add( HtmlTextWriterStyle.Visibility, "hidden" );
		}
		#endregion

		#region Set the event handlers as a TypeConverter
		/// <summary>
		/// Gets the client events for the <see cref="Infragistics.Web.UI.EditorControls.WebCaptcha"/> control.
		/// </summary>
		/// <value>The client events.</value>
		[
		LocalizedDescription("LD_ClientEvents")
		, LocalizedCategory("LC_Behavior")
		, TypeConverter(typeof(ExpandableObjectConverter))
		, PersistenceMode(PersistenceMode.InnerProperty)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CaptchaClientEvents ClientEvents
		{
			get
			{
				return (CaptchaClientEvents)this.GetClientEventsObject();
			}
		}

		/// <summary>
		/// Factory method for creating a ClientEvents instance.
		/// </summary>
		/// <returns></returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new CaptchaClientEvents( this, this.IsTrackingViewState );
		}

		#endregion //Set the event handlers as a TypeConverter

		#region EnableCaptchaImageRegeneration
		/// <summary>
		/// Gets or sets the value that indicates whether captcha image can be regenerated.
		/// This only applies to captchas that generate images based on uniquely generated text value. Default is false.
		/// </summary>
		/// <value>Default is false</value>
		/// <seealso cref="CaptchaImageRegenerationTimeout"/>
		[DefaultValue(false)]
		[LocalizedDescription("LD_C_P_EnableCaptchaImageRegeneration")]
		[LocalizedCategory("LC_Behavior")]
		public bool EnableCaptchaImageRegeneration
		{
			get
			{
				return RunBot.GetValue( "igc_cig", false );
			}
			set
			{
				RunBot.SetValue( "igc_cig", value );
			}
		}
		#endregion EnableCaptchaImageRegeneration

		#region CaptchaImageRegenerationTimeout
		/// <summary>
		/// Gets or sets the value that indicates number of seconds client will wait before allowing user to regenerate captcha image.
		/// This property only applies to unique captchas (i.e. text images and words). The default is 600.
		/// </summary>
		/// <value>Default is 600</value>
		/// <seealso cref="EnableCaptchaImageRegeneration"/>
		[DefaultValue(DefaultCaptchaImageRegenerationTimeout)]
		[LocalizedDescription("LD_C_P_CaptchaImageRegenerationTimeout")]
		[LocalizedCategory("LC_Behavior")]
		public int CaptchaImageRegenerationTimeout
		{
			get
			{
				return RunBot.GetValue( "igc_cigt", DefaultCaptchaImageRegenerationTimeout );
			}
			set
			{
				RunBot.SetValue( "igc_cigt", value );
			}
		}

		#endregion CaptchaImageRegenerationTimeout

		#region CaptchaDictionaryPath Property
		/// <summary>
		/// Gets or sets the path to the dictionary file that is used while the control is being rendered.
		/// </summary>
		/// <value>Default value of this property is dictionary.txt. The path is mapped relative to the website.
		/// </value>
		[DefaultValue("dictionary.txt")]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_C_P_CaptchaDictionaryPath")]
		public string CaptchaDictionaryPath
		{
			get
			{
				return RunBot.GetValue( "igc_cdp", DefaultDictionaryPath );
			}
			set
			{
				RunBot.SetValue( "igc_cdp", value );
			}
		}
		#endregion CaptchaDictionaryPath Property

		#region CaptchaDictionaryMode Property
		/// <summary>
		/// Gets or sets a value that indicates what dictionary mode is being used
		/// when generating values based on the dictionary.
		/// </summary>
		/// <value>
		/// A <see cref="CaptchaDictionaryMode"/> enumeration value that indicates which logic is being
		/// used to get the values from the dictionary.
		/// </value>
		[DefaultValue(CaptchaDictionaryMode.Off)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_C_P_CaptchaDictionaryMode")]
		public CaptchaDictionaryMode CaptchaDictionaryMode
		{
			get
			{
				return (CaptchaDictionaryMode)RunBot.GetValue( "igc_cdm", (int)CaptchaDictionaryMode.Off );
			}
			set
			{
				RunBot.SetValue( "igc_cdm", value );
			}
		}
		#endregion CaptchaDictionaryMode Property

		#region DictionaryWords Property
		/// <summary>
		/// Gets or sets Words from CaptchaDictionaryPath file.
		/// </summary>
		internal List<string> DictionaryWords
		{
			get
			{
				return (List<string>)RunBot.GetValue("igc_cdw", null);
			}
			set
			{
				RunBot.SetValue("igc_cdw", value);
			}
		}
		#endregion DictionaryWords Property

		#region DictionaryQuestions Property
		/// <summary>
		/// Gets or sets Questions/Answers from CaptchaDictionaryPath file.
		/// </summary>
		internal Dictionary<string,string> DictionaryQuestions
		{
			get
			{
				return _dictionaryQuestions;
			}
			set
			{
				_dictionaryQuestions = value;
			}
		}
		#endregion DictionaryQuestions Property

		#region AllKeys Property
		/// <summary>
		/// Gets or sets DictionaryQuestions keys.
		/// </summary>
		internal string[] AllKeys
		{
			get
			{
				return (string[])RunBot.GetValue("igc_cak", null);
			}
			set
			{
				RunBot.SetValue("igc_cak", value);
			}
		}
		#endregion

		#region CaptchaImageSettings Property
		/// <summary>
		/// Contains general settings about generation of CAPTCHA image.
		/// </summary>
		/// <value>An instance of <see cref="CaptchaImageSettings"/> containing the CAPTCHA image generation settings.</value>
		[ TypeConverter( typeof( ExpandableObjectConverter ) ), PersistenceMode( PersistenceMode.InnerProperty ),
				DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		[ LocalizedDescription( "LD_C_P_CaptchaImageSettings" ) ]
		[ LocalizedCategory( "LC_Behavior" ) ]
		public CaptchaImageSettings CaptchaImageSettings
		{
			get
			{
				if ( _imageSettings == null )
				{
					_imageSettings = new CaptchaImageSettings();
				}
				return _imageSettings;
			}
			set
			{
				_imageSettings = value;
			}
		}
		#endregion CaptchaImageSettings Property

		#region Value Property
		/// <summary>
		/// Value that is displayed (and most cases asked to be copied because of the
		/// CAPTCHA) by the WebCaptcha editor control.
		/// </summary>
		/// <value>
		/// A <see cref="String"/> value that will be displayed to the user and used
		/// for comparison with the InputValue if appropriate.
		/// </value>
		[ DefaultValue( "" ) ]
		[ LocalizedDescription( "LD_C_P_Value" ) ]
		[ LocalizedCategory( "LC_Behavior" )]
		public string Value
		{
			get
			{
				return this.Page.Session[ "igc_value" ] as string ?? string.Empty;
			}
			set
			{
				this.Page.Session[ "igc_value" ] = value;
			}
		}
		#endregion

		#region PreviousValue
		/// <summary>
		/// Value that is displayed (and in most cases asked to be copied because of the CAPTCHA)
		/// by the WebCaptcha editor control.
		/// </summary>
		/// <value>
		/// A <see cref="String"/> value that will be displayed to the user and used for comparison with
		/// the InputValue if appropriate.
		/// </value>
		/// <remarks>
		/// This is used internally by the CAPTCHA control.
		/// </remarks>
		[ DefaultValue( "" ) ]
		[ LocalizedCategory( "LC_Behavior") ]
		[ LocalizedDescription( "LD_P_PreviousValue" ) ]
		protected string PreviousValue
		{
			get
			{
				return this.Page.Session["igc_prevvalue"] as string;
			}
			set
			{
				this.Page.Session["igc_prevvalue"] = value;
			}
		}
		#endregion PreviousValue

		#region ChallengeValue Property
		/// <summary>
		/// Value that is challenging (used as key in dictionary) for the Logical Challenge mode.
		/// </summary>
		/// <value>
		/// A <see cref="String"/> value that will be displayed to the user and used for comparison with
		/// the InputValue if appropriate.
		/// </value>
		/// <remarks>
		/// This is used internally by the CAPTCHA control.
		/// </remarks>
		[DefaultValue("")]
		internal string ChallengeValue
		{
			get
			{
				return RunBot.GetValue( "igc_cvalue", string.Empty );
			}
			set
			{
				RunBot.SetValue( "igc_cvalue", value );
			}
		}
		#endregion

		#region ProtectionMode
		/// <summary>
		/// Gets or sets the value that indicates what kind of protection logic is used for recognizing form users as humans
		/// and bots. Bots, also called spam bots, are applications that are used to give false information to your website
		/// with purpose of commercial spamming.
		/// </summary>
		/// <value>
		/// A <see cref="ProtectionMode" />
		/// </value>
		[LocalizedDescription("LD_C_P_ProtectionMode")]
		[DefaultValue(ProtectionMode.Captcha)]
		[LocalizedCategory("LC_Behavior")]
		public ProtectionMode ProtectionMode
		{
			get
			{
				return (ProtectionMode)RunBot.GetValue( "igc_pm", ProtectionMode.Captcha );
			}
			set
			{
				RunBot.SetValue( "igc_pm", value );
			}
		}

		#endregion

		#region InputValueEditor Property
		/// <summary>
		/// The TextEditor whose Value property is being bound to the CAPTCHA value entry by the user.
		/// </summary>
		/// <value>This is an instance of <see cref="WebTextEditor">WebTextEditor</see> class.</value>
		[TypeConverter( typeof( ExpandableObjectConverter ) ), PersistenceMode( PersistenceMode.InnerProperty ),
				DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[LocalizedDescription( "LD_C_P_InputValueEditor" ) ]
		[LocalizedCategory("LC_Behavior")]
		public WebTextEditor InputValueEditor
		{
			get
			{
				return _textEditor;
			}
		}
		#endregion

		#region InputValue Property

		/// <summary>
		/// The value entered by the user of the CAPTCHA control. 
		/// </summary>
		/// <value>A <see cref="String"/> value that represents the text entered by the user of the CAPTCHA control.</value>
		[ DefaultValue( "" ) ]
		[LocalizedCategory( "LC_Behavior" )]
		[LocalizedDescription( "LD_C_P_InputValue" ) ]
		public string InputValue
		{
			get
			{
				if ( CaptchaEditorID != string.Empty )
				{
					Control c = this.Page.FindControl( CaptchaEditorID );
					if ( c == null )
					{
						throw new Exception( SR.GetString( "LD_LE_CannotFindControl" ) );
					}
					if ( !( c is ITextControl ) )
					{
						throw new Exception( SR.GetString( "LD_LE_ControlNotITextControl" ) );
					}
					return ( ( ITextControl )c ).Text;
				}
				return this.InputValueEditor.Value.ToString();
			}
			set
			{
				if ( CaptchaEditorID != string.Empty )
				{
					Control c = this.Page.FindControl( CaptchaEditorID );
					if ( c == null )
					{
						throw new Exception( SR.GetString( "LD_LE_CannotFindControl" ) );
					}
					if ( !( c is ITextControl ) )
					{
						throw new Exception( SR.GetString( "LD_LE_ControlNotITextControl" ) );
					}
					( ( ITextControl )c ).Text = value;
				}
				else
				{
					this.InputValueEditor.Value = value;
				}
			}
		}
		#endregion

		#region CaptchaEditorID
		/// <summary>
		/// Indicates which editor is going to be used by captcha control. User might choose to
		/// use other editors to make a customized captcha editor.
		/// </summary>
		/// <value>
		/// A <see cref="String"/> value that holds the ID of a text control on the page whose text
		/// is used as the input of the user instead of the built-in editor.
		/// </value>
		[LocalizedDescription( "LD_C_P_CaptchaEditorID" ) ]
		[ DefaultValue( "" ) ]
		[LocalizedCategory("LC_Behavior")]
		public string CaptchaEditorID
		{
			get
			{
				return RunBot.GetValue( "igc_cei", string.Empty );
			}
			set
			{
				RunBot.SetValue( "igc_cei", value );
			}
		}
		#endregion CaptchaEditorID Property

		#region InvisibleTextBox Property
		/// <summary>
		/// Gets an instance of TextBox that is hidden from the user. If this textbox receives a value
		/// it means that we are dealing with a bot.
		/// </summary>
		/// <remarks>
		/// This is used internally by the CAPTCHA control.
		/// </remarks>
		internal TextBox InvisibleTextBox
		{
			get
			{
				return _textBox;
			}
		}
		#endregion InvisibleTextBox Property

		#region InvisibleTextBoxValue
		/// <summary>
		/// Gets and sets value of InvisibleTextBox property.
		/// </summary>
		/// <remarks>
		/// This is used internally by the CAPTCHA control.
		/// </remarks>
		[ DefaultValue( "" ) ]
		internal string InvisibleTextBoxValue
		{
			get
			{
				return InvisibleTextBox.Text;
			}
			set
			{
				InvisibleTextBox.Text = value;
			}
		}
		#endregion InvisibleTextBoxValue

		#region CurrentFormSubmissionTimeoutSeconds
		/// <summary>
		/// Gets or sets the number of seconds counted for the current form submission.
		/// </summary>
		/// <remarks>
		/// This is used internally by the CAPTCHA control.
		/// </remarks>
		[ DefaultValue( 0 ) ]
		internal int CurrentFormSubmissionTimeoutSeconds
		{
			get
			{
				return RunBot.GetValue( 1, 0 );
			}
			set
			{
				RunBot.SetValue( 1, value );
			}
		}
		#endregion CurrentFormSubmissionTimeoutSeconds

		#region FormSubmissionTimeoutGuid
		/// <summary>
		/// Random generated GUID used as the session key of the render time when mode is FormSubmissionTimeout.
		/// </summary>
		/// <remarks>
		/// This is used internally by the CAPTCHA control.
		/// </remarks>
		[ DefaultValue( "" ) ]
		internal string FormSubmissionTimeoutGuid
		{
			get
			{
				return RunBot.GetValue( "igc_fstg", string.Empty );
			}
			set
			{
				RunBot.SetValue( "igc_fstg", value );
			}
		}
		#endregion FormSubmissionTimeoutGuid

		#region FormSubmissionTimeoutSeconds
		/// <summary>
		/// Gets or sets the number of seconds in which form submitter must wait before posting the form.
		/// </summary>
		/// <value>
		/// A <see cref="Int32" />
		/// </value>
		[DefaultValue(DefaultFormSubmissionTimeoutSeconds)]
		[LocalizedDescription("LD_C_P_FormSubmissionTimeoutSeconds")]
		public int FormSubmissionTimeoutSeconds
		{
			get
			{
				return RunBot.GetValue( "igc_fsts", DefaultFormSubmissionTimeoutSeconds );
			}
			set
			{
				RunBot.SetValue( "igc_fsts", value );
			}
		}

		#endregion

		#region CaptchaSoundsPath Column
		/// <summary>
		/// This property contains the path to the directory that contains the sounds used by the control.
		/// The value is stored in the session for use while the sound is created.
		/// </summary>
		/// <value>Default value for this property is an empty string.</value>
		[DefaultValue("")]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_C_P_CaptchaSoundsPath")]
		public string CaptchaSoundsPath
		{
			get
			{
				return RunBot.GetValue( "igc_csp", DefaultSoundsPath );
			}
			set
			{
				RunBot.SetValue( "igc_csp", value );
			}
		}
		#endregion CaptchaSoundsPath Column

		#region CaptchaImagesPath Column
		/// <summary>
		/// This property contains the path to the directory that contains images used as CAPTCHA. An image is
		/// picked randomly from the files in this directory and the user has to enter its file name without
		/// the extension.
		/// </summary>
		/// <value>
		/// Default value of this property is an empty string.
		/// </value>
		[DefaultValue( "" )]
		[LocalizedCategory( "LC_Behavior" )]
		[LocalizedDescription( "LD_C_P_CaptchaImagesPath" ) ]
		public string CaptchaImagesPath
		{
			get
			{
				return RunBot.GetValue( "igc_cip", DefaultImagesPath );
			}
			set
			{
				RunBot.SetValue( "igc_cip", value );
			}
		}
		#endregion CaptchaImagesPath Column

		#region CaptchaErrorLabelId Component
		/// <summary>
		/// The WebLabel that is being filled with error message when the CaptchaEditor is focused.
		/// This property needs to be filled with actual ID of the error label otherwise nothing will be shown.
		/// </summary>
		[DefaultValue( "" )]
		[LocalizedDescription("LD_C_P_CaptchaErrorLabelID")]
		[LocalizedCategory("LC_Behavior")]
		public string CaptchaErrorLabelID
		{
			get
			{
				return RunBot.GetValue( "igc_celi", string.Empty );
			}
			set
			{
				RunBot.SetValue( "igc_celi", value );
			}
		}
		#endregion ErrorLabelCaptcha Component

		#region CaptchaInfoTextLabel Component
		/// <summary>
		/// Contains the ID of the label that displays descriptive text about the control.
		/// This property can remain an empty string, in which case nothing is written to a label.
		/// </summary>
		/// <value></value>
		[DefaultValue( "" )]
		[LocalizedDescription("LD_C_P_CaptchaInfoTextLabel")]
		[LocalizedCategory("LC_Behavior")]
		public string CaptchaInfoTextLabel
		{
			get
			{
				return RunBot.GetValue( "igc_citl", string.Empty );
			}
			set
			{
				RunBot.SetValue( "igc_citl", value );
			}
		}
		#endregion CaptchaInfoTextLabel Component

		#region SubmitButton Component
		/// <summary>
		/// Contains properties of the submit button that this control creates for the user.
		/// </summary>
		/// <value></value>
		[LocalizedDescription("LD_P_CaptchaSubmitButton")]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter( typeof( ExpandableObjectConverter ) ), PersistenceMode( PersistenceMode.InnerProperty ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public SubmitButton SubmitButton
		{
			get
			{
				if ( _submitButton == null )
				{
					_submitButton = new SubmitButton();
					_submitButton.Text = SR.GetString( "LD_C_S_SubmitButtonText" );
				}
				return _submitButton;
			}
			set
			{
				_submitButton = value;
			}
		}
		#endregion SubmitButton Component

		#region RefreshButton Component
		/// <summary>
		/// Contains properties of the button that refreshes the CAPTCHA.
		/// </summary>
		[TypeConverter( typeof( ExpandableObjectConverter ) ), PersistenceMode( PersistenceMode.InnerProperty )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[ NotifyParentProperty( true) ]
		[LocalizedDescription( "LD_C_P_RefreshButton" ) ]
		public CaptchaImageButton RefreshButton
		{
			get
			{
				if ( _refreshButton == null )
				{
					_refreshButton = new CaptchaImageButton( RunBot, "RefreshButton", SR.GetString( "LS_C_RefreshButton_Alt" ) );
					_refreshButton.SetupDefaultImages( "igc_RefreshButton.gif", "igc_RefreshButton.gif", "igc_RefreshButton.gif" );
				}
				return _refreshButton;
			}
		}
		#endregion RefreshButton Component

		#region AudioButton Component
		/// <summary>
		/// Contains properties of the button that plays the CAPTCHA as sound.
		/// </summary>
		[TypeConverter( typeof( ExpandableObjectConverter ) ), PersistenceMode( PersistenceMode.InnerProperty )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[ NotifyParentProperty( true ) ]
		[LocalizedDescription( "LD_C_P_AudioButton" ) ]
		public CaptchaImageButton AudioButton
		{
			get
			{
				if ( _audioButton == null )
				{
					_audioButton = new CaptchaImageButton( RunBot, "AudioButton", SR.GetString( "LS_C_AudioButton_Alt" ) );
					_audioButton.SetupDefaultImages( "igc_AudioButton.gif","igc_RefreshButton.gif","igc_RefreshButton.gif" );
				}
				return _audioButton;
			}
		}
		#endregion AudioButton Component

		#region ValidationGroup Property
		/// <summary>
		/// Gets or sets the name of the ValidationGroup which the <see cref="WebCaptcha"/> control belongs to.
		/// </summary>
		/// <value>The name of the ValidationGroup which the WebCaptcha control belongs to.</value>
		[DefaultValue(DefaultValidationGroup)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_C_P_CaptchaValidationGroup")]
		public string ValidationGroup
		{
			get
			{
				return RunBot.GetValue( "igc_vg", DefaultValidationGroup );
			}
			set
			{
				RunBot.SetValue( "igc_vg", value );
			}
		}
		#endregion ValidationGroup Property

		#region CreateRunBot
		/// <summary>
		/// Creates a copy of the runbot for working on the true control's behalf across page postbacks.
		/// </summary>
		/// <returns></returns>
		protected override RunBot CreateRunBot()
		{
			return new CaptchaBot( this );
		}

		#endregion //CreateRunBot
		#region CreateRenderer
		/// <summary>
		/// Creates a Renderer responsible for rendering the control entity.
		/// </summary>
		/// <returns></returns>
		protected override RendererBase CreateRenderer()
		{
			return new CaptchaRenderer();
		}
		#endregion //CreateRenderer

		#region CreateChildControls
		/// <summary>
		/// Prepares the Editors child controls for Parent/Child control integration.
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			this.Controls.Add(_textEditor);
			this.Controls.Add(_textBox);
			this.Controls.Add(this.SubmitButton);
		}
		#endregion //CreateChildControls

		#region OnLoad
		/// <summary>
		/// Loads specific properties and fills in Session variables with values of the control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );

			bool sessionError = false;
			try
			{
				if ( Page != null && Page.Session != null )
				{
					System.Web.SessionState.HttpSessionState s = this.Page.Session;
				}
				else
				{
					sessionError = true;
				}
			}
			catch ( Exception )
			{
				sessionError = true;
			}
			if ( sessionError )
			{
				return;
			}
			this.Page.Session[ "CaptchaSoundsPath" ] = CaptchaSoundsPath;
			this.Page.Session[ "CaptchaImagesPath" ] = CaptchaImagesPath;
			this.Page.Session[ "CaptchaDictionaryMode" ] = CaptchaDictionaryMode.ToString();
			if ( DictionaryWords == null && CaptchaDictionaryMode == CaptchaDictionaryMode.Words )
			{
				DictionaryWords = new List<string>();
				if ( File.Exists( HttpContext.Current.Server.MapPath( CaptchaDictionaryPath ) ) )
				{
					TextReader reader = new StreamReader( HttpContext.Current.Server.MapPath( CaptchaDictionaryPath ) );
					string line = null;
					while ( ( line = reader.ReadLine() ) != null )
					{
						DictionaryWords.Add( line );
					}
					reader.Close();
				}
			}
			else if ( DictionaryQuestions == null && CaptchaDictionaryMode == CaptchaDictionaryMode.LogicalQuestionAnswer )
			{
				DictionaryQuestions = new Dictionary<string, string>();
				if ( File.Exists( HttpContext.Current.Server.MapPath( CaptchaDictionaryPath ) ) )
				{
					TextReader reader = new StreamReader( HttpContext.Current.Server.MapPath( CaptchaDictionaryPath ) );
					string question = null;
					string answer = null;
					while ( (question = reader.ReadLine()) != null && (answer = reader.ReadLine()) != null )
					{
						DictionaryQuestions.Add( question, answer );
					}
					reader.Close();
					AllKeys = new string[DictionaryQuestions.Count];
                    DictionaryQuestions.Keys.CopyTo( AllKeys, 0 );
				}				

			}

			if ( ValidationGroup != string.Empty )
			{
				Page.Validate( ValidationGroup );
			}
			else
			{
				this.Validate();
			}
		}
		#endregion //OnLoad

		#region OnPreRender
		/// <summary>
		/// Does everything necessary for rendering of the control on the screen. Sessions variables are filled in at this stage.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender( EventArgs e )
		{

			bool sessionError = false;
			try
			{
				if ( Page != null && Page.Session != null )
				{
					System.Web.SessionState.HttpSessionState s = this.Page.Session;
				}
				else
				{
					sessionError = true;
				}
			}
			catch ( Exception )
			{
				sessionError = true;
			}
			if ( sessionError )
			{
				base.OnPreRender( e );
				return;
			}
			this.PreviousValue = this.Value;
			if ( CaptchaImagesPath != "" )
			{
				if ( Directory.Exists( HttpContext.Current.Server.MapPath( CaptchaImagesPath ) ) )
				{
					string[] files = Directory.GetFiles( HttpContext.Current.Server.MapPath( CaptchaImagesPath ) );
					int num = NextRandom( files.Length );
					string filename = files[ num ];
					string str2 = HttpContext.Current.Server.MapPath( CaptchaImagesPath );
					filename = filename.Replace( str2 + Path.DirectorySeparatorChar, "" );
					this.Page.Session[ "CaptchaImagesPathExtension" ] = filename.Substring( filename.IndexOf( '.' ), filename.Length - filename.IndexOf( '.' ) );
					this.Value = filename.Substring( 0, filename.IndexOf( '.' ) );
				}
			}
			else if ( CaptchaDictionaryMode == CaptchaDictionaryMode.Words && DictionaryWords != null && DictionaryWords.Count > 0 )
			{
				int num = NextRandom( DictionaryWords.Count );
				this.Value = this.DictionaryWords[ num ];
			}
			else if ( CaptchaDictionaryMode == CaptchaDictionaryMode.LogicalQuestionAnswer && DictionaryQuestions != null && DictionaryQuestions.Count > 0 )
			{
				int num = NextRandom( DictionaryQuestions.Count );
				this.Value = this.DictionaryQuestions[ this.AllKeys[ num ] ];
				this.ChallengeValue = this.AllKeys[ num ];
			}
			else if ( CaptchaDictionaryMode == CaptchaDictionaryMode.Off )
			{
				this.Value = RandomString( false );
			}

			this.InputValueEditor.Value = string.Empty;

			if ( ProtectionMode == ProtectionMode.FormSubmissionTimeout )
			{
				string guid = Guid.NewGuid().ToString();
				FormSubmissionTimeoutGuid = guid;
				this.Page.Session[ FormSubmissionTimeoutGuid ] = DateTime.Now.Ticks;
			}

			base.OnPreRender( e );
		}
		#endregion OnPreRender

		#region CallbackCreated

		/// <summary>
		/// Handles a callback request to pre-create any necessary sub controls or perform additional actions on the created callback object.
		/// </summary>
		/// <param name="callbackObject">The callback.</param>
		protected override void CallbackCreated(CallbackObject callbackObject)
		{
		}

		#endregion //CallbackCreated

		#region CallbackRender

		/// <summary>
		/// Renders the response for a callback.
		/// </summary>
		/// <param name="callbackObject">The callback.</param>
		protected override void CallbackRender(CallbackObject callbackObject)
		{
            StringBuilder stateText = new StringBuilder();
            ( ( IClientState )this.RunBot ).WriteClientState( stateText );
			callbackObject.ReturnList.Add(stateText.ToString());

			StringWriter stringWriter = new StringWriter();

			HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
			( ( CaptchaRenderer )this.Renderer ).RenderContents( htmlWriter );

			callbackObject.ReturnList.Add(stringWriter.ToString());
		}

		#endregion //CallbackRender
		#region RandomString
		private string RandomString( bool lowerCase )
		{
			StringBuilder str = new StringBuilder();

			for ( int i = 0; i < this.CaptchaImageSettings.TextLength; i++ )
			{
				char s;
				do
				{
					s = this.CaptchaImageSettings.CharacterSet[ NextRandom( this.CaptchaImageSettings.CharacterSet.Length ) ];

				} while ( this.CaptchaImageSettings.EnableUniqueChars &&
						  this.CaptchaImageSettings.TextLength <= this.CaptchaImageSettings.CharacterSet.Length &&
						  str.ToString().IndexOf( s ) >= 0 );

				str.Append( s );
			}
			if ( lowerCase )
			{
				return str.ToString().ToLower();
			}
			return str.ToString();
		}

		private static int NextRandom( int maxValue )
		{
			if ( maxValue <= 1 )
			{
				return 0;
			}
			byte[] bytes = new byte[ 4 ];
			uint limit = uint.MaxValue - ( uint.MaxValue % ( uint )maxValue );
			uint value;
			do
			{
				_randomGenerator.GetBytes( bytes );
				value = BitConverter.ToUInt32( bytes, 0 );
			} while ( value >= limit );
			return ( int )( value % ( uint )maxValue );
		}
		#endregion RandomString

		#region IValidator Implementation

        #region ErrorMessage Property (IValidator)
		/// <summary>
		/// The error message shown when validation fails. If it's empty then the default
		/// localized message for the current protection mode is shown.
		/// </summary>
		[ DefaultValue( "" ) ]
		[ LocalizedDescription( "LD_C_LP_ErrorMessage" ) ]
		public string ErrorMessage
		{
			get
			{
				string myMsg = RunBot.GetValue( "igc_errormsg", string.Empty );

				if (this.DesignMode)
				{
                    switch ( this.ProtectionMode)
                    {
						case ProtectionMode.Captcha:
							return myMsg != string.Empty ? myMsg : SR.GetString( "ProtectionCaptchaError" );
						case ProtectionMode.FormSubmissionTimeout:
							return myMsg != string.Empty ? myMsg : SR.GetString( "ProtectionTimeoutError" );
						case ProtectionMode.InvisibleInputField:
						default:
							return myMsg != string.Empty ? myMsg : SR.GetString("ProtectionTextBoxError");
					}
				}

				if ( ! Page.IsPostBack && InputValue == string.Empty )
				{
					return string.Empty;
				}
				if ( RunBot.IsCallback )
				{
					return string.Empty;
				}
				switch ( ProtectionMode )
				{
					case ProtectionMode.Captcha:
						return ! IsValid ? myMsg != string.Empty ? myMsg : SR.GetString( "ProtectionCaptchaError" ) : string.Empty;
					case ProtectionMode.FormSubmissionTimeout:
						return ! IsValid ? myMsg != string.Empty ? myMsg : SR.GetString( "ProtectionTimeoutError" ) : string.Empty;
					case ProtectionMode.InvisibleInputField:
					default:
						return ! IsValid ? myMsg != string.Empty ? myMsg : SR.GetString( "ProtectionTextBoxError" ) : string.Empty;
				}
			}
			set
			{
				RunBot.SetValue( "igc_errormsg", value );
			}
		}
        #endregion //ErrorMessage Property (IValidator)

        #region IsValid Property (IValidator)
        /// <summary>
		/// IsValid shows whether the validation of the input value succeeded.
		/// </summary>
		[ DefaultValue( false ) ]
		[ LocalizedDescription( "LD_C_LP_IsValid" ) ]
		public bool IsValid
		{
			get
			{
				return RunBot.GetValue( "igc_valid", false );
			}
			set
			{
				RunBot.SetValue( "igc_valid", value );
			}
		}

        #endregion //IsValid Property (IValidator)

        #region Validate Method (IValidator)
		/// <summary>
		/// Performs the check for the current protection mode: compares the entered value with the
		/// displayed value, checks that the hidden field is empty, or checks the form submission time.
		/// </summary>
		public void Validate()
		{
			if ( RunBot.IsCallback )
			{
				return;
			}
			switch ( ProtectionMode )
			{
				case ProtectionMode.Captcha:
					if ( Value.Equals( PreviousValue ) && this.Page.IsPostBack )
					{
						this.IsValid = false;
						return;
					}
					if ( ! CaptchaImageSettings.EnableCaseSensitivity && Value.ToLowerInvariant().Equals( InputValue.ToLowerInvariant() ) ||
						 CaptchaImageSettings.EnableCaseSensitivity && Value.Equals( InputValue ) )
					{
						this.IsValid = true;
					}
					else
					{
						this.IsValid = false;
					}
					break;
				case ProtectionMode.InvisibleInputField:
					if ( InvisibleTextBoxValue != string.Empty )
					{
						this.IsValid = false;
					}
					else
					{
						this.IsValid = true;
					}
					break;
				case ProtectionMode.FormSubmissionTimeout:
				default:
					if ( ! Page.IsPostBack )
					{
						this.IsValid = true;
						return;
					}
					int seconds = CurrentFormSubmissionTimeoutSeconds;
					if ( FormSubmissionTimeoutGuid == string.Empty )
					{
						return;
					}
					object stored = this.Page.Session[ FormSubmissionTimeoutGuid ];
					if ( stored == null )
					{
						this.IsValid = false;
						return;
					}
					long previous = ( long )stored;
					long current = DateTime.Now.Ticks;
					long numticks = current - previous;
					TimeSpan span = new TimeSpan( numticks );
					double total = span.TotalSeconds;
					if ( seconds >= FormSubmissionTimeoutSeconds && seconds < total )
					{
						this.IsValid = true;
					}
					else
					{
						this.IsValid = false;
					}
					break;
			}
		}

        #endregion //Validate Method (IValidator)

		#endregion IValidator Implementation

		#region ControlState Implementation - OnInit, LoadControlState, SaveControlState
		/// <summary>
		/// Fires the init event and registers the control for control state.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnInit( EventArgs e )
		{
			base.OnInit( e );

			if ( this.Page != null && !this.DesignMode )
			{
				this.Page.RegisterRequiresControlState( this );
			}
		}
		/// <summary>
		/// ControlState state management.
		/// </summary>
		/// <param name="savedState"></param>
		protected override void LoadControlState(object savedState)
		{
			if ( savedState != null )
			{
				this._controlState = ( Object[] )savedState;
				this.PreviousValue = ( string )this._controlState[ 0 ];
			}
		}
		/// <summary>
		/// ControlState state management
		/// </summary>
		/// <returns></returns>
		protected override object SaveControlState()
		{
			this._controlState = new Object[] { this.PreviousValue };
			return this._controlState;
		}

		#endregion ControlState OnInit, LoadControlState, SaveControlState
	}
	#endregion WebCaptcha
}
