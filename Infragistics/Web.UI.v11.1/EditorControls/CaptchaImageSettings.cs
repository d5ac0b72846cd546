using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Object containing properties that define Captcha feature
	/// </summary>
	[Serializable]
	public class CaptchaImageSettings
	{
		/// <summary>
		/// Captcha image width
		/// </summary>
		internal static readonly Unit DefaultImageWidth = Unit.Pixel(175);

		/// <summary>
		/// Captcha image height
		/// </summary>
		internal static readonly Unit DefaultImageHeight = Unit.Pixel(60);

		/// <summary>
		/// These defaults must match the DefaultValue attributes below, or the designer will persist
		/// values it treats as changed. The fields below start from them.
		/// </summary>
		private const NoiseLevel DefaultBackgroundNoise = NoiseLevel.Medium;
		private const NoiseLevel DefaultFontWarping = NoiseLevel.Low;
		private const NoiseLevel DefaultLinesNoise = NoiseLevel.Medium;
		private const NoiseLevel DefaultRotationNoise = NoiseLevel.Low;
		
		private static readonly Color DefaultTextColor = Color.DarkGray;
		private static readonly Color DefaultBackgroundColor = Color.White;
		
		private const FontStyle DefaultFontStyle = FontStyle.Bold;

		private const int DefaultFontSize = 40;

		private const string DefaultFontName = "Comic Sans MS";
		private const string DefaultCharSet = "0123456789ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz";
		private const int DefaultTextLength = 5;
		private bool _enableRandomFonts;
		private bool _enableCaseSensitivity;

		private const HatchStyle DefaultBackgroundStyle = HatchStyle.DashedHorizontal;
		private static readonly Color DefaultBackgroundStyleColor = DefaultBackgroundColor;
		private const bool DefaultCaseSenistivity = false;
		
		private Unit _width = DefaultImageWidth;
		private Unit _height = DefaultImageHeight;
		private NoiseLevel _backgroundNoise = DefaultBackgroundNoise;
		private NoiseLevel _fontWarping = DefaultFontWarping;
		private NoiseLevel _linesNoise = DefaultLinesNoise;
		private NoiseLevel _rotationNoise = DefaultRotationNoise;
		private Color _textColor = DefaultTextColor;
		private Color _backgroundColor = DefaultBackgroundColor;
		private string _text = "";
		private string _altText = "";
		private string _toolTip = "";
		private FontStyle _fontStyle = DefaultFontStyle;
		private int _fontSize = DefaultFontSize;
		private string _fontName = DefaultFontName;
		private string _charSet = DefaultCharSet;
		private int _length = DefaultTextLength;
		private bool _uniqueChars = true;
		private HatchStyle _backgroundStyle = DefaultBackgroundStyle;
		private Color _backgroundStyleColor = DefaultBackgroundStyleColor;

		/// <summary>
		/// Shared by every instance and used only as a seed source for the Random property.
		/// </summary>
		static private readonly RandomNumberGenerator RandomSeed = RandomNumberGenerator.Create();
		internal Random Random
		{
			get
			{
				// Each read builds a new Random seeded from four cryptographic bytes, so two reads
				// give independent sequences. Keep the returned instance in a local when drawing
				// several values, as reading the property again reseeds it.
				byte[] seed = new byte[4];
				RandomSeed.GetBytes(seed);
				Random currRandom = new Random(BitConverter.ToInt32(seed, 0));
				return currRandom;
			}
		}

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public CaptchaImageSettings()
		{
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the width of the captcha image element. 
		/// Default is 175px.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(Unit),"175")]
		[LocalizedDescription("LD_C_LP_Width")]
		public Unit Width
		{
			get
			{
				return this._width;
			}
			set
			{
				// Only the number is checked, not the unit type, so Unit.Percentage(50) passes the
				// 10..1000 range just like 50px. The bounds are inclusive: 10 and 1000 are
				// accepted.
				if (value.Value < 10 || value.Value > 1000)
				{
					throw new Exception(SR.GetString("ImageWidthError"));
				}
				this._width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the captcha image element. 
		/// Default is 60px.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_Height")]
		[DefaultValue(typeof(Unit), "60")]
		public Unit Height
		{
			get
			{
				return this._height;
			}
			set
			{
				// Same inclusive 10..1000 check as Width, on the raw number whatever the unit. A
				// rejected value leaves the previous height unchanged.
				if (value.Value < 10 || value.Value > 1000)
				{
					throw new Exception(SR.GetString("LD_C_LE_HeightNotAccepted"));
				}
				this._height = value;
			}
		}

		/// <summary>
		/// Gets or sets value indicating level of the noise
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_Noise")]
		[DefaultValue(NoiseLevel.Medium)]
		public NoiseLevel BackgroundNoise
		{
			get
			{
				return this._backgroundNoise;
			}
			set
			{
				this._backgroundNoise = value;
			}
		}

		/// <summary>
		/// Gets or sets value indicating level of text warping.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_Warp")]
		[DefaultValue(NoiseLevel.Low)]
		public NoiseLevel FontWarping
		{
			get
			{
				return this._fontWarping;
			}
			set
			{
				this._fontWarping = value;
			}
		}

		/// <summary>
		/// Gets or sets value indicating level of the noise in generated captcha lines
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_LinesNoise")]
		[DefaultValue(NoiseLevel.Medium)]
		public NoiseLevel LinesNoise
		{
			get
			{
				return this._linesNoise;
			}
			set
			{
				this._linesNoise = value;
			}
		}

		/// <summary>
		/// Gets or sets value indicating level of text rotation.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_RotationNoise")]
		[DefaultValue(NoiseLevel.Low)]
		public NoiseLevel RotationNoise
		{
			get
			{
				return this._rotationNoise;
			}
			set
			{
				this._rotationNoise = value;
			}
		}

		/// <summary>
		/// Gets or sets the text color of the captcha challenge text.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_TextColor")]
		[DefaultValue(typeof(Color), "DarkGray")]
		[Editor("System.Drawing.Design.ColorEditor", typeof(UITypeEditor))]
		[TypeConverter(typeof(TypeConverter.StandardValuesCollection))]
		public Color TextColor
		{
			get
			{
				return this._textColor;
			}
			set
			{
				this._textColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the background color of the captcha image element. 
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_BackgroundColor")]
		[DefaultValue(typeof(Color), "White")]
		[Editor("System.Drawing.Design.ColorEditor", typeof(UITypeEditor))]
		[TypeConverter(typeof(TypeConverter.StandardValuesCollection))]
		public Color BackgroundColor
		{
			get
			{
				return this._backgroundColor;
			}
			set
			{
				this._backgroundColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the value that is used for the captcha challenge text. This text is used to create the captcha image.
		/// Changing this property to an empty string or setting it Null will cause random captcha challenge text to be generated.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_CaptchaText")]
		[Browsable(false)]
		[DefaultValue("")]
		public string Text
		{
			set
			{
				this._text = value;
			}
			get
			{
				return this._text;
			}
		}

		/// <summary>
		/// Gets or sets the alternate textual description of the captcha image
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_CaptchaAltText")]
		[DefaultValue("")]
		public string AltText
		{
			get
			{
				return this._altText;
			}
			set
			{
				this._altText = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip of the captcha image
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_CaptchaTooltip")]
		[DefaultValue("")]
		public string Tooltip
		{
			get { return _toolTip; }
			set { _toolTip = value; }
		}

		/// <summary>
		/// Gets or sets the set of characters that are used in captcha challenge text.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_CharacterSet")]
		[DefaultValue(DefaultCharSet)]
		public string CharacterSet
		{
			get
			{
				return this._charSet;
			}
			set
			{
				// Clearing Text makes the challenge get generated again from the new set, so text
				// built from the old characters is not kept after the set changes.
				this._charSet = value;
				this.Text = "";
			}
		}

		/// <summary>
		/// Gets or sets the length of the captcha challenge text. 
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_TextLength")]
		[DefaultValue(DefaultTextLength)]
		public int TextLength
		{
			get
			{
				return this._length;
			}
			set
			{
				this._length = value;
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating if non-repeated characters are used in the generated captcha challenge text.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_EnableUniqueChars")]
		[DefaultValue(true)]
		public bool EnableUniqueChars
		{
			get
			{
				return this._uniqueChars;
			}
			set
			{
				this._uniqueChars = value;
			}
		}

		/// <summary>
		/// Gets a value indicating the name of the font used to generate the captcha challenge text.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_CaptchaImageSettingsFontName")]
		[Editor("System.Drawing.Design.FontNameEditor", typeof(UITypeEditor))]
		[DefaultValue(DefaultFontName)]
		[TypeConverter(typeof(FontConverter.FontNameConverter))]
		public string FontName
		{
			get
			{
				return this._fontName;
			}
			set
			{
				this._fontName = value;
			}
		}

		/// <summary>
		/// Gets or sets the font size of the chaptcha challenge text used to generate the captcha image. 
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_CaptchaImageSettingsFontSize")]
		[DefaultValue(DefaultFontSize)]
		public int FontSize
		{
			get
			{
				return this._fontSize;
			}
			set
			{
				this._fontSize = value;
			}
		}

		/// <summary>
		/// Gets a value indicating the font style of the font used to in captcha image.
		/// </summary>
		[LocalizedDescription("LD_C_LP_CaptchaImageSettingsFontStyle")]
		[DefaultValue(DefaultFontStyle)]
		public FontStyle FontStyle
		{
			get
			{
				return this._fontStyle;
			}
			set
			{
				this._fontStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets a flag that indicates if captcha image is rendered using several font family types or single one.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_C_LP_EnableRandomFonts")]
		[DefaultValue(false)]
		public bool EnableRandomFonts
		{
			get
			{
				return this._enableRandomFonts;
			}
			set
			{
				this._enableRandomFonts = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the characters in the captcha challenge text are case sensitive.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_P_EnableCaseSensitivity")]		
		[DefaultValue(false)]
		public bool EnableCaseSensitivity
		{
			get
			{
				return _enableCaseSensitivity;
			}
			set
			{
				this._enableCaseSensitivity = value;
			}
		}

		/// <summary>
		/// Indicates if captcha imagage settings are empty or contain any not default values
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// RotationNoise, Text, TextLength and BackgroundStyle are not compared here, so
				// settings that differ only in those still count as empty.
				return this.Width == DefaultImageWidth
					&& this.Height == DefaultImageHeight
					&& this.BackgroundNoise == NoiseLevel.Medium
					&& this.LinesNoise == NoiseLevel.Medium
					&& this.FontWarping == NoiseLevel.Low						
					&& this.TextColor == DefaultTextColor
					&& this.BackgroundColor == DefaultBackgroundColor
					&& string.IsNullOrEmpty(this.AltText)
					&& this.CharacterSet == DefaultCharSet					
					&& !this.EnableCaseSensitivity
					&& !this.EnableRandomFonts
					&& this.EnableUniqueChars
					&& this.FontName == DefaultFontName
					&& this.FontSize == DefaultFontSize
					&& this.FontStyle == DefaultFontStyle
					&& string.IsNullOrEmpty(this.Tooltip);
			}
		}

		#endregion

		#region Public functions 
		/// <summary>
		/// Overrides Object.ToString()
		/// </summary>
		public override string ToString()
		{
			// An empty string means only default values; any other value gives the localized "has
			// data" text rather than a list of the values.
			if (this.IsEmpty)
			{
				return string.Empty;
			}
			
			string hasData = SR.GetString("LD_HasData");
			return hasData;
		}
		#endregion

	}
}
