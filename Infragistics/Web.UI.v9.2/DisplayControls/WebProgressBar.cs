using System;
using System.ComponentModel;
using System.Web.UI;
using System.Collections.Specialized;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Util;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Infragistics.Web.UI.DisplayControls
{

#region [WebProgressBar]
	/// <summary>
	/// Represents a WebProgressBar Control.
	/// </summary>
	[LicenseProviderAttribute(typeof(UltraLicenseProvider))]
	[UltraLicenseAttribute("WebProgressBar")]
	[ParseChildren(true)]
	[PersistChildren( false )]
	[Designer( "Infragistics.Web.UI.Design.WebProgressBarDesigner,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb" )]
	public class WebProgressBar : ControlMain
	{
		/// <summary>
		/// Maps localized token names such as "{Min}" to the positional placeholders that Format
		/// passes to string.Format.
		/// </summary>
		private ListDictionary _tokens = new ListDictionary();	

		#region Constructor
		public WebProgressBar()
		{
			// Insertion order fixes the placeholders: 0 value, 1 percent done, 2 remaining amount,
			// 3 percent remaining, 4 minimum, 5 maximum.
			_tokens.Add("{" + SR.GetString("LD_ProgressValue") + "}", "{0}");
			_tokens.Add("{" + SR.GetString("LD_PercentProgress") + "}", "{1}");
			_tokens.Add("{" + SR.GetString("LD_RemainingProgress") + "}", "{2}");
			_tokens.Add("{" + SR.GetString("LD_PercentageRemaining") + "}", "{3}");
			_tokens.Add("{" + SR.GetString("LD_Min") + "}", "{4}");
			_tokens.Add("{" + SR.GetString("LD_Max") + "}", "{5}");

			this.Height = Unit.Pixel(30);
			this.Width = Unit.Pixel(100);
			this.Orientation = System.Web.UI.WebControls.Orientation.Horizontal;
		}
		#endregion // Constructor

		#region Properties

		#region Orientation
		/// <summary>
		/// Indicates the orientation - Horizontal or Vertical.
		/// </summary>
		[DefaultValue(typeof(Orientation), "Horizontal")]
		[LocalizedDescription("LD_P_Orientation")]
		[LocalizedCategory("LC_Layout")]
		public Orientation Orientation
		{
			get
			{
				return (Orientation)this.RunBot.GetValue( (int)PropertyIds.Orientation, System.Web.UI.WebControls.Orientation.Horizontal );
			}
			set
			{
				this.RunBot.SetValue( (int)PropertyIds.Orientation, value );
			}
		}
		#endregion  // Orientation

		#region FillDirection
		/// <summary>
		/// Determines the direction that the fill animates and retracts - FromLeftOrTop or FromRightOrBottom.
		/// </summary>
		[LocalizedCategory("LC_Layout")]
		[DefaultValue(ProgressBarFillDirection.FromLeftOrTop)]
		[LocalizedDescription("LD_P_FillDirection")]
		public ProgressBarFillDirection FillDirection
		{
			get
			{
				return (ProgressBarFillDirection)this.RunBot.GetValue( (int)PropertyIds.FillDirection, ProgressBarFillDirection.FromLeftOrTop );
			}
			set
			{
				this.RunBot.SetValue( (int)PropertyIds.FillDirection, value );
			}
		}
		#endregion  // FillDirection

		#region LabelFormatString
		/// <summary>
		/// Specifies the string used to determine how the name of the overall progress and remaining items are formatted.
		/// </summary>
		[DefaultValue("{1}%")]
		[LocalizedCategory("LC_Label")]
		[LocalizedDescription("LD_P_LabelFormatString")]
		public string LabelFormatString
		{
			get
			{
				return (string)this.RunBot.GetValue( (int)PropertyIds.LabelFormatString, "{1}%" );
			}
			set
			{
				this.RunBot.SetValue( (int)PropertyIds.LabelFormatString, value ); 
				// A tokenized copy is stored next to the raw string. The getters shown here
				// tokenize the raw value again when they are read.
				this.RunBot.SetValue( (int)PropertyIds.TokenizedLabelFormatString, TokenizeFormatString(value) ); 
			}
		}

		/// <summary>
		/// Gets the <see cref="LabelFormatString"/>.
		/// </summary>
		[Browsable(false)]
		public string FormattedLabel
		{
			get
			{
				return Format(TokenizedLabelFormatString);
			}
		}

		[DefaultValue("{1}%")]
		[Browsable(false)]
		private string TokenizedLabelFormatString
		{
			get
			{
				return TokenizeFormatString((string)this.RunBot.GetValue( (int)PropertyIds.LabelFormatString, "{1}%" ));
			}
		}

		/// <summary>
		/// Example with Minimum 0, Maximum 200 and Value 50: {1}=25, {2}=150, {3}=75. The
		/// percentage is truncated toward zero by the int cast, and {3} is always 100 minus that
		/// truncated value.
		/// </summary>
		protected string Format(string tokenizedFormatString)
		{
			string s = tokenizedFormatString;
			
			double max = this.Maximum;
			double min = this.Minimum;
			double valu = this.Value;
			// Maximum must differ from Minimum for this percentage to be meaningful.
			int p = (int)( 100.0 * ( valu - min ) / ( max - min ));
			double r = max - valu;
			int l = 100 - p;
			
			// Uses the current culture, so the numbers follow the request's number format.
			s = string.Format(CultureInfo.CurrentCulture, s, valu, p, r, l, min, max);
			return s;
		}

		private string TokenizeFormatString(string originalFormatString)
		{
			string formatString = originalFormatString;

			Regex regex;

			foreach (System.Collections.DictionaryEntry de in _tokens)
			{
				// Each token key is used as a case-insensitive regular expression, so "{min}" and
				// "{MIN}" both become "{4}".
				regex = new Regex(de.Key.ToString(), RegexOptions.IgnoreCase);
				formatString = regex.Replace(formatString, de.Value.ToString());
			}

			return formatString;
		}
		#endregion  // LabelFormatString


		#region ToolTipFormatString

		/// <summary>
		/// Tooltip shown when hovering over the progress bar.
		/// </summary>
		[LocalizedDescription("LC_ToolTip")]
		[LocalizedCategory("LC_Label")]
		[DefaultValue("{1}%")]
		public override string ToolTip
		{
			get
			{
				return (string)this.RunBot.GetValue( (int)PropertyIds.ToolTipFormatString, "{1}%" );
			}
			set
			{
				// The ToolTip text is stored as a format string. FormattedTooltip supplies the
				// filled-in text.
				this.RunBot.SetValue( (int)PropertyIds.ToolTipFormatString, value ); 
				this.RunBot.SetValue( (int)PropertyIds.TokenizedToolTipFormatString, TokenizeFormatString(value) ); 
			}
		}

		[Browsable(false)]
		private string TokenizedTooltipFormatString
		{
			get
			{
				// Uses an empty default, while the ToolTip getter defaults to "{1}%". When no
				// value has been stored, FormattedTooltip is therefore empty.
				return TokenizeFormatString((string)this.RunBot.GetValue((int)PropertyIds.ToolTipFormatString, ""));
			}
		}

		/// <summary>
		/// Gets the <see cref="ToolTip"/>.
		/// </summary>
		[Browsable(false)]
		public string FormattedTooltip
		{
			get
			{
				return Format(TokenizedTooltipFormatString);
			}
		}

		#endregion  // ToolTipFormatString


		#region LabelAlignment
		/// <summary>
		/// Determines how to vertically align the text of the overall label - LeftOrTop, Center or RightOrBottom.
		/// </summary>
		[LocalizedCategory("LC_Label")]
		[DefaultValue(ProgressBarLabelAlignment.LeftOrTop)]
		[LocalizedDescription("LD_P_InnerLabelAlignment")]
		public ProgressBarLabelAlignment LabelAlignment
		{
			get
			{
				// Stored under the HorizontalAlignment property id even though the property is
				// named LabelAlignment.
				return ( ProgressBarLabelAlignment )RunBot.GetValue( ( int )PropertyIds.HorizontalAlignment, ProgressBarLabelAlignment.LeftOrTop );
			}
			set
			{
				RunBot.SetValue( ( int )PropertyIds.HorizontalAlignment, value );
			}
		}
		#endregion  // LabelAlignment

		#region Value
		/// <summary>
		/// Current value of the progress bar.
		/// </summary>
		[LocalizedDescription("LD_P_Value")]
		[DefaultValue(typeof(double), "0")]
		[LocalizedCategory("LC_Data")]
		public double Value
		{
			get
			{
				return (double)this.RunBot.GetValue( (int)PropertyIds.Value, 0D );
			}
			set
			{
				this.RunBot.SetValue( (int)PropertyIds.Value, value );
			}
		}
		#endregion  // Value

		#region Min
		/// <summary>
		/// Specifies the minimum value of the progress bar.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[DefaultValue(typeof(double), "0")]
		[LocalizedDescription("LD_P_Minimum")]
		public double Minimum
		{
			get
			{
				return (double)this.RunBot.GetValue( (int)PropertyIds.Min, 0.0 );
			}
			set
			{
				this.RunBot.SetValue( (int)PropertyIds.Min, value );
			}
		}
		#endregion  // Min

		#region Max
		/// <summary>
		/// Specifies the maximum value of the progress bar.
		/// </summary>
		[DefaultValue(typeof(double), "100")]
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_P_Maximum")]
		public double Maximum
		{
			get
			{
				return (double)this.RunBot.GetValue( (int)PropertyIds.Max, 100.0 );
			}
			set
			{
				this.RunBot.SetValue( (int)PropertyIds.Max, value );
			}
		}
		#endregion  // Max

		#region Height
		/// <summary>
		/// Specifies the height of the progress bar.
		/// </summary>
		[LocalizedCategory("LC_Layout")]
		[LocalizedDescription("LD_P_Height")]
		[DefaultValue(typeof(System.Web.UI.WebControls.Unit), "30")]
		public override Unit Height
		{
			get { return base.Height; }
			set { base.Height = value; }
		}
		#endregion // Height

		#region Width
		/// <summary>
		/// Specifies the width of the progress bar.
		/// </summary>
		[LocalizedDescription("LD_P_Width")]
		[DefaultValue(typeof(System.Web.UI.WebControls.Unit), "100")]
		[LocalizedCategory("LC_Layout")]
		public override Unit Width
		{
			get { return base.Width;  }
			set { base.Width = value; }
		}
		#endregion // Width

		#region SnapInterval
		/// <summary>
		/// The value in pixels which determines  the smallest amount of progress before the progressbar animates. This number will be converted to a percent based on the size of the bar at runtime.
		/// </summary>
		[DefaultValue(typeof(Unit), "0")]
		[LocalizedDescription("LD_P_SnapInterval")]
		[LocalizedCategory("LC_Data")]
		public Unit SnapInterval
		{
			get
			{
				// The default is zero pixels, parsed with the current culture.
				return (Unit)this.RunBot.GetValue( (int)PropertyIds.SnapInterval, Unit.Parse( "0px", CultureInfo.CurrentCulture ) );
			}
			set
			{
				this.RunBot.SetValue( (int)PropertyIds.SnapInterval, value );
			}
		}
		#endregion  // SnapInterval

		#region FillMode
		/// <summary>
		/// How the fill animates. Expose - exposes undisplayed parts of the fill from top/left and hides the fill from bottom/right.
		/// Shift - shows the most recently filled part of the fill and hides the least recently filled part of the fill.
		/// </summary>
		[DefaultValue(ProgressBarFillMode.Expose)]
		[LocalizedDescription("LD_P_FillMode")]
		[LocalizedCategory("LC_Layout")]
		public ProgressBarFillMode FillMode
		{
			get
			{
				return (ProgressBarFillMode)this.RunBot.GetValue( (int)PropertyIds.FillMode, ProgressBarFillMode.Expose );
			}
			set
			{
				this.RunBot.SetValue( (int)PropertyIds.FillMode, value );
			}
		}
		#endregion  // FillMode

		#region AnimationThreshold
		/// <summary>
		/// The smallest change in value that will result in an animation being played.
		/// New values that result in size changes smaller than the animation threshold
		/// will be applied without animation. Specify a value of -1 to cause the progress
		/// bar to always animate.
		/// </summary>
		[LocalizedDescription("LD_P_AnimationThreshold")]
		[DefaultValue(typeof(double), "5")]
		[LocalizedCategory("LC_Animation")]
		public double AnimationThreshold
		{
			get
			{
				return (double)this.RunBot.GetValue((int)PropertyIds.AnimationThreshold, 5e0);
			}
			set
			{
				this.RunBot.SetValue((int)PropertyIds.AnimationThreshold, value);
			}
		}
		#endregion //AnimationThreshold

		#region AnimationType
		/// <summary>
		/// Specifies the method by which the animation will be performed. Valid constants are: 
		///    LinearTween (constant speed), EaseIn (start animation slow then speed up), EaseOut (start fast then slow down), EaseInOut (combination of EaseIn/EaseOut)
		/// </summary>
		[DefaultValue(AnimationEquationType.EaseIn)]
		[LocalizedDescription("LD_P_AnimationType")]
		[LocalizedCategory("LC_Animation")]
		public AnimationEquationType AnimationType
		{
			get
			{
				return ( AnimationEquationType )RunBot.GetValue( ( int )PropertyIds.AnimationType, AnimationEquationType.EaseIn );
			}
			set
			{
				RunBot.SetValue( ( int )PropertyIds.AnimationType, value );
			}
		}
		#endregion  // AnimationType

		#region AnimationDuration
		/// <summary>
		/// How long is the animation in Milliseconds. Adjust this value based on the Animation Type in order to see the effects of the animation. A value of 0 will disable the animation.
		/// </summary>
		[LocalizedDescription("LD_P_AnimationDuration")]
		[DefaultValue(typeof(int), "200")]
		[LocalizedCategory("LC_Animation")]
		public int AnimationDuration
		{
			get { return this.RunBot.GetValue( (int)PropertyIds.Duration, 200 ); }
			set { this.RunBot.SetValue( (int)PropertyIds.Duration, value); }
		}
		#endregion  // AnimationDuration

		#region ClientEvents

		/// <summary>
		/// Gets the client events.
		/// </summary>
		[System.Web.UI.PersistenceModeAttribute(System.Web.UI.PersistenceMode.InnerProperty)]
		[System.ComponentModel.TypeConverterAttribute( typeof( System.ComponentModel.ExpandableObjectConverter ) )]
		[LocalizedCategory( "LC_Behavior" )]
		[LocalizedDescription( "LD_ClientEvents" )]
		[System.ComponentModel.DesignerSerializationVisibilityAttribute( System.ComponentModel.DesignerSerializationVisibility.Content )]
		public ProgressBarClientEvents ClientEvents
		{
			get 
			{ 
				return (ProgressBarClientEvents)this.GetClientEventsObject(); 
			}
		}

		/// <summary>
		/// Called when we need a client events object.
		/// </summary>
		protected override ClientEventsBase CreateClientEvents()
		{
			// The new object starts tracking view state only if this control already is, so
			// changes made before tracking begins are not saved.
			return new ProgressBarClientEvents(this, this.IsTrackingViewState);
		}

		#endregion // ClientEvents

		#endregion // Properties

		#region Base Class Overrides

		#region CreateRunBot
		/// <summary>
		/// Called when we need a RunBot.
		/// </summary>
		protected override RunBot CreateRunBot()
		{
			// The derived RunBot gives the progress bar its own state and script handling. The
			// base ControlMain getter calls this lazily.
			return new ProgressBarBot(this);
		}
		#endregion // CreateRunBot

		#region CreateRenderer
		/// <summary>
		/// Called when we have to create a renderer.
		/// </summary>
		protected override RendererBase CreateRenderer()
		{
			return new ProgressBarRenderer();
		}
		#endregion // CreateRenderer

		#endregion //Base Class Overrides
	
	}

#endregion // WebProgressBar

}
