/*
 * Month calendar control for ASP.NET Web Forms that runs on the server and hands its output to the
 * renderer returned by CreateRenderer. Most settings are stored in ViewState under short keys.
 * ReadOnly, ValidationGroup, CausesValidation and the RunBot-backed sub-objects store theirs in
 * the RunBot from CreateRunBot instead. The selected date lives in a lazily created
 * CalendarSelectedDates collection and the visible month in a field. Both travel between requests
 * through control state, which OnInit registers, SaveControlState writes and LoadControlState
 * reads back. The next and previous month buttons and the postback flags are persisted through
 * three additional view state slots, whose order TrackViewState, SaveAdditionalViewState and
 * LoadAdditionalViewState must keep in step.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using System.Globalization;
using System.Threading;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Drawing;

namespace Infragistics.Web.UI.EditorControls
{
	#region WebMonthCalendar

	/// <summary>
	/// Marks SelectedDate as the control's value property, so platform features that read a
	/// control's value, such as validators, use that property.
	/// </summary>
	[DefaultEvent("SelectedDateChanged")]
	[ToolboxData("<{0}:WebMonthCalendar runat=\"server\" ></{0}:WebMonthCalendar>")]
	[UltraLicense("WebMonthCalendar")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[Designer("Infragistics.Web.UI.Design.MonthCalendarDesigner,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[ControlValueProperty("SelectedDate")]
	public class WebMonthCalendar : ControlMain
	{
		/// <summary>
		/// Short keys under which each setting is kept in ViewState or the RunBot. Keys must stay
		/// distinct within their store, so F, F1 and F2 are three separate entries. Changing a key
		/// makes values saved under the old key unreadable.
		/// </summary>
		private const string ReadOnlyID = "A";		
		private const string CellSpacingID = "B";		
		private const string DayNameFormatID = "C";		
		private const string NextPrevFormatID = "D";		
		private const string AllowNullID = "E";		
		private const string DropDownYearRowsID = "F";
		private const string DropDownYearColumnsID = "F1";
		private const string DropDownMonthColumnsID = "F2";
		private const string EnableMonthDropDownID = "G";		
		private const string EnableYearDropDownID = "H";
		private const string EnableYearGroupDropDownID = "HH";
        private const string ShowFooterID = "K";		
		private const string ShowNextPrevMonthID = "L";		
		private const string ShowHeaderID = "M";		
		private const string HideOtherMonthDaysID = "N";		
		private const string ChangeMonthToDateClickedID = "O";		
		private const string CultureID = "P";		
		private const string TitleFormatID = "R";
        private const string FooterContentID = "S";
        private const string FirstDayOfWeekID = "T";
        private const string VisibleMonthID = "Q";		
        private const string SelectedDateID = "U";		
        private const string VisibleDayNamesID = "V";		
        private const string MaxDateID = "W";		
        private const string MinDateID = "X";		
        private const string EnableWeekNumbersID = "Y";		
        private const string WeekRuleID = "Z";		
        private const string FocusableID = "Z1";		
        /// <summary>
        /// Internal so other calendar code can reach the same entry. LoadViewState reads the custom
        /// days text from the RunBot under this key.
        /// </summary>
        internal const string CustomDaysID = "Z2";		
        private const string WeekNumberLabelID = "Z3";		
        private const string SelectionTypeID = "Z4";		
        private const string SelectedDatesID = "Z5";		
        private const string CausesValidationID = "Z6";		
        private const string ValidationGroupID = "Z7";		
		/// <summary>
		/// Fallbacks the getters return when nothing of the right type is stored. They match the
		/// DefaultValue attributes on the properties, which the designer compares values against.
		/// </summary>
		private const CalendarTitleFormat TitleFormatDef = CalendarTitleFormat.MonthYear;
		/// <summary>
		/// Used only when the localized default resource for the footer is null or empty. {0:d} is
		/// a composite-format placeholder for a date in the short date pattern.
		/// </summary>
		private const string FooterContentDef = "Today: {0:d}";
		private const int DropDownYearRowsDef = 7;
		private const int DropDownYearColumnsDef = 3;
		private const int DropDownMonthColumnsDef = 2;
		private const int CellSpacingDef = 0;
        
		#region Member Variables

		/// <summary>
		/// Lazily created sub-objects. The two buttons and the postback flags are built with the
		/// current tracking flag and saved through the additional view state. CSS classes, hot
		/// keys, animation, custom days and weekend days are given the RunBot and keep their values
		/// there.
		/// </summary>
		private CalendarAutoPostBackFlags _autoPostBackFlags;
		
		private CalendarCssClasses _cssClasses;
		
		private CalendarCustomDays _customDays;
		
		private CalendarSelectedDates _selectedDates;
		
		private CalendarHotKeys _hotKeys;
		
		private SlideFadeAnimation _listAnimation;
		
		private CalendarWeekendDays _weekendDays;
		
        /// <summary>
        /// Culture parsed from the stored culture name and cached until the Culture setter replaces
        /// it; null means no culture is set.
        /// </summary>
        private CultureInfo _culture;
		
        /// <summary>
        /// Cache for Culture0: the explicit Culture or the thread's culture. The Culture setter
        /// clears it so it is resolved again.
        /// </summary>
        private CultureInfo _culture0;

		/// <summary>
		/// Boxed selected date restored by LoadControlState; stays null when nothing was restored.
		/// </summary>
		private object _selectedDate;
		
		/// <summary>
		/// Boxed DateTime set by the VisibleMonth setter or by LoadControlState. Null or
		/// DateTime.MinValue means no explicit month, and GetVisibleMonth then derives one.
		/// </summary>
		private object _visibleMonth;
		
		private TextImageButton _next;
		
		private TextImageButton _prev;

		/// <summary>フォーカス</summary>
		internal bool setFocus;

		#endregion  //Member Variables

		#region Public Properties

		#region Data

		#region SelectedDate

		/// <summary>
		/// 選択された日付を取得または設定します
		/// </summary>
		[DefaultValue(typeof(DateTime), "")]
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_WebMonthCalendar_P_SelectedDate")]
		[NotifyParentProperty(true)]
		[Bindable(true)]
		public DateTime SelectedDate
		{
			// Reads the single date from SelectedDates. With nothing selected, it returns today
			// when AllowNull is false, but only at run time after view state tracking has started.
			// In the designer or before tracking, DateTime.MinValue stands for no date.
			get
			{
				DateTime selDate = this.SelectedDates.GetSelectedDate;
				if (!selDate.Equals(DateTime.MinValue))
					return selDate;
				if (!AllowNull && !IsDefault)
					return DateTime.Today;
				else
					return DateTime.MinValue;
			}
			set
			{
				// The collection is cleared before anything is added, so assigning always replaces
				// a multi-date selection with at most one date.
				CalendarSelectedDates seldts = this.SelectedDates;
				seldts.RangeMax = seldts.RangeMax = DateTime.MinValue;
				seldts.Clear();
				// DateTime.MinValue, and any other date in year 1, leaves the selection empty
				// instead of being stored. Assigning MinValue therefore clears the date.
				if (!DateTime.MinValue.Equals(value) && value.Year > 1)
					seldts.Add(value);
			}
		}

		/// <summary>
		/// ControlStateから復元された選択日付を取得します
		/// </summary>
		internal object SelectedDateFromControlState
		{
			// Returns the raw boxed value with no fallback to today. It is null when no control
			// state arrived, or when two or more dates were selected at save time.
			get
			{
				return this._selectedDate;
			}
		}

		#endregion SelectedDate

		#region MaxDate

		/// <summary>
		/// 選択できる最大の日付情報を取得または設定します
		/// </summary>
        
        [NotifyParentProperty(true)]
		[DefaultValue(typeof(DateTime), "2500-12-31")]
		[LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WebMonthCalendar_P_MaxDate")]
		public DateTime MaxDate
		{
			// Falls back to the last day of year 2500 when no DateTime is stored. The setter
			// stores any value as given, and GetVisibleMonth clamps its computed month to this
			// bound.
			get
			{
				object val = this.ViewState[MaxDateID];
				if (!(val is DateTime))
					return new DateTime(2500, 12, 31);
				return (DateTime)val;
			}
			set
			{
				this.ViewState[MaxDateID] = value;

			}
		}

		#endregion MaxDate

		#region MinDate

		/// <summary>
		/// 選択できる最小の日付情報を取得または設定します
		/// </summary>
        
		[DefaultValue(typeof(DateTime), "1500-1-1")]
		[LocalizedCategory("LC_Behavior")]		
		[LocalizedDescription("LD_WebMonthCalendar_P_MinDate")]
		[NotifyParentProperty(true)]
		public DateTime MinDate
		{
			// Falls back to the first day of year 1500 when no DateTime is stored. It is the lower
			// bound GetVisibleMonth clamps to when called with property false.
			get
			{
				object val = this.ViewState[MinDateID];
				if (!(val is DateTime))
					return new DateTime(1500, 1, 1);
				return (DateTime)val;
			}
			set
			{
				this.ViewState[MinDateID] = value;

			}
		}

		#endregion MinDate
		
		/// <summary>
		/// VisibleMonth
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebMonthCalendar_P_VisibleMonth")]
		[DefaultValue(typeof(DateTime), "")]
		[LocalizedCategory("LC_Behavior")]
		public DateTime VisibleMonth
		{
			// Property mode of GetVisibleMonth: returns the explicit or derived month without the
			// MinDate/MaxDate clamp. In the designer or before tracking, it returns only an
			// explicitly set month, or MinValue.
			get
			{
                return GetVisibleMonth(true);
			}
			set
			{
                // Ignored in the designer, so a design-time assignment never reaches the field.
                if (!this.DesignMode)
				    _visibleMonth = value;
			}
		}

        /// <summary>
        /// Resolves the month to show, trying the explicit month, then the selected date, then
        /// today. With property true it stops there, or even earlier when IsDefault holds. With
        /// property false the result is clamped into MinDate..MaxDate. Example: with the default
        /// bounds and an explicit month in year 1400, property false returns MinDate (first day of
        /// 1500), while property true returns the year-1400 value.
        /// </summary>
        internal DateTime GetVisibleMonth(bool property)
        {
            object obj = _visibleMonth;
            DateTime visibleMonth = DateTime.MinValue;
            // A stored MinValue counts as no value, so it never overrides the fallbacks below.
            if (obj is DateTime && !visibleMonth.Equals(obj))
            {
                visibleMonth = (DateTime)obj;
            }
            if (property && this.IsDefault)
                return visibleMonth;
            if (DateTime.MinValue.Equals(visibleMonth))
            {
                // SelectedDate already yields today when AllowNull is false at run time, so this
                // today fallback is reached only when that getter returns MinValue.
                if (DateTime.MinValue.Equals(visibleMonth = this.SelectedDate))
                    visibleMonth = DateTime.Today;
            }
            if (property)
                return visibleMonth;
            // A bound equal to DateTime.MinValue turns off that side of the clamp. The value
            // returned is the whole MinDate or MaxDate, not the first day of its month.
            if (!DateTime.MinValue.Equals(this.MinDate) && (DateTime)(obj = this.MinDate) > visibleMonth)
                return (DateTime)obj;
            if (!DateTime.MinValue.Equals(this.MaxDate) && (DateTime)(obj = this.MaxDate) < visibleMonth)
                return (DateTime)obj;
            return visibleMonth;
        }


		#endregion  //Data

		#region Appearance

		#region CellSpacing


		/// <summary>
		/// CellSpacing
		/// </summary>
        
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebMonthCalendar_P_CellSpacing")]
		[LocalizedCategory("LC_Appearance")]
        [DefaultValue(CellSpacingDef)]
		public int CellSpacing
		{
			// A missing or non-int entry gives 0. The setter stores any int, negative values
			// included.
			get
			{
                object obj = this.ViewState[CellSpacingID];
                if (!(obj is Int32))
                    return CellSpacingDef;
                return (int)obj;
			}
			set
			{
			    this.ViewState[CellSpacingID] = value;

			}
		}

		#endregion CellSpacing

		#region DropDownYearRows

		/// <summary>
		/// 年ドロップダウンの表示行数を取得または設定します
		/// </summary>
        
		[NotifyParentProperty(true)]
		[DefaultValue(DropDownYearRowsDef)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_DropDownYearRows")]
		public int DropDownYearRows
		{
			get
			{
				object val = this.ViewState[DropDownYearRowsID];
				if (!(val is int))
					return DropDownYearRowsDef;
				return (int)val;
			}
			// Out-of-range values are clamped silently rather than rejected, so 0 is stored as 1
			// and 50 as 30.
			set
			{
				if (value < 1)
					value = 1;

				if (value > 30)
					value = 30;

				this.ViewState[DropDownYearRowsID] = value;

			}
		}

		#endregion DropDownYearRows

		#region DropDownYearColumns

		/// <summary>
		/// 年ドロップダウンの列数を取得または設定します
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(DropDownYearColumnsDef)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_DropDownYearColumns")]
		public int DropDownYearColumns
		{
			get
			{
				object val = this.ViewState[DropDownYearColumnsID];
				if (!(val is int))
					return DropDownYearColumnsDef;
				return (int)val;
			}
			set
			{
				// Clamped to 1..8; for example, 12 is stored as 8.
				if (value < 1)
					value = 1;

				if (value > 8)
					value = 8;

				this.ViewState[DropDownYearColumnsID] = value;

			}
		}

		#endregion DropDownYearColumns

		#region DropDownMonthColumns

		/// <summary>
		/// 月ドロップダウンの列数を取得または設定します
		/// </summary>
        
        [NotifyParentProperty(true)]
		[DefaultValue(DropDownMonthColumnsDef)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_DropDownMonthColumns")]
		public int DropDownMonthColumns
		{
			get
			{
				object val = this.ViewState[DropDownMonthColumnsID];
				if (!(val is int))
					return DropDownMonthColumnsDef;
				return (int)val;
			}
			set
			{
				// Clamped to 1..4; for example, 0 is stored as 1 and 5 as 4.
				if (value < 1)
					value = 1;

				if (value > 4)
					value = 4;

				this.ViewState[DropDownMonthColumnsID] = value;

			}
		}

		#endregion DropDownMonthColumns

		#region FooterContent

		/// <summary>
		/// 下部行に表示するフッターを指定します
		/// </summary>
		/// <remarks>
		/// <p class="body"><b>注意点：</b>ここで文字列フォーマットを指定した場合でも、有効的なフォーマットではなかった場合で値を正しく設定できません。プロパティブラウザーの使用を推奨します。</p>
		/// </remarks>
	
		[NotifyParentProperty(true)] 
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_FooterContent")]
		public string FooterContent
		{
			// A stored string wins, even an empty one. Otherwise the localized default resource is
			// used, and FooterContentDef only when that resource is null or empty.
			get
			{
				object objValue = this.ViewState[FooterContentID];

				if ( objValue is string )
					return (string)objValue;

				string val = SR.GetString("LD_WebMonthCalendar_P_FooterContent_Default");

				if ( val == null || val.Length == 0)
					val = FooterContentDef;

				return val;
			}
			set
			{
				// Works out the effective current text with the same fallback chain as the getter
				// and skips the write when the new value equals it. On a fresh control, assigning
				// the default text therefore leaves ViewState untouched and
				// ShouldSerializeFooterContent false.
				object min = this.ViewState[FooterContentID];
				string d1;
				
				if (min is string)
					d1 = (string)min;
				else
					d1 = null;
				
				if (d1 == null)
					d1 = SR.GetString("LD_WebMonthCalendar_P_FooterContent_Default");

				if ( d1 == null || d1.Length == 0)
					d1 = FooterContentDef;

				if (d1.Equals(value))
					return;

				this.ViewState[FooterContentID] = value;

			}
		}

		/// <summary>
		/// シリアライズ対象かどうかを取得するメソッド
		/// </summary>
		/// <returns>シリアライズ対象かどうか</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeFooterContent()
		{
		    // True whenever any entry exists, even one that holds the default text.
		    return !(this.ViewState[FooterContentID] == null);
		}

		/// <summary>
		/// FooterContentの情報を初期化するメソッド
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFooterContent()
		{
		    // Removes the entry instead of writing the default, so the getter falls back again. It
		    // then asks WebTextEditor.UpdateDesigner to refresh the FooterContent property.
		    if (this.ViewState[FooterContentID] != null)
		    {
		        this.ViewState.Remove(FooterContentID);
		        WebTextEditor.UpdateDesigner(this, "FooterContent");
		    }
		}

		#endregion FooterContent

		#region WeekNumberLabel

		/// <summary>
		/// 週番号列のヘッダーラベルを取得または設定します。
		/// </summary>
        
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_WeekNumberLabel")]
		[NotifyParentProperty(true)]
		public string WeekNumberLabel
		{
			// Never returns null: a missing or non-string entry reads as an empty string.
			get
			{
				object val = this.ViewState[WeekNumberLabelID];
				if (!(val is string))
					return string.Empty;
				return (string)val;
			}
			set
			{
				this.ViewState[WeekNumberLabelID] = value;

			}
		}

		#endregion  //WeekNumberLabel

        #region ValidationGroup

		[LocalizedDescription("LD_TextEditor_ValidationGroup")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ValidationGroup
		{
			// Kept in the RunBot instead of ViewState, with an empty string as the default.
			get
			{
                return this.RunBot.GetValue(ValidationGroupID, string.Empty);
			}
			set
			{
				// A value containing a comma, a double quote or a single quote is rejected with an
				// ArgumentException before anything is stored. Null skips the check and is passed
				// to the RunBot as is.
				if (value != null)
				{
					int i;
					if ((i = value.IndexOf(',')) >= 0 || (i = value.IndexOf('\"')) >= 0 || (i = value.IndexOf('\'')) >= 0)
					{
                        string message = SR.GetString("LS_TextEditor_ValidationGroupException");
						throw new ArgumentException(message);
					}
				}
				this.RunBot.SetValue(ValidationGroupID, value);
			}
		}

		#endregion //ValidationGroup
        
		#region ShowNextPrevMonth
		/// <summary>
		/// 現在の月以外の月へボタンを表示させるかどうかを指定する
        /// <br /><br />"NextButton" , "PrevButton"
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[DefaultValue(true)]
		[LocalizedDescription("LD_WebMonthCalendar_P_ShowNextPrevMonth")]
		public bool ShowNextPrevMonth
		{
			// Like the other boolean settings in this class, a missing or non-bool ViewState entry
			// yields the default named in the DefaultValue attribute, here true.
			get
			{
				object val = this.ViewState[ShowNextPrevMonthID];
				if (!(val is bool))
					return true;
				return (bool)val;
			}
			set
			{
				this.ViewState[ShowNextPrevMonthID] = value;

			}
		}

		#endregion ShowNextPrevMonth

		#region ShowHeader

		/// <summary>
		/// ヘッダーを表示させるかどうかを指定する
		/// </summary>
        
		[NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(true)]
		[LocalizedDescription("LD_WebMonthCalendar_P_ShowHeader")]
		public bool ShowHeader
		{
			get
			{
				object val = this.ViewState[ShowHeaderID];
				if (!(val is bool))
					return true;
				return (bool)val;
			}
			set
			{
				this.ViewState[ShowHeaderID] = value;

			}
		}

		#endregion ShowHeader

        #region EnableMonthDropDown

		/// <summary>
		/// モード変更ドロップダウンを使用可能にするかどうかを指定する
		/// </summary>
        
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_EnableMonthDropDown")]
		public bool EnableMonthDropDown
		{
			get
			{
				object val = this.ViewState[EnableMonthDropDownID];
				if (!(val is bool))
					return true;
				return (bool)val;
			}
			set
			{
				this.ViewState[EnableMonthDropDownID] = value;

			}
		}

		#endregion

		#region EnableYearDropDown

		/// <summary>
		/// 年ドロップダウンメニューを使用可能にするかどうかを指定する
		/// </summary>
        
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_EnableYearDropDown")]
		public bool EnableYearDropDown
		{
			get
			{
				object val = this.ViewState[EnableYearDropDownID];
				if (!(val is bool))
					return true;
				return (bool)val;
			}
			set
			{
				this.ViewState[EnableYearDropDownID] = value;

			}
		}

		#endregion EnableYearDropDown

		#region EnableYearGroupDropDown

		/// <summary>
		/// 年グループドロップダウンメニューを使用可能にするかどうかを指定する
		/// </summary>
        
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_EnableYearGroupDropDown")]
		public bool EnableYearGroupDropDown
		{
			get
			{
				object val = this.ViewState[EnableYearGroupDropDownID];
				if (!(val is bool))
					return true;
				return (bool)val;
			}
			set
			{
				this.ViewState[EnableYearGroupDropDownID] = value;

			}
		}

		#endregion EnableYearGroupDropDown

		#region ShowFooter

		/// <summary>
		/// フッターを表示するかどうかを指定する必要がある
		/// </summary>
        
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_ShowFooter")]
		[DefaultValue(true)]
		public bool ShowFooter
		{
			get
			{
				object val = this.ViewState[ShowFooterID];

				if (!(val is bool))
					return true;

				return (bool)val;
			}
			set
			{
				this.ViewState[ShowFooterID] = value;

			}
		}
		#endregion ShowFooter
        
		#region ReadOnly


		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_ReadOnly")]
		public bool ReadOnly
		{
			// Stored in the RunBot rather than ViewState, like ValidationGroup and
			// CausesValidation.
			get
			{
                return this.RunBot.GetValue(ReadOnlyID, false);
			}
			set
			{
				this.RunBot.SetValue(ReadOnlyID, value);
			}
		}

		#endregion //ReadOnly

		#region AllowNull

		/// <summary>
		/// トレスキーでnullへ設定することを許可させるかどうかを指定する
		/// </summary>
        
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_AllowNull")]
		[DefaultValue(true)]
		public bool AllowNull
		{
			// Also decides SelectedDate's fallback: when false, an empty selection reads as today
			// at run time.
			get
			{
				object val = this.ViewState[AllowNullID];
				if (!(val is bool))
					return true;
				return (bool)val;
			}
			set
			{
				this.ViewState[AllowNullID] = value;

			}
		}

		#endregion AllowNull

		#region ChangeMonthToDateClicked

		/// <summary>
		/// 月カレンダー外の日付が選択された時に月も移動させるかどうかを指定する必要がある
		/// </summary>
       
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_ChangeMonthToDateClicked")]
		[DefaultValue(false)]
		public bool ChangeMonthToDateClicked
		{
			get
			{
				object val = this.ViewState[ChangeMonthToDateClickedID];
				if (!(val is bool))
					return false;
				return (bool)val;
			}
			set
			{
				this.ViewState[ChangeMonthToDateClickedID] = value;
			}
		}
		#endregion ChangeMonthToDateClicked

		#region HideOtherMonthDays

		/// <summary>
		/// 先月・今月以外の日を非表示とさせるかどうかを指定する
		/// </summary>
        
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_HideOtherMonthDays")]
		public bool HideOtherMonthDays
		{
			get
			{
                object val = this.ViewState[HideOtherMonthDaysID];
				
				if (!(val is bool))
					return false;
				
				return (bool)val;
			}

			set
			{
				this.ViewState[HideOtherMonthDaysID] = value;
			}
		}

		#endregion HideOtherMonthDays
		
		#region EnableWeekNumbers

		/// <summary>
		/// 週数を表示させるかどうかを指定する
		/// </summary>
    
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_EnableWeekNumbers")]
		public bool EnableWeekNumbers
		{
			get
			{
				object val = this.ViewState[EnableWeekNumbersID];
				
				if (!(val is bool))
					return false;
				
				return (bool)val;
			}
			set
			{
				this.ViewState[EnableWeekNumbersID] = value;
			}
		}

		#endregion  //EnableWeekNumber
        
		#region SelectionType

		/// <summary>複数日付処理有効無効フラグを取得または設定します</summary>
		[DefaultValue(CalendarSelectionType.Single)]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebMonthCalendar_P_SelectionType")]
		public CalendarSelectionType SelectionType
		{
			get
			{
				object val = this.ViewState[SelectionTypeID];
				if (!(val is CalendarSelectionType))
					return CalendarSelectionType.Single;
				return (CalendarSelectionType)val;
			}
			set
			{
				this.ViewState[SelectionTypeID] = value;
			}
		}

        #endregion SelectionType

        #region Focusable

		/// <summary>製品のサーバにフォーカスを設定した場合フォーカス出力可能にするかどうかを指定します</summary>
        [NotifyParentProperty(true)]
		[DefaultValue(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebMonthCalendar_P_Focusable")]
		public bool Focusable
		{
			get
			{
				object val = this.ViewState[FocusableID];
				if (!(val is bool))
					return true;
				return (bool)val;
			}
			set
			{
				this.ViewState[FocusableID] = value;
			}
		}

		#endregion Focusable
        
		#region CausesValidation

		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[LocalizedDescription("LD_TextEditor_CausesValidation")]
		public bool CausesValidation
		{
			get
			{
				return this.RunBot.GetValue(CausesValidationID, false);
			}
			set
			{
				this.RunBot.SetValue(CausesValidationID, value);
			}
		}

		#endregion //CausesValidation
        
		#region DayNameFormat

		/// <summary>
		/// 月カレンダーの日付フォーマット形式を指定する必要がある
		/// </summary>
        
		[NotifyParentProperty(true)]
		[DefaultValue(DayNameFormat.Short)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_DayNameFormat")]
		public DayNameFormat DayNameFormat
		{
			get
			{
				object val = this.ViewState[DayNameFormatID];
				if (!(val is DayNameFormat))
					return DayNameFormat.Short;
				return (DayNameFormat)val;
			}
			set
			{
				this.ViewState[DayNameFormatID] = value;
			}
		}

		#endregion DayNameFormat

		#region VisibleDayNames

		/// <summary>
		/// 表示 / 非表示 の曜日を指定する
		/// </summary>
        
		[NotifyParentProperty(true)]
		[DefaultValue(VisibleDays.AllDays)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_VisibleDayNames")]
		public VisibleDays VisibleDayNames
		{
			get
			{
				object val = this.ViewState[VisibleDayNamesID];
				if (!(val is VisibleDays))
					return VisibleDays.AllDays;
				return (VisibleDays)val;
			}
			set
			{
				this.ViewState[VisibleDayNamesID] = value;
			}
		}

		#endregion //VisibleDayNames

		#region FirstDayOfWeek

		/// <summary>
		/// ユーザーブラウザーの地域の初日取得または表示の指定の初日をセットする	
		/// </summary>

		[NotifyParentProperty(true)]
		[DefaultValue(FirstDayOfWeek.Default)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_FirstDayOfWeek")]
		public FirstDayOfWeek FirstDayOfWeek
		{
			// Uses the web FirstDayOfWeek enum; its Default member stands for no explicitly chosen
			// first day.
			get
			{
				object val = this.ViewState[FirstDayOfWeekID];

				if (!(val is FirstDayOfWeek))
					return FirstDayOfWeek.Default;

				return (FirstDayOfWeek)val;
			}
			set
			{
				this.ViewState[FirstDayOfWeekID] = value;
			}
		}

		#endregion FirstDayOfWeek

		#region NextPrevFormat


		/// <summary>
		/// 先月/翌月ボタンの表現フォーマットを指定する必要がある
		/// </summary>
        
		[NotifyParentProperty(true)]
		[DefaultValue(NextPrevFormat.CustomText)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_NextPrevFormat")]
		public NextPrevFormat NextPrevFormat
		{
			get
			{
				object val = this.ViewState[NextPrevFormatID];
				if (!(val is NextPrevFormat))
					return NextPrevFormat.CustomText;
				return (NextPrevFormat)val;
			}
			set
			{
				this.ViewState[NextPrevFormatID] = value;

			}
		}

		#endregion NextPrevFormat

		#region TitleFormat

		/// <summary>
		/// 日付選択領域の上にある月／年表示のタイトルの表現を取得または設定します
		/// </summary>
		/// <remarks>
		/// [NOTE]
		/// このプロパティに"MonthYear、Month、Year"のいずれかをセットすると、
		/// "MonthDropDown"と"YearDropDown"が有効になる。
		/// </remarks>
        
		[NotifyParentProperty(true)]
		[DefaultValue(TitleFormatDef)]
		[LocalizedCategory("LC_Appearance")]		
		[LocalizedDescription("LD_WebMonthCalendar_P_TitleFormat")]
		public CalendarTitleFormat TitleFormat
		{
			get
			{
				object val = this.ViewState[TitleFormatID];
				if (!(val is CalendarTitleFormat))
					return TitleFormatDef;
				return (CalendarTitleFormat)val;
			}
			set
			{
				this.ViewState[TitleFormatID] = value;
			}
		}

		#endregion TitleFormat

		#region WeekRule

		/// <summary>週の先頭の指定（地域によって異なる）を取得または設定します</summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(CalendarWeekRule.FirstDay)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebMonthCalendar_P_WeekRule")]
		public CalendarWeekRule WeekRule
		{
			// Uses System.Globalization.CalendarWeekRule. With the FirstDay default, week 1 is the
			// week that contains January 1.
			get
			{
				object val = this.ViewState[WeekRuleID];
				if (!(val is CalendarWeekRule))
					return CalendarWeekRule.FirstDay;
				return (CalendarWeekRule)val;
			}
			set
			{
				this.ViewState[WeekRuleID] = value;
			}
		}

		#endregion WeekRule

		#endregion  //Appearance

		#region Design

		#region BackColor / ForeColor / BorderColor / BorderWidth / BorderStyle / CssClass


		/// <summary>
		/// BackColor
		/// </summary>
        
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		public override Color BackColor
		{
			// These appearance overrides pass straight through to the base WebControl and only add
			// the NotifyParentProperty and color editor attributes.
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;

			}
		}

		/// <summary>
		/// ForeColor
		/// </summary>
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;

			}
		}

		/// <summary>
		/// BorderColor
		/// </summary>
        
		[NotifyParentProperty(true)]
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public override Color BorderColor
		{
			get
			{
				return base.BorderColor;
			}
			set
			{
				base.BorderColor = value;

			}
		}

		/// <summary>
		/// BorderWidth
		/// </summary>
        
		[NotifyParentProperty(true)]
		public override Unit BorderWidth
		{
			get
			{
				return base.BorderWidth;
			}
			set
			{
				base.BorderWidth = value;

			}
		}

		/// <summary>
		/// BorderStyle
		/// </summary>
        
		[NotifyParentProperty(true)]
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle = value;

			}
		}

		/// <summary>
		/// CssClass
		/// </summary>
        
		[NotifyParentProperty(true)]
		public override string CssClass
		{
			get
			{
				return base.CssClass;
			}
			set
			{
				base.CssClass = value;

			}
		}

		#endregion CssClass

		#region CssClasses

		/// <summary>
		/// 手動でのCssクラス名を適用させるプロパティ
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("LD_WebMonthCalendar_P_CssClasses")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Appearance")]
		public CalendarCssClasses CssClasses
		{
			// Created on first access with the RunBot, which holds its values. Because reading
			// this property creates the object, ShouldSerializeCssClasses tests the field instead.
			get
			{
				if (this._cssClasses == null)
				{
					this._cssClasses = new CalendarCssClasses(this.RunBot);
				}

				return this._cssClasses;
			}
		}

		/// <summary>
		/// シリアライズ対象かどうかを取得するメソッド
		/// </summary>
		/// <returns>シリアライズ対象かどうか</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCssClasses()
		{
			return (this._cssClasses != null && !this._cssClasses.IsEmpty);
		}

		/// <summary>
		/// CssClassesの情報を初期化するメソッド
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCssClasses()
		{
			// Resets only when the object exists and is non-empty, so a reset never creates it.
			// The other Reset methods for sub-objects follow the same pattern.
			if (this.ShouldSerializeCssClasses())
			{
				this.CssClasses.Reset();
			}
		}

		#endregion  //CssClasses

		#region HotKeys
		/// <summary>
		/// 簡易キーコードを設定するプロパティ
		/// </summary>
        
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_WebMonthCalendar_P_HotKeys")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		public CalendarHotKeys HotKeys
		{
			// Same lazy, RunBot-backed pattern as CssClasses.
			get
			{
				if (this._hotKeys == null)
				{
					this._hotKeys = new CalendarHotKeys(this.RunBot);
				}

				return this._hotKeys;
			}
		}

		/// <summary>
		/// シリアライズ対象かどうかを取得するメソッド
		/// </summary>
		/// <returns>シリアライズ対象かどうか</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHotKeys()
		{
			return (this._hotKeys != null && !this._hotKeys.IsEmpty);
		}

		/// <summary>
		/// HotKeysの情報を初期化するメソッド
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHotKeys()
		{
			if (this.ShouldSerializeHotKeys())
			{
				this.HotKeys.Reset();
			}
		}

		#endregion HotKeys

		#region ListAnimation

		/// <summary>
		/// リストアニメーションを設定するプロパティ
		/// </summary>
        
		[LocalizedDescription("LD_WebMonthCalendar_P_ListAnimation")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		public SlideFadeAnimation ListAnimation
		{
			get
			{
				if (this._listAnimation == null)
				{
					this._listAnimation = new SlideFadeAnimation(this.RunBot, "ListAnimation");
				}

				return this._listAnimation;
			}
		}

		/// <summary>
		/// シリアライズ対象かどうかを取得するメソッド
		/// </summary>
		/// <returns>シリアライズ対象かどうか</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeListAnimation()
		{
			return (this._listAnimation != null && !this._listAnimation.IsEmpty);
		}

		/// <summary>
		/// ListAnimationの情報を初期化するメソッド
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetListAnimation()
		{
			if (this.ShouldSerializeListAnimation())
			{
				this.ListAnimation.Reset();
			}
		}
		#endregion ListAnimation

		#region Client Events

		/// <summary>
		/// クライアント側で発生するイベントを設定するプロパティ
		/// </summary>
        
		[LocalizedDescription("LD_P_ClientEvents")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[NotifyParentProperty(true)]
		public virtual CalendarClientEvents ClientEvents
		{
			// The base class builds this object through CreateClientEvents below, so the cast
			// holds as long as that override returns a CalendarClientEvents.
			get
			{
				return (CalendarClientEvents)base.GetClientEventsObject();
			}
		}

		/// <summary>
		/// クライアントイベントオブジェクトを作ってかえす関数
		/// </summary>
		/// <returns>クライアントイベント</returns>
		protected override ClientEventsBase CreateClientEvents()
		{
			// Passes the current tracking flag so the new object starts tracking if the control
			// already does.
			return new CalendarClientEvents(this,this.IsTrackingViewState);
		}

		#endregion //Client Events

		#region Buttons

		/// <summary>
		/// 次の月のボタン情報を設定する
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// プロパティとして以下の設定を行うことができます。
		/// <ul>
		/// <li><b>ButtonMode</b>になるボタンのモード設定で、複数の指定方法が可能です。</li>
		/// <li><b>ButtonStyle</b>CSSを直接指定することなしに、様々な固定スタイルを呼び出してボタンに適用することが可能です。Classic、Funkyを適用させることができ、カスタマイズはできません。</li>
		/// <li><b>Text</b>押しボタンのテキストを指定します。</li>
		/// <li><b>ImageUrl</b>ボタンの表示がイメージボタンになる為、イメージへパスを適用します。<b>ButtonText</b>プロパティに&lt;div&gt;を設定しているとき、ImageUrlを適用すると&lt;div&gt;は使用できなくなる為、&lt;table&gt;、&lt;span&gt;にして下さい。</li>
		/// <li><b>Visible</b>ボタンが実行および表示できるかどうかを決定します。</li>
		/// <li><b>Width,Heightプロパティ</b>幅・高さを示し、プロパティブラウザーで設定した時にユニットを指定しないと警告が出力されます。ユニットはpxを使って下さい。</li>
		/// </ul>
		/// </p>
		/// <p class="body">
		/// [NOTE]今月以外の月も表示している場合、選択不可能な月は、IsNotOverRange=trueとします。このプロパティには直接値を設定できません。
		/// </p>
		/// </remarks>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("LC_Appearance")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_WebMonthCalendar_P_NextMonthButton")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public TextImageButton NextMonthButton
		{
			// Created with the tracking flag instead of the RunBot. Its state is saved in slot 0
			// of the additional view state.
			get
			{
				if (this._next == null)
				{
					this._next = new TextImageButton(this.IsTrackingViewState);
				}
				return this._next;
			}
		}

		/// <summary>
		/// シリアライズ対象かどうかを取得するメソッド
		/// </summary>
		/// <returns>シリアライズ対象かどうか</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeNextMonthButton()
		{
			return (this._next != null && !this._next.IsEmpty);
		}

		/// <summary>
		/// NextMonthButtonの情報を初期化するメソッド
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetNextMonthButton()
		{
            if (ShouldSerializeNextMonthButton())
            {
                NextMonthButton.Reset();
            }
		}

		/// <summary>
		/// 先月のボタン情報を設定する
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// プロパティとして以下の設定を行うことができます。
		/// <ul>
		/// <li><b>ButtonMode</b>になるボタンのモード設定で、複数の指定が可能です。</li>
		/// <li><b>ButtonStyle</b>Cssを直接指定することなしにスタイルをコレクションから呼び出してボタンに適用することでき、カスタマイズはできません。
		/// Classic、Funkyを適用させることができる</li>
		/// <li><b>Text</b>押しボタンのテキストを指定します。</li>
		/// <li><b>ImageUrl</b>へパスを適用するとボタンの表示がイメージボタンになる為、 ButtonText プロパティに &lt;div&gt;を設定します。使用できなくなる為、&lt;table&gt;、 &lt;span&gt;にして下さい。</li>
		/// <li><b>Visible</b>ボタンが実行および表示できるかどうかを決定します。</li>
		/// <li><b>Width,Heightプロパティ</b>幅・高さを示し、プロパティウィンドウで設定した時にユニットを指定しないと警告が出力されます。ユニットはpxを使って下さい。</li>
		/// </ul>
		/// </p>
		/// <p class="body">
		/// [NOTE]今月以外の月も表示している場合、選択不可能な月は、IsNotOverRange=trueとします。このプロパティには直接値を設定できません。
		/// </p>
		/// </remarks>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("LC_Appearance")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WebMonthCalendar_P_PreviousMonthButton")]
		public TextImageButton PreviousMonthButton
		{
			// Created with the tracking flag. Its state is saved in slot 1 of the additional view
			// state.
			get
			{
				if (this._prev == null)
				{
					this._prev = new TextImageButton(this.IsTrackingViewState);
				}

				return this._prev;
			}
		}

		/// <summary>
		/// シリアライズ対象かどうかを取得するメソッド
		/// </summary>
		/// <returns>シリアライズ対象かどうか</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializePreviousMonthButton()
		{
			return (this._prev != null && !this._prev.IsEmpty);
		}

		/// <summary>
		/// PreviousMonthButtonの情報を初期化するメソッド
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetPreviousMonthButton()
		{
			if (this.ShouldSerializePreviousMonthButton())
			{
				this.PreviousMonthButton.Reset();
			}
		}
		#endregion  //Buttons

		#region Behavior

		#region AutoPostBackFlags

		/// <summary>
		/// AutoPostBackFlags
		/// </summary>
        
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_WebMonthCalendar_P_AutoPostBackFlags")]
		public CalendarAutoPostBackFlags AutoPostBackFlags
		{
			// Created with the tracking flag. Its state is saved in slot 2 of the additional view
			// state.
			get
			{
				if (this._autoPostBackFlags == null)
				{
					this._autoPostBackFlags = new CalendarAutoPostBackFlags(this.IsTrackingViewState);
				}
				return this._autoPostBackFlags;
			}
		}

		/// <summary>
		/// シリアライズ対象かどうかを取得するメソッド
		/// </summary>
		/// <returns>シリアライズ対象かどうか</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			return (this._autoPostBackFlags != null && !this._autoPostBackFlags.IsEmpty);
		}

		/// <summary>
		/// AutoPostBackFlagsの情報を初期化するメソッド
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAutoPostBackFlags()
		{
			if (this.ShouldSerializeAutoPostBackFlags())
			{
				this.AutoPostBackFlags.Reset();
			}
		}
		#endregion //AutoPostBackFlags

		#endregion Behavior

		#region CustomDays

        
		[LocalizedDescription("LD_WebMonthCalendar_P_CustomDays")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Appearance")]
		[NotifyParentProperty(true)]
		public CalendarCustomDays CustomDays
		{
			// RunBot-backed collection that LoadViewState refills from the RunBot text stored
			// under CustomDaysID.
			get
			{
				if (this._customDays == null)
				{
					this._customDays = new CalendarCustomDays(this.RunBot);
				}
				return this._customDays;
			}
		}

		/// <summary>
		/// シリアライズ対象かどうかを取得するメソッド
		/// </summary>
		/// <returns>シリアライズ対象かどうか</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCustomDays()
		{
			// Checks Count instead of an IsEmpty flag, and ResetCustomDays clears the collection
			// rather than calling Reset.
			return (this._customDays != null && this._customDays.Count > 0);
		}

		/// <summary>
		/// CustomDaysの情報を初期化するメソッド
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCustomDays()
		{
			if (this.ShouldSerializeCustomDays())
			{
				this.CustomDays.Clear();
			}
		}
		#endregion //CustomDays

		#region SelectedDates


		/// <summary>複数日時を保存するコレクションを取得します</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[NotifyParentProperty(true)]
		[Browsable(false)]
		public CalendarSelectedDates SelectedDates
		{
			// Created on first access without the RunBot. SelectedDate reads and writes through
			// this collection.
			get
			{
				if (this._selectedDates == null)
				{
					this._selectedDates = new CalendarSelectedDates();
				}
				return this._selectedDates;
			}
		}
		#endregion  //SelectedDates

		#region WeekendDays
		/// <summary>
		/// セルの表現を決めることができます。
		/// </summary>
        
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebMonthCalendar_P_WeekendDays")]
		public CalendarWeekendDays WeekendDays
		{
			get
			{
				if (this._weekendDays == null)
				{
					this._weekendDays = new CalendarWeekendDays(this.RunBot);
				}
				return this._weekendDays;
			}
		}
		/// <summary>
		/// シリアライズ対象かどうかを取得するメソッド
		/// </summary>
		/// <returns>シリアライズ対象かどうか</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeWeekendDays()
		{
			return (this._weekendDays != null && !this._weekendDays.IsEmpty);
		}
		/// <summary>
		/// WeekendDaysの情報を初期化するメソッド
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWeekendDays()
		{
			if (ShouldSerializeWeekendDays())
			{
				this.WeekendDays.Reset();
			}
		}

		#endregion //WeekendDays

		#region Culture

		/// <summary>
		/// 現在のカルチャを取得または設定します
		/// </summary>
		[LocalizedDescription("LD_WebMonthCalendar_P_Culture")]
		[LocalizedCategory("LC_Appearance")]
		[Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(CultureInfoConverter))]
		public CultureInfo Culture
		{
			// Parses the stored name only while the cache is empty. A name of one character or
			// less, including the empty string the setter writes for null, leaves the result null.
			// An unknown name's ArgumentException is swallowed, so the getter returns null instead
			// of throwing.
			get
			{
				if (this._culture == null)
				{
					object c1 = this.ViewState[CultureID];
					if ( c1 is string && ((string)c1).Length > 1 )
						try
						{
							this._culture = new CultureInfo((string)c1);
						}
						catch (ArgumentException)
						{
						}
				}
				return this._culture;
			}
			set
			{
				if (value != null)
				{
					// A neutral culture (a language without a region) is rejected with an
					// ArgumentException.
					if (value.IsNeutralCulture)
                        throw new ArgumentException(SR.GetString("LS_WebTextEditor_NoNeutralCultureInfo"));
					// In the designer, choosing the invariant culture is treated the same as
					// clearing the setting.
					if (this.DesignMode && value.EnglishName.StartsWith("Invariant"))
						value = null;
				}

				this._culture = value;

                // At design time a null removes the entry so nothing is persisted. At run time a
                // null is stored as an empty string, which both the getter and
                // ShouldSerializeCulture treat as unset.
                if (DesignMode && value == null)
                    ViewState.Remove(CultureID);
                else
				    this.ViewState[CultureID] = (value == null ? string.Empty : value.Name);
                
				// Clears the resolved cache so Culture0 picks up the new value.
				this._culture0 = null;
			}
		}

		/// <summary>
		/// Effective culture: the explicit Culture, or else the current thread's culture at first
		/// access. The result is cached, so a later change to the thread culture goes unseen until
		/// the Culture setter clears the cache.
		/// </summary>
		internal CultureInfo Culture0
		{
			get
			{
				if (this._culture0 != null)
					return this._culture0;
				CultureInfo culture0 = this.Culture;
				if (culture0 == null)
					culture0 = Thread.CurrentThread == null ? CultureInfo.CurrentCulture : Thread.CurrentThread. CurrentCulture;
				this._culture0 = culture0;
				return this._culture0;
			}
		}

		/// <summary>
		/// プロパティシートにおいて、このプロパティ値をシリアライズさせなければならないかを判別する。
		/// </summary>
		/// <returns>プロパティ値がデフォルト値と異なればtrue、それ以外は false</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCulture()
		{
			// Uses the same length test as the getter, so only a stored name longer than one
			// character is serialized.
			object _c2 = this.ViewState[CultureID];
			return (_c2 is string && ((string)_c2).Length > 1);
		}

		/// <summary>
		/// プロパティ値をリセットする。
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCulture()
		{
			// Goes through the setter, which clears the cache and, in the designer, removes the
			// ViewState entry.
			this.Culture = null;
		}
		#endregion Culture

		#endregion Design

		#region Other

		/// <summary>オーバーライド・キーボードフォーカスを設定します</summary>
        public override void Focus() { this.setFocus = true; }
		#endregion Other

		#endregion  //Public Properties

		#region Private Properties
		/// <summary>
		/// True before the control starts tracking view state, which begins at the end of
		/// initialization, or in the designer. While true, SelectedDate and GetVisibleMonth do not
		/// substitute today.
		/// </summary>
		internal bool IsDefault { get { return !this.IsTrackingViewState || this.DesignMode; } }

		/// <summary>
		/// Walks every ancestor up to the root. Any WebControl with Enabled false makes this false,
		/// and ancestors that are not WebControls are skipped. The control's own Enabled is not
		/// checked.
		/// </summary>
		internal bool EnabledParents
		{
			get
			{
				for (Control parent = this.Parent; parent != null; parent = parent.Parent)
				{
					WebControl webControl = parent as WebControl;
					if (webControl != null && !webControl.Enabled)
						return false;
				}
				return true;
			}
		}

		#endregion Private Properties

		#region Private Properties

		/// <summary>
		/// Compares calendar day only, ignoring time of day. For example, the same day at 08:00 and
		/// at 23:59 are equal.
		/// </summary>
		internal static bool EqualDay(DateTime d1, DateTime d2)
		{
			if (d1.Day == d2.Day)
				return WebMonthCalendar.EqualMonth(d1, d2);
			else
				return false;
		}

		/// <summary>
		/// True for the same month and year on any day.
		/// </summary>
		internal static bool EqualMonth(DateTime d1, DateTime d2)
		{
			if (d1.Month == d2.Month)
				return d1.Year == d2.Year;
			else
				return false;
		}

		/// <summary>
		/// Orders by year, then month, then day, ignoring time, and returns -1, 0 or 1. For
		/// example, the 5th against the 7th of the same month gives -1, and two times on the same
		/// day give 0.
		/// </summary>
		internal static int CompareDay(DateTime d1, DateTime d2)
		{
			if (d1.Year > d2.Year)
				return 1;
			if (d1.Year < d2.Year)
				return -1;
			if (d1.Month > d2.Month)
				return 1;
			if (d1.Month < d2.Month)
				return -1;
			if (d1.Day > d2.Day)
				return 1;
			return d1.Day >= d2.Day ? 0 : -1;
		}

		#endregion //Private Properties

		#region Factory methods

		/// <summary>
		/// 新しい <see cref="CalendarRunBot" /> <see cref="Infragistics.Web.UI.Framework.RunBot"/> 提供します。
		/// </summary>
		/// <returns>the new instance of the <b>CalendarRunBot</b>.</returns>
		protected override RunBot CreateRunBot()
		{
			// Supplies the CalendarRunBot in which the RunBot-backed settings and sub-objects keep
			// their values.
			return new CalendarRunBot(this);
		}

		/// <summary>
		/// 新しい <see cref="CalendarRenderer" /> <see cref="Infragistics.Web.UI.Framework.RendererBase"/> 提供します。
		/// </summary>
		/// <returns>新しい <b>CalendarRenderer</b> のインスタンス。</returns>
		protected override RendererBase CreateRenderer()
		{
			return new CalendarRenderer();
		}

		#endregion //Factory methods

		#region ViewState

		/// <summary>
		/// Save AdditionalViewState.
		/// </summary>
		/// <returns>savedState</returns>
		protected override object SaveAdditionalViewState() 
		{
			
			// Fills a fixed three-slot array: slot 0 is the next button, slot 1 the previous
			// button and slot 2 the postback flags. A slot stays null when its object was never
			// created or returned no state. Returning null when all three slots are empty lets the
			// platform omit this state entirely.
			bool flag = false;
			object[] obj = new object[3];
			
			if (_next != null)
			{
				if ((obj[0] = ((IStateManager) _next).SaveViewState()) != null)
					flag = true;
			}

			if (_prev != null)
			{
				if ((obj[1] = ((IStateManager) _prev).SaveViewState()) != null)
					flag = true;
			}
			if (_autoPostBackFlags != null)
			{
				if ((obj[2] = ((IStateManager) _autoPostBackFlags).SaveViewState()) != null)
					flag = true;
			}

			if (!flag)
				return null;
			return (object) obj;
		}

		/// <summary>
		/// Load AdditionalViewState.
		/// </summary>
		/// <param name="savedState">savedState.</param>
		protected override void LoadAdditionalViewState(object savedState) 
		{
			// An array with fewer than three slots is ignored. Reading the properties creates any
			// missing object, so a saved slot is restored even if nothing touched that object in
			// this request. The slot order must match SaveAdditionalViewState.
			object[] obj = savedState as object[];

			if (obj == null || obj.Length < 3)
				return;

			if (obj[0] != null)
			{
				((IStateManager) NextMonthButton).LoadViewState(obj[0]);
			}
			if (obj[1] != null)
			{
				((IStateManager) PreviousMonthButton).LoadViewState(obj[1]);
			}
			if (obj[2] != null)
			{
				((IStateManager) AutoPostBackFlags).LoadViewState(obj[2]);
			}
		}

		/// <summary>
		/// Track ViewState.
		/// </summary>
		protected override void TrackViewState()
		{
			// After the base starts tracking, the three getters create any missing object and make
			// it track, so changes made from now on are recorded and saved.
			base.TrackViewState();
			
			((IStateManager)NextMonthButton).TrackViewState();
			((IStateManager)PreviousMonthButton).TrackViewState();
			((IStateManager)AutoPostBackFlags).TrackViewState();
		}

		/// <summary>
		/// Load ViewState.
		/// </summary>
		/// <param name="savedState">Saved state.</param>
		protected override void LoadViewState(object savedState) 
		{
			// After the base load, CustomDays is refilled from the text stored in the RunBot under
			// CustomDaysID, or from an empty string when none is stored.
			base.LoadViewState(savedState);
			this.CustomDays.SetValue(this.RunBot.GetValue(CustomDaysID, string.Empty));
		}

		#endregion //ViewState

		#region Events

		#region SelectedDateChanged

		/// <summary>
		/// SelectedDateChangedイベントハンドラです。
		/// </summary>
		[LocalizedDescription("LD_WebMonthCalendar_E_SelectedDateChanged")]
		public event CalendarSelectedDateChangedEventHandler SelectedDateChanged
		{
			// Handlers are kept in the control's Events list, keyed by the string constants below,
			// rather than in a delegate field.
			add
			{
				this.Events.AddHandler(ServerEvent_SelectedDateChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_SelectedDateChanged, value);
			}
		}
		#endregion SelectedDateChanged

		#region VisibleMonthChanged

		/// <summary>
		/// VisibleMonthChangedイベントハンドラです。
		/// </summary>
		[LocalizedDescription("LD_WebMonthCalendar_E_VisibleMonthChanged")]
		public event CalendarVisibleMonthChangedEventHandler VisibleMonthChanged
		{
			add
			{
				this.Events.AddHandler(ServerEvent_VisibleMonthChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(ServerEvent_VisibleMonthChanged, value);
			}
		}
		#endregion VisibleMonthChanged

		#region Constants

		/// <summary>
		/// The Events list matches keys by reference, so the add/remove accessors and the raisers
		/// must all use these same constants.
		/// </summary>
		internal const string ServerEvent_VisibleMonthChanged = "VisibleMonthChanged";

		internal const string ServerEvent_SelectedDateChanged = "SelectedDateChanged";

		#endregion //Constants
		#region OnEvents

		/// <summary>
		/// OnSelectedDateChanged
		/// </summary>
		/// <param name="e">イベント情報</param>
		protected internal virtual void OnSelectedDateChanged(CalendarSelectedDateChangedEventArgs e)
		{
			// Does nothing when no handler is attached.
			CalendarSelectedDateChangedEventHandler handler = (CalendarSelectedDateChangedEventHandler)this.Events[ServerEvent_SelectedDateChanged];
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// OnVisibleMonthChanged
		/// </summary>
		/// <param name="e">イベント情報</param>
		protected internal virtual void OnVisibleMonthChanged(CalendarVisibleMonthChangedEventArgs e)
		{
			CalendarVisibleMonthChangedEventHandler handler = (CalendarVisibleMonthChangedEventHandler)this.Events[ServerEvent_VisibleMonthChanged];
			if (handler != null)
				handler(this, e);
		}
		#endregion OnEvents
        
		#endregion //Events
        
		#region Control State/Initialization
		/// <summary>
		/// Detects whether editor control is savable to control state and subscribes to Page's Init event if so.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnInit(EventArgs e)
		{
			// Outside the designer, registers the control so the page calls SaveControlState and
			// LoadControlState. Control state is kept even when view state is turned off, so the
			// date and month survive postbacks.
			base.OnInit(e);

			if (this.Page != null && !this.DesignMode)
			{
				this.Page.RegisterRequiresControlState(this);
			}
		}
        
		internal bool monthFirst = true;

		/// <summary>
		/// ControlStateを復元しています
		/// </summary>
		/// <param name="savedState">保存されたedtSelectedControlState</param>
		protected override void LoadControlState(object savedState)
		{
			// Accepts only the two-slot array built by SaveControlState; anything else leaves both
			// fields as they were. A slot that is not a DateTime, such as the null saved for a
			// multi-date selection, is skipped.
			object[] state = savedState as object[];

			if (state == null || state.Length != 2)
				return;

			if (state[0] is DateTime)
			{
				// Only the field is set here; the SelectedDates collection is left untouched.
				this._selectedDate = (DateTime)state[0];
			}
			if (state[1] is DateTime)
			{
				this._visibleMonth = (DateTime)state[1];
			}
		}

		/// <summary>
		/// ControlStateを保存しています
		/// </summary>
		/// <returns>savedState</returns>
		protected override object SaveControlState()
		{
			// Slot 0 holds SelectedDate only while fewer than two dates are selected. With none
			// selected, that is today when AllowNull is false, or DateTime.MinValue otherwise.
			// With two or more dates the slot is null. Slot 1 comes from the VisibleMonth
			// property, so the month is saved without the MinDate/MaxDate clamp.
			object sel = null;

			if (this.SelectedDates.Count < 2)
				sel = this.SelectedDate;

			return new object[] {
				sel,
				this.VisibleMonth									
			};
		}


		#endregion Control State/Initialization

	}
	#endregion  //WebMonthCalendar
}
