using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

using Infragistics.WebUI.Shared;
using System.Security.Permissions;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Filter options control the filtering related features in the Grid.
	/// </summary>
	public class FilterOptions : WebComponentBase 
	{
		private const string defaultAllString = "(All)";
		private const string defaultEmptyString = "(Empty)";
		private const string defaultNonEmptyString = "(NonEmpty)";
		private const string defaultLikeString = "Like";
		private const string defaultNotLikeString = "Not Like";
		private const string defaultEqualsString = "Equals";
		private const string defaultNotEqualsString = "Not Equals";
		private const string defaultGreaterThanString = "Greater Than";
		private const string defaultGreaterThanOrEqualsString = "Greater Than Or Equals";
		private const string defaultLessThanString = "Less Than";
		private const string defaultLessThanOrEqualsString = "Less Than Or Equals";
		private const string defaultStartsWithString = "Starts With";
		private const string defaultDoesNotStartWithString = "Does Not Start With";
		private const string defaultEndsWithString = "Ends With";
		private const string defaultDoesNotEndWithString = "Does Not End With";
		private const string defaultContainsString = "Contains";
		private const string defaultDoesNotContainString = "Does Not Contain";
		private const DefaultableBoolean defaultGatherFilterData = DefaultableBoolean.NotSet;
		private const int defaultDropDownRowCount = 0;
		private const int expectedViewStateSize = 8;

		//since the FilterOptions class is shared between the layout and band levels, we need to maintain
		//a protected property that is set when a filters collection is being created which is the queried for styles.
		//this prevents some of the odd vs2005 serialization behaviors which are apparently related to the shallow/deep
		//cloning algorithm
		private UltraGridLayout lo;
		private UltraGridBand band;

		internal GridItemStyle filterDropDownStyle;
		internal GridItemStyle filterHighlightRowStyle;
		private GridItemStyle filterDropDownStyleMerged;
		private GridItemStyle filterHighlightRowStyleMerged;
		private GridItemStyle filterRowStyle;
		private GridItemStyle filterRowStyleMerged;
		private GridItemStyle filterOperandDropDownStyle;
		private GridItemStyle filterOperandItemStyle;
		private GridItemStyle filterOperandItemHoverStyle;
		private GridItemStyle filterOperandButtonStyle;

		//		Ensure that the default wildcard characters are assigned during initialization
		private char likeSingleCharacterReplaceDefault = '?';
		private char likeMultiCharacterReplaceDefault = '*';
		
	
		/// <summary>
		/// Initializes a new instance of the FilterOptions class.
		/// </summary>
		public FilterOptions()
		{
			// move default values to the constructor to allow for resource override
			// Moved to the constructor from within Reset method so resx override can be 
			// unset via CopyFrom mechanism or otherwise.
			//
			string str = SR.GetString( "IV_FilterOptions_P_AllString" );
			// This comparison is ordinal and case-sensitive, so a resource differing only in case
			// still counts as an override.
			if ( str != defaultAllString )
				this.AllString = str;
			str = SR.GetString( "IV_FilterOptions_P_EmptyString" );
			if ( str != defaultEmptyString )
				this.EmptyString = str;
			str = SR.GetString( "IV_FilterOptions_P_NonEmptyString" );
			if ( str != defaultNonEmptyString )
				this.NonEmptyString = str;
			str = SR.GetString( "IV_FilterOptions_P_Equals" );
			if ( str != defaultEqualsString )
				this.EqualsString = str;
			str = SR.GetString( "IV_FilterOptions_P_NotEquals" );
			if ( str != defaultNotEqualsString )
				this.NotEqualsString = str;
			str = SR.GetString( "IV_FilterOptions_P_Like" );
			if ( str != defaultLikeString )
				this.LikeString = str;
			str = SR.GetString( "IV_FilterOptions_P_NotLike" );
			if ( str != defaultNotLikeString )
				this.NotLikeString = str;
			str = SR.GetString( "IV_FilterOptions_P_GreaterThan" );
			if ( str != defaultGreaterThanString )
				this.GreaterThanString = str;
			str = SR.GetString( "IV_FilterOptions_P_GreaterThanOrEquals" );
			if ( str != defaultGreaterThanOrEqualsString )
				this.GreaterThanOrEqualsString = str;
			str = SR.GetString( "IV_FilterOptions_P_LessThan" );
			if ( str != defaultLessThanString )
				this.LessThanString = str;
			str = SR.GetString( "IV_FilterOptions_P_LessThanOrEquals" );
			if ( str != defaultLessThanOrEqualsString )
				this.LessThanOrEqualsString = str;
			str = SR.GetString( "IV_FilterOptions_P_StartsWith" );
			if ( str != defaultStartsWithString )
				this.StartsWithString = str;
			str = SR.GetString( "IV_FilterOptions_P_DoesNotStartWith" );
			if ( str != defaultDoesNotStartWithString )
				this.DoesNotStartWithString = str;
			str = SR.GetString( "IV_FilterOptions_P_EndsWith" );
			if ( str != defaultEndsWithString )
				this.EndsWithString = str;
			str = SR.GetString( "IV_FilterOptions_P_DoesNotEndWith" );
			if ( str != defaultDoesNotEndWithString )
				this.DoesNotEndWithString = str;
			str = SR.GetString( "IV_FilterOptions_P_Contains" );
			if ( str != defaultContainsString )
				this.ContainsString = str;
			str = SR.GetString( "IV_FilterOptions_P_DoesNotContain" );
			if ( str != defaultDoesNotContainString )
				this.DoesNotContainString = str;
		}


		#region Layout & Band Helpers

		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal UltraGridLayout Lo
		{
			// A band's layout takes precedence over the stored field, so an instance attached to a
			// band always reports that band's layout, whatever was assigned to Lo.
			get
			{
				if (this.Band != null)
					return this.Band.Layout;
				//This is done because recaluclation of properies that don't have a view State will 
				//cause the band to serialize.  In this case FilterEvaluationTrigger and LikeSingleCharacterReplace
				//and LikeMultiCharacterReplace as those are properties with accessors.

				return this.lo;
			}
			set
			{
				// This only stores the field. The getter ignores it whenever Band is set.
				this.lo = value;
			}
		}


		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal UltraGridBand Band
		{
			get
			{
				// Band also decides which styling participant registers newly created styles and
				// whether the merged styles pull in layout defaults.
				return this.band;
			}
			set
			{
				this.band = value;
			}
		}
		#endregion


		#region Properties

		/// <summary>
		/// When set to True, gathers the default filter data and populates the Filter collabsible popups with that data.
		/// </summary>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_FilterOption_P_GatherFilterData")]
		[DefaultValue(defaultGatherFilterData), NotifyParentProperty(true)]
		public DefaultableBoolean GatherFilterData
		{
			get
			{
				// Each ViewState-backed property returns its default when no entry exists.
				// Assigning the default value explicitly still creates an entry, and that entry is
				// then saved.
				object gatherFilterData = ViewState["GatherFilterData"];
				if(gatherFilterData != null)
					return (DefaultableBoolean)gatherFilterData;
				return defaultGatherFilterData;
			}
			set
			{
				ViewState["GatherFilterData"] = value;
			}
		}

		/// <summary>
		/// Determines whether or not a small grid icon will appear to the left of the filter box when a filter is applied.
		/// </summary>
		[LocalizedCategory("LC_Behavior"), LocalizedDescription("LD_FilterOption_P_FilterIcon")]
		[DefaultValue(defaultGatherFilterData), NotifyParentProperty(true)]
		public DefaultableBoolean FilterIcon
		{
			get
			{
				// Unset returns the same NotSet default that GatherFilterData uses.
				object filterIcon = ViewState["FilterIcon"];
				if(filterIcon != null)
					return (DefaultableBoolean)filterIcon;
				return defaultGatherFilterData;
			}
			set
			{
				ViewState["FilterIcon"] = value;
			}
		}

		/// <summary>
		/// Determines the height of the drop down list in number of rows.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_DropDownRowCount"), NotifyParentProperty(true)]
		[DefaultValue(defaultDropDownRowCount)]
		public int DropDownRowCount
		{
			get
			{
				// Unset means 0. This class imposes no range, so any int, negative included, is
				// stored as given.
				object dropDownRowCount = ViewState["DropDownRowCount"];
				if(dropDownRowCount == null)
					return defaultDropDownRowCount;
				return (int)dropDownRowCount;
			}
			set
			{
				ViewState["DropDownRowCount"] = value;
			}
		}

		[Browsable(false)]
		[DefaultValue('?')]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public char LikeSingleCharacterReplace
		{
			get 
			{
				// This wildcard is hidden from the designer and has no public docs here. Unset
				// falls back to the field default '?', which is not a ViewState entry and so is
				// never saved.
				if (ViewState["LikeSingleCharacterReplace"] == null)
					return this.likeSingleCharacterReplaceDefault;
				return (char)ViewState["LikeSingleCharacterReplace"];
			}
			set
			{	
				ViewState["LikeSingleCharacterReplace"] = value;
			}

		}


		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]
		[DefaultValue('*')]
		public char LikeMultiCharacterReplace
		{
				get 
				{
					// Unset falls back to '*' from the field, in the same way as the
					// single-character wildcard.
					if (ViewState["LikeMultiCharacterReplace"] == null)
						return this.likeMultiCharacterReplaceDefault;
					return (char)ViewState["LikeMultiCharacterReplace"];
				}
				set
				{	
					ViewState["LikeMultiCharacterReplace"] = value;
				}

		}


		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_EqualsString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultEqualsString)]
		public string EqualsString
		{
			get
			{
				// Empty text is stored and returned as given. Only a missing entry falls back to
				// the default label.
				Object equalsString = ViewState["EqualsString"];
				if(equalsString != null)
					return (string)equalsString;
				return defaultEqualsString;
			}
			set
			{
				ViewState["EqualsString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_NotEqualsString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultNotEqualsString)]
		public string NotEqualsString
		{
			get
			{
				Object notEqualsString = ViewState["NotEqualsString"];
				if(notEqualsString != null)
					return (string)notEqualsString;
				return defaultNotEqualsString;
			}
			set
			{
				ViewState["NotEqualsString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_LikeString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultLikeString)]
		public string LikeString
		{
			get
			{
				Object likeString = ViewState["LikeString"];
				if(likeString != null)
					return (string)likeString;
				return defaultLikeString;
			}
			set
			{
				ViewState["LikeString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_NotLikeString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultNotLikeString)]
		public string NotLikeString
		{
			get
			{
				Object notLikeString = ViewState["NotLikeString"];
				if(notLikeString != null)
					return (string)notLikeString;
				return defaultNotLikeString;
			}
			set
			{
				ViewState["NotLikeString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_GreaterThanString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultGreaterThanString)]
		public string GreaterThanString
		{
			get
			{
				Object greaterThanString = ViewState["GreaterThanString"];
				if(greaterThanString != null)
					return (string)greaterThanString;
				return defaultGreaterThanString;
			}
			set
			{
				ViewState["GreaterThanString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_GreaterThanOrEqualsString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultGreaterThanOrEqualsString)]
		public string GreaterThanOrEqualsString
		{
			get
			{
				Object greaterThanOrEqualsString = ViewState["GreaterThanOrEqualsString"];
				if(greaterThanOrEqualsString != null)
					return (string)greaterThanOrEqualsString;
				return defaultGreaterThanOrEqualsString;
			}
			set
			{
				ViewState["GreaterThanOrEqualsString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_LessThanString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultLessThanString)]
		public string LessThanString
		{
			get
			{
				Object lessThanString = ViewState["LessThanString"];
				if(lessThanString != null)
					return (string)lessThanString;
				return defaultLessThanString;
			}
			set
			{
				ViewState["LessThanString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_LessThanOrEqualsString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultLessThanOrEqualsString)]
		public string LessThanOrEqualsString
		{
			get
			{
				Object lessThanOrEqualsString = ViewState["LessThanOrEqualsString"];
				if(lessThanOrEqualsString != null)
					return (string)lessThanOrEqualsString;
				return defaultLessThanOrEqualsString;
			}
			set
			{
				ViewState["LessThanOrEqualsString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_StartsWithString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultStartsWithString)]
		public string StartsWithString
		{
			get
			{
				Object startsWithString = ViewState["StartsWithString"];
				if(startsWithString != null)
					return (string)startsWithString;
				return defaultStartsWithString;
			}
			set
			{
				ViewState["StartsWithString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_DoesNotStartWithString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultDoesNotStartWithString)]
		public string DoesNotStartWithString
		{
			get
			{
				Object doesNotStartWithString = ViewState["DoesNotStartWithString"];
				if(doesNotStartWithString != null)
					return (string)doesNotStartWithString;
				return defaultDoesNotStartWithString;
			}
			set
			{
				ViewState["DoesNotStartWithString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_EndsWithString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultEndsWithString)]
		public string EndsWithString
		{
			get
			{
				Object endsWithString = ViewState["EndsWithString"];
				if(endsWithString != null)
					return (string)endsWithString;
				return defaultEndsWithString;
			}
			set
			{
				ViewState["EndsWithString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_DoesNotEndWithString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultDoesNotEndWithString)]
		public string DoesNotEndWithString
		{
			get
			{
				Object doesNotEndWithString = ViewState["DoesNotEndWithString"];
				if(doesNotEndWithString != null)
					return (string)doesNotEndWithString;
				return defaultDoesNotEndWithString;
			}
			set
			{
				ViewState["DoesNotEndWithString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_ContainsString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultContainsString)]
		public string ContainsString
		{
			get
			{
				Object containsString = ViewState["ContainsString"];
				if(containsString != null)
					return (string)containsString;
				return defaultContainsString;
			}
			set
			{
				ViewState["ContainsString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_DoesNotContainString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultDoesNotContainString)]
		public string DoesNotContainString
		{
			get
			{
				Object doesNotContainString = ViewState["DoesNotContainString"];
				if(doesNotContainString != null)
					return (string)doesNotContainString;
				return defaultDoesNotContainString;
			}
			set
			{
				ViewState["DoesNotContainString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_AllString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultAllString)]
		public string AllString
		{
			get
			{
				Object allString = ViewState["AllString"];
				if(allString != null)
					return (string)allString;
				return defaultAllString;
			}
			set
			{
				ViewState["AllString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_EmptyString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultEmptyString)]
		public string EmptyString
		{
			get
			{
				Object emptyString = ViewState["EmptyString"];
				if(emptyString != null)
					return (string)emptyString;
				return defaultEmptyString;
			}
			set
			{
				ViewState["EmptyString"] = value;
			}
		}

		/// <summary>
		/// Defines the text that appears in the drop down (for user display purposes only.) The logical underlying value remains unchanged.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_NonEmptyString"), NotifyParentProperty(true)]
		[Localizable(true)]
		[DefaultValue(defaultNonEmptyString)]
		public string NonEmptyString
		{
			get
			{
				Object nonEmptyString = ViewState["NonEmptyString"];
				if(nonEmptyString != null)
					return (string)nonEmptyString;
				return defaultNonEmptyString;
			}
			set
			{
				ViewState["NonEmptyString"] = value;
			}
		}

		/// <summary>
		/// Determines whether or not the '(All)' option appears in the drop down filter. Note: This option is shared only with LineByLine RowFilterMode implementation at this time.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_ShowAllCondition"), NotifyParentProperty(true)]
		[DefaultValue(ShowFilterString.NotSet)]
		public ShowFilterString ShowAllCondition
		{
			get
			{
				Object showAllCondition = ViewState["ShowAllCondition"];
				if(showAllCondition != null)
					return (ShowFilterString)showAllCondition;
				return ShowFilterString.NotSet;
			}
			set
			{
				ViewState["ShowAllCondition"] = value;
			}
		}

		/// <summary>
		/// Determines whether or not the '(Empty)' option appears in the drop down filter.  Note: This option is shared only with LineByLine RowFilterMode implementation at this time.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_ShowEmptyCondition"), NotifyParentProperty(true)]
		[DefaultValue(ShowFilterString.NotSet)]
		public ShowFilterString ShowEmptyCondition
		{
			get
			{
				Object showEmptyCondition = ViewState["ShowEmptyCondition"];
				if(showEmptyCondition != null)
					return (ShowFilterString)showEmptyCondition;
				return ShowFilterString.NotSet;
			}
			set
			{
				ViewState["ShowEmptyCondition"] = value;
			}
		}

		/// <summary>
		/// Determines whether or not the '(NonEmpty)' option appears in the drop down filter. Note: This option is shared only with LineByLine RowFilterMode implementation at this time.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_ShowNonEmptyCondition"), NotifyParentProperty(true)]
		[DefaultValue(ShowFilterString.NotSet)]
		public ShowFilterString ShowNonEmptyCondition
		{
			get
			{
				Object showNonEmptyCondition = ViewState["ShowNonEmptyCondition"];
				if(showNonEmptyCondition != null)
					return (ShowFilterString)showNonEmptyCondition;
				return ShowFilterString.NotSet;
			}
			set
			{
				ViewState["ShowNonEmptyCondition"] = value;
			}
		}

		/// <summary>
		/// Determines whether or not to filters when new rows are added from the drop down list.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_ApplyOnAdd"), NotifyParentProperty(true)]
		[DefaultValue(DefaultableBoolean.NotSet)]
		public DefaultableBoolean ApplyOnAdd
		{
			get
			{
				object applyOnAdd = ViewState["ApplyOnAdd"];
				if(applyOnAdd != null)
					return (DefaultableBoolean)applyOnAdd;
				return DefaultableBoolean.NotSet;
			}
			set
			{
				ViewState["ApplyOnAdd"] = value;
			}
		}

		/// <summary>
		/// Access to this property has been deprecated. Please use the more intuitive RowFilterMode property to access the same functionality.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_AllowRowFiltering"), NotifyParentProperty(true)]
		[DefaultValue(RowFiltering.NotSet)]
		public RowFiltering AllowRowFiltering
		{
			get
			{
				object allowRowFiltering = ViewState["AllowRowFiltering"];
				if(allowRowFiltering != null)
					return (RowFiltering)allowRowFiltering;
				return RowFiltering.NotSet;
			}
			set
			{
				// Setting this notifies the grid's designer host of a change, when a layout and
				// grid are reachable. No other setter here raises that notification.
				ViewState["AllowRowFiltering"] = value;
				if (this.Lo != null && this.Lo.Grid != null)
					this.Lo.Grid.RaiseComponentChanged();
			}

		}

		[LocalizedDescription("LD_FilterOptions_P_RowFilterStyle"), NotifyParentProperty(true)]
		[DefaultValue((string)null), LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		public GridItemStyle FilterDropDownStyle
		{
			get 
			{
				// Created on first read. Code that only needs to know whether a style was set
				// should use HasFilterDropDownStyle, which does not create it.
				if (this.filterDropDownStyle == null)
				{
					// The new style tracks ViewState only when this object already does. Otherwise
					// changes made during initialization would be saved as if they were postback
					// changes.
					this.filterDropDownStyle = new GridItemStyle( ((IStateManager)this).IsTrackingViewState );

					// The band is used for registration when present, then the stored layout. When
					// neither is set, the style is created but not registered.
					if ( this.Band != null )
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterDropDownStyle, null, GridStyleRole.FilterDropDown, 350);
					else if ( this.lo != null )
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterDropDownStyle, null, GridStyleRole.FilterDropDown, 350);
				}

				return this.filterDropDownStyle; 
			}
		}

		/// <summary>
		/// Determines the style used to render the highlighted row in the filter drop down.
		/// </summary>
		[DefaultValue((string)null)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[NotifyParentProperty(true), LocalizedCategory("LC_Styles")]
		[LocalizedDescription("LD_FilterOptions_P_HighlightRowStyle")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		public GridItemStyle FilterHighlightRowStyle
		{
			get 
			{
				if (this.filterHighlightRowStyle == null)
				{
					// Same lazy creation as FilterDropDownStyle: it is created on first read,
					// tracks state to match this object, and is registered with the band first,
					// otherwise the layout.
					this.filterHighlightRowStyle = new GridItemStyle( ((IStateManager)this).IsTrackingViewState );

					if ( this.Band != null )
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterHighlightRowStyle, null, GridStyleRole.DropDownSel, 375);
					else if ( this.lo != null )
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterHighlightRowStyle, null, GridStyleRole.DropDownSel, 375);
				}

				return this.filterHighlightRowStyle; 
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal GridItemStyle FilterDropDownStyleMerged
		{
			get 
			{
				// Built once on first access and then cached. Nothing in this class clears the
				// cache.
				if ( this.filterDropDownStyleMerged == null )
				{
					this.filterDropDownStyleMerged = new GridItemStyle();

					// The instance's own style is copied in first, so its values are in place
					// before any layout-level merge.
					if (this.HasFilterDropDownStyle)
						this.filterDropDownStyleMerged.CopyFrom( this.FilterDropDownStyle );

					// Layout merging happens only when attached to a band and the layout has
					// MergeStyles on. Without a band the result is just this instance's own style,
					// or an empty style.
					if ( this.Band != null && this.Band.Layout.MergeStyles )
					{
						// The layout's default filter options supply the next level, and the
						// layout row style comes last.
						if ( this.Band.Layout.FilterOptionsDefault.HasFilterDropDownStyle )
							this.filterDropDownStyleMerged.MergeWith( this.Band.Layout.FilterOptionsDefault.FilterDropDownStyle );

						this.filterDropDownStyleMerged.MergeWith( this.band.Layout.RowStyleMerged );
					}
				}

				return this.filterDropDownStyleMerged; 
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal GridItemStyle FilterHighlightRowStyleMerged
		{
			get 
			{
				// Built and cached the same way as FilterDropDownStyleMerged, with the same three
				// levels: own style, layout default filter options, layout row style.
				if ( this.filterHighlightRowStyleMerged == null )
				{
					this.filterHighlightRowStyleMerged = new GridItemStyle();

					if (this.HasFilterHighlightRowStyle)
						this.filterHighlightRowStyleMerged.CopyFrom( this.FilterHighlightRowStyle );

					if ( this.Band != null && this.Band.Layout.MergeStyles )
					{
						if ( this.Band.Layout.FilterOptionsDefault.HasFilterHighlightRowStyle )
							this.filterHighlightRowStyleMerged.MergeWith( this.Band.Layout.FilterOptionsDefault.FilterHighlightRowStyle );

						this.filterHighlightRowStyleMerged.MergeWith( this.band.Layout.RowStyleMerged );
					}
				}

				return this.filterHighlightRowStyleMerged; 
			}
		}
		
		/// <summary>
		/// Indicates if the FilterHighlightRowStyle property is set.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasFilterHighlightRowStyle
		{
			get
			{
				// This reports whether the style object exists, not whether any value in it is
				// set. It becomes true after the first read of FilterHighlightRowStyle.
				return null != this.filterHighlightRowStyle;
			}
		}

		/// <summary>
		/// The class name is resolved only through the stored layout field, not the Lo property, so
		/// a band-only instance gets an empty string. An explicit style wins over the app-styling
		/// DropDown class.
		/// </summary>
		internal string GetFilterDropDownClassName()
		{
			// for now support both
			if ( this.lo != null )
			{
				if ( this.HasFilterDropDownStyle )
					return this.lo.AppStylingParticipant.WebAgent.GetClassName( this.FilterDropDownStyle );
				else if ( this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved )
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString( GridStyleRole.DropDown.ToString(),  GridStyleRole.DropDown.ToString() );
			}
				
			return string.Empty;
		}

		/// <summary>
		/// The order is the same as the drop-down: an explicit style first, then the app-styling
		/// DropDownSel class, and an empty string when no layout field is set.
		/// </summary>
		internal string GetFilterHighlightRowClassName()
		{
			// for now support both
			if ( this.lo != null )
			{
				if (this.HasFilterHighlightRowStyle)
					return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterHighlightRowStyle);
				else if ( this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved )
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString(
						GridStyleRole.DropDownSel.ToString(), 
						GridStyleRole.DropDownSel.ToString() );
			}

			return string.Empty;
		}

		/// <summary>
		/// Indicates if the FilterDropStyle property is set.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasFilterDropDownStyle
		{
			get
			{
				return null != this.filterDropDownStyle;
			}
		}

		/// <summary>
		/// Indicates how the filter should appear in row filtering mode(s).
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_RowFilterMode"), NotifyParentProperty(true)]
		[DefaultValue(Infragistics.WebUI.UltraWebGrid.RowFilterMode.NotSet)]
		public RowFilterMode RowFilterMode
		{
			get
			{
				object rowFilterMode = ViewState["RowFilterMode"];
				if(rowFilterMode != null)
					return (RowFilterMode)rowFilterMode;
				return Infragistics.WebUI.UltraWebGrid.RowFilterMode.NotSet;
			}

			set
			{
				ViewState["RowFilterMode"] = value;
			}

		}
		
		/// <summary>
		/// Indicates if the FilterRowStyle property is set.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasFilterRowStyle
		{
			get
			{
				return null != this.filterRowStyle;
			}
		}

		/// <summary>
		/// The FilterRowStyle property specifies the GridItemStyle object to use for the filter drop down row.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_RowStyle"), NotifyParentProperty(true)]
		[DefaultValue((string)null), LocalizedCategory("LC_Styles")]
		[PersistenceMode( PersistenceMode.InnerProperty )]
		[Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor) )]
		public GridItemStyle FilterRowStyle
		{
			get 
			{
				if (this.filterRowStyle == null)
				{
					// Created on first read and registered under the ItemCell role. The band takes
					// precedence over the layout, as for the other styles.
					this.filterRowStyle = new GridItemStyle( ((IStateManager)this).IsTrackingViewState );
					if ( this.Band != null )
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterRowStyle, null, GridStyleRole.ItemCell, 125);
					else if ( this.lo != null )
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterRowStyle, null, GridStyleRole.ItemCell, 125);
				}

				return this.filterRowStyle; 
			}
		}

		// When the layout's MergeStyles property is false, the grid should
		// not merge styles at the various hierarchy levels.
		// 
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		internal GridItemStyle FilterRowStyleMerged
		{
			get 
			{
				// Cached after the first build, like the other merged styles.
				if ( null == this.filterRowStyleMerged )
				{
					this.filterRowStyleMerged = new GridItemStyle();

					if ( this.HasFilterRowStyle )
						this.filterRowStyleMerged.CopyFrom( this.FilterRowStyle );

					// With a band, the final level is the band's merged row style rather than the
					// layout's.
					if ( this.Band != null && this.Lo.MergeStyles )
					{
						if ( this.Lo.FilterOptionsDefault.HasFilterRowStyle )
							this.filterRowStyleMerged.MergeWith( this.Lo.FilterOptionsDefault.FilterRowStyle );

						this.filterRowStyleMerged.MergeWith( this.Band.RowStyleMerged );
					}
					// If the filter row style is being asked for band zero of a non-band-zero
					// layout, then take into account the properties set directly on the layout.
					// 
					else if ( this.Lo != null && this.Lo.MergeStyles )
						this.filterRowStyleMerged.MergeWith( this.Lo.RowStyleMerged );
				}

				return this.filterRowStyleMerged;
			}
		}

		/// <summary>
		/// The stored layout field is checked before the band. A band-only instance yields a class
		/// only for an explicit FilterRowStyle; it has no app-styling fallback.
		/// </summary>
		internal string GetFilterRowClassName()
		{
			// for now support both
			if ( this.lo != null )
			{
				if (this.HasFilterRowStyle)
					return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterRowStyle);
				else if ( this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved )
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString(
						GridStyleRole.Item.ToString(), 
						GridStyleRole.Item.ToString() );
			}
			else if ( this.Band != null )
			{
				if ( this.HasFilterRowStyle )
					return this.Band.AppStylingParticipant.WebAgent.GetClassName( this.FilterRowStyle );
			}

			return string.Empty;
		}
		
		/// <summary>
		/// Indicates if the FilterOperandDropDownStyle property is set.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasFilterOperandDropDownStyle
		{
			get
			{
				return null != this.filterOperandDropDownStyle;
			}
		}

		/// <summary>
		/// The FilterOperandDropDownStyle property specifies the GridItemStyle object to use for the filter operand drop down.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_FilterOperandDropDownStyle"), NotifyParentProperty(true)]
		[DefaultValue((string)null), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		public GridItemStyle FilterOperandDropDownStyle
		{
			get
			{
				if ( null == this.filterOperandDropDownStyle )
				{
					// Lazy creation as for the other styles, here registered under the
					// FilterOperandDropDown role.
					this.filterOperandDropDownStyle = new GridItemStyle( ((IStateManager)this).IsTrackingViewState );
					if ( this.Band != null )
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterOperandDropDownStyle, null, GridStyleRole.FilterOperandDropDown, 350);
					else if ( this.lo != null )
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterOperandDropDownStyle, null, GridStyleRole.FilterOperandDropDown, 350);
				}
				return this.filterOperandDropDownStyle;
			}
		}

		/// <summary>
		/// Same resolution order as GetFilterRowClassName. The layout path falls back to the plain
		/// DropDown app-styling class.
		/// </summary>
		internal string GetFilterOperandDropDownClassName()
		{
			// for now support both
			if ( this.lo != null )
			{
				if ( this.HasFilterOperandDropDownStyle )
					return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandDropDownStyle);
				else if ( this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved )
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString(
						GridStyleRole.DropDown.ToString(), 
						GridStyleRole.DropDown.ToString() );
			}
			else if ( this.Band != null )
			{
				if ( this.HasFilterOperandDropDownStyle )
					return this.Band.AppStylingParticipant.WebAgent.GetClassName( this.FilterOperandDropDownStyle );
			}

			return string.Empty;
		}

		/// <summary>
		/// Indicates if the FilterOperandItemStyle property is set.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasFilterOperandItemStyle
		{
			get
			{
				return null != this.filterOperandItemStyle;
			}
		}

		/// <summary>
		/// The FilterOperandItemStyle property specifies the GridItemStyle object to use for the items in the filter operand drop down.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_FilterOperandItemStyle"), NotifyParentProperty(true)]
		[DefaultValue((string)null), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		public GridItemStyle FilterOperandItemStyle
		{
			get
			{
				if ( null == this.filterOperandItemStyle )
				{
					// Registered with GridStyleRole.None, so this style gets no role-based class
					// in the registration call.
					this.filterOperandItemStyle = new GridItemStyle( ((IStateManager)this).IsTrackingViewState );
					if ( this.Band != null )
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterOperandItemStyle, null, GridStyleRole.None, 375);
					else if ( this.lo != null )
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterOperandItemStyle, null, GridStyleRole.None, 375);
				}
				return this.filterOperandItemStyle;
			}
		}

		/// <summary>
		/// Only an explicit style produces a class, and only through the stored layout field. There
		/// is no app-styling fallback.
		/// </summary>
		internal string GetFilterOperandItemClassName()
		{
			// for now support both
			if ( this.lo != null && this.HasFilterOperandItemStyle )
				return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandItemStyle);
				
			return string.Empty;
		}

		/// <summary>
		/// Indicates if the FilterOperandItemHoverStyle property is set.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasFilterOperandItemHoverStyle
		{
			get
			{
				return null != this.filterOperandItemHoverStyle;
			}
		}

		/// <summary>
		/// The FilterOperandItemHoverStyle property specifies the GridItemStyle object to use for the items in the filter operand dropdown during mouse hover.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_FilterOperandItemHoverStyle"), NotifyParentProperty(true)]
		[DefaultValue((string)null), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		public GridItemStyle FilterOperandItemHoverStyle
		{
			get
			{
				if ( null == this.filterOperandItemHoverStyle )
				{
					// Registered under the DropDownSel role, as the highlight row style is, but
					// with its own number.
					this.filterOperandItemHoverStyle = new GridItemStyle( ((IStateManager)this).IsTrackingViewState );
					if ( this.Band != null )
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterOperandItemHoverStyle, null, GridStyleRole.DropDownSel, 400);
					else if ( this.lo != null )
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterOperandItemHoverStyle, null, GridStyleRole.DropDownSel, 400);
				}
				return this.filterOperandItemHoverStyle;
			}
		}

		/// <summary>
		/// Layout path only: an explicit hover style first, otherwise the DropDownSel app-styling
		/// class.
		/// </summary>
		internal string GetFilterOperandItemHoverClassName()
		{
			// for now support both
			if ( this.lo != null )
			{
				if ( this.HasFilterOperandItemHoverStyle )
					return this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandItemHoverStyle);
				else if ( this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved )
					return this.lo.AppStylingParticipant.WebAgent.GetStyleClassString(
						GridStyleRole.DropDownSel.ToString(), 
						GridStyleRole.DropDownSel.ToString() );
			}

			return string.Empty;
		}

		/// <summary>
		/// Indicates if the FilterOperandButtonStyle property is set.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasFilterOperandButtonStyle
		{
			get
			{
				return null != this.filterOperandButtonStyle;
			}
		}
		
		/// <summary>
		/// The FilterOperandButtonStyle property specifies the GridItemStyle object to use for the filter operand button.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_FilterOperandButtonStyle"), NotifyParentProperty(true)]
		[DefaultValue((string)null), LocalizedCategory("LC_Styles")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Editor( "Infragistics.WebUI.Design.StyleEditor, Midenix.WebUI.Design.v8.3, Version=8.3.20083.1009, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		public GridItemStyle FilterOperandButtonStyle
		{
			get
			{
				if ( null == this.filterOperandButtonStyle )
				{
					// Lazy creation and registration under the FilterOperandButton role.
					this.filterOperandButtonStyle = new GridItemStyle( ((IStateManager)this).IsTrackingViewState );
					if ( this.Band != null )
						this.Band.AppStylingParticipant.PreRegisterStyle(this.filterOperandButtonStyle, null, GridStyleRole.FilterOperandButton, 375);
					else if ( this.lo != null )
						this.lo.AppStylingParticipant.PreRegisterStyle(this.filterOperandButtonStyle, null, GridStyleRole.FilterOperandButton, 375);
				}
				return this.filterOperandButtonStyle;
			}
		}

		/// <summary>
		/// Unlike the other class getters, the band is checked first here. The band path passes
		/// false as the second argument and adds no app-styling classes.
		/// </summary>
		internal string GetFilterOperandButtonClassName()
		{
			if ( this.Band != null )
			{
				if ( this.HasFilterOperandButtonStyle )
					return this.Band.AppStylingParticipant.WebAgent.GetClassName( this.FilterOperandButtonStyle, false );
			}
			else if ( this.lo != null )
			{
				// On the layout path the result may hold two space-separated classes: the
				// app-styling Button color class, then either the explicit style's class or the
				// FilterOperandButton color class. For example, with class names a and b the
				// result is "a b".
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// for now support both
				if (	this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved )
					sb.Append( this.lo.AppStylingParticipant.WebAgent.GetStyleClassString( (int)AppStyling.ColorClasses.Button ) );

				if ( this.HasFilterOperandButtonStyle )
				{
					// The separator is added only when a class is already present, so the result
					// never starts with a space.
					if ( sb.Length > 0 )
						sb.Append(" ");
					sb.Append( this.lo.AppStylingParticipant.WebAgent.GetClassName(this.FilterOperandButtonStyle) );
				}
				else if ( this.lo.AppStylingParticipant.WebAgent.EnableAppStylingResolved )
				{
					if ( sb.Length > 0 )
						sb.Append(" ");
					sb.Append( this.lo.AppStylingParticipant.WebAgent.GetStyleClassString( (int)AppStyling.ColorClasses.FilterOperandButton ) );
				}

				// Returns an empty string when app styling is off and no explicit style exists.
				return sb.ToString();
			}
					
			return string.Empty;
		}
		
		/// <summary>
		/// Determines the type of comparison performed for filtering.
		/// </summary>
		[LocalizedDescription("LD_UltraGridColumn_FilterComparisonType"), NotifyParentProperty(true)]
		[DefaultValue(Infragistics.WebUI.UltraWebGrid.FilterComparisonType.Default)]
		public FilterComparisonType FilterComparisonType
		{
			get
			{
				object filterComparisonType = ViewState["FilterComparisonType"];
				if(filterComparisonType != null)
					return (FilterComparisonType)filterComparisonType;
				return Infragistics.WebUI.UltraWebGrid.FilterComparisonType.Default;
			}
			set
			{
				ViewState["FilterComparisonType"] = value;
			}

		}

		/// <summary>
		/// Determines the type of UI employed to provide filtering capabilities.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_FilterUIType"), NotifyParentProperty(true)]
		[DefaultValue(Infragistics.WebUI.UltraWebGrid.FilterUIType.Default)]
		public FilterUIType FilterUIType
		{
			get
			{
				object filterUIType = ViewState["FilterUIType"];
				if(filterUIType != null)
					return (FilterUIType)filterUIType;
				return Infragistics.WebUI.UltraWebGrid.FilterUIType.Default;
			}
			set
			{
				ViewState["FilterUIType"] = value;
			}

		}

		/// <summary>
		/// The relative positioning of filter row.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_FilterRowView"), NotifyParentProperty(true)]
		[DefaultValue(RowLocation.NotSet)]
		public RowLocation FilterRowView
		{
			get
			{
				object filterRowView = ViewState["FilterRowView"];
				if(filterRowView != null)
					return (RowLocation)filterRowView;
				return RowLocation.NotSet;
			}
			set
			{
				ViewState["FilterRowView"] = value;
			}

		}

		/// <summary>
		/// Determines the action or event that triggers filter evaluation.
		/// </summary>
		[LocalizedDescription("LD_FilterOptions_P_FilterEvaluationTrigger"), NotifyParentProperty(true)]
		[DefaultValue(Infragistics.WebUI.UltraWebGrid.FilterEvaluationTrigger.NotSet)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public FilterEvaluationTrigger FilterEvaluationTrigger
		{
			get
			{
				object filterEvaluationTrigger = ViewState["FilterEvaluationTrigger"];
				if(filterEvaluationTrigger != null)
					return (FilterEvaluationTrigger)filterEvaluationTrigger;
				return Infragistics.WebUI.UltraWebGrid.FilterEvaluationTrigger.NotSet;
			}
			set
			{
				ViewState["FilterEvaluationTrigger"] = value;
			}
		}
		/// <summary>
		/// Returns if the AllString is the default.
		/// </summary>
		internal bool IsAllStringDefault 
		{ 
			get
			{
				// The effective value is compared, so this is also true when the default text was
				// assigned explicitly, or when a resource override matches the default.
				return this.AllString == defaultAllString;
			}
		}

		/// <summary>
		/// Returns if the EmptyString is the default.
		/// </summary>
		internal bool IsEmptyStringDefault 
		{ 
			get
			{
				return this.EmptyString == defaultEmptyString;
			}
		}

		/// <summary>
		/// Returns if the NonEmptyString is the default.
		/// </summary>
		internal bool IsNonEmptyStringDefault 
		{ 
			get
			{
				return this.NonEmptyString == defaultNonEmptyString;
			}
		}

		/// <summary>
		/// Returns if the EqualsString is the default.
		/// </summary>
		internal bool IsEqualsStringDefault 
		{ 
			get
			{
				return this.EqualsString == defaultEqualsString;
			}
		}

		/// <summary>
		/// Returns if the NotEqualsString is the default.
		/// </summary>
		internal bool IsNotEqualsStringDefault 
		{ 
			get
			{
				return this.NotEqualsString == defaultNotEqualsString;
			}
		}

		/// <summary>
		/// Returns if the LikeString is the default.
		/// </summary>
		internal bool IsLikeStringDefault 
		{ 
			get
			{
				return this.LikeString == defaultLikeString;
			}
		}

		/// <summary>
		/// Returns if the NotLikeString is the default.
		/// </summary>
		internal bool IsNotLikeStringDefault 
		{ 
			get
			{
				return this.NotLikeString == defaultNotLikeString;
			}
		}

		/// <summary>
		/// Returns if the GreaterThanString is the default.
		/// </summary>
		internal bool IsGreaterThanStringDefault 
		{ 
			get
			{
				return this.GreaterThanString == defaultGreaterThanString;
			}
		}

		/// <summary>
		/// Returns if the GreaterThanOrEqualsString is the default.
		/// </summary>
		internal bool IsGreaterThanOrEqualsStringDefault 
		{ 
			get
			{
				return this.GreaterThanOrEqualsString == defaultGreaterThanOrEqualsString;
			}
		}

		/// <summary>
		/// Returns if the LessThanString is the default.
		/// </summary>
		internal bool IsLessThanStringDefault 
		{ 
			get
			{
				return this.LessThanString == defaultLessThanString;
			}
		}

		/// <summary>
		/// Returns if the LessThanOrEqualsString is the default.
		/// </summary>
		internal bool IsLessThanOrEqualsStringDefault 
		{ 
			get
			{
				return this.LessThanOrEqualsString == defaultLessThanOrEqualsString;
			}
		}

		/// <summary>
		/// Returns if the ContainsString is the default.
		/// </summary>
		internal bool IsContainsStringDefault 
		{ 
			get
			{
				return this.ContainsString == defaultContainsString;
			}
		}

		/// <summary>
		/// Returns if the DoesNotContainString is the default.
		/// </summary>
		internal bool IsDoesNotContainStringDefault 
		{ 
			get
			{
				return this.DoesNotContainString == defaultDoesNotContainString;
			}
		}
		/// <summary>
		/// Returns if the StartsWithString is the default.
		/// </summary>
		internal bool IsStartsWithStringDefault 
		{ 
			get
			{
				return this.StartsWithString == defaultStartsWithString;
			}
		}

		/// <summary>
		/// Returns if the DoesNotStartWithString is the default.
		/// </summary>
		internal bool IsDoesNotStartWithStringDefault 
		{ 
			get
			{
				return this.DoesNotStartWithString == defaultDoesNotStartWithString;
			}
		}

		/// <summary>
		/// Returns if the EndsWithString is the default.
		/// </summary>
		internal bool IsEndsWithStringDefault 
		{ 
			get
			{
				return this.EndsWithString == defaultEndsWithString;
			}
		}

		/// <summary>
		/// Returns if the DoesNotEndWithString is the default.
		/// </summary>
		internal bool IsDoesNotEndWithStringDefault 
		{ 
			get
			{
				return this.DoesNotEndWithString == defaultDoesNotEndWithString;
			}
		}


		#endregion

		#region ViewState & State Management

		/// <summary>
		/// This method enables ASP.NET pages to use a modeless user interface to modify Web controls. This method is obsolete and should not be used.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override void LoadViewState(object savedState)
		{
			object[] state = null;

			// A null saved state means SaveViewState found nothing to persist, so there is nothing
			// to restore and no style is created.
			if (savedState == null)
				return;
			else
				state = (object[])savedState;
        
			// Saved state must have exactly eight slots in the order SaveViewState writes them:
			// base state, then drop-down, highlight row, filter row, operand item, operand item
			// hover, operand drop-down and operand button styles. Adding or reordering a style
			// means changing both methods and expectedViewStateSize together.
			if (state.Length != expectedViewStateSize)
				throw new ArgumentException(SR.GetString("LE_InvalidViewstate"));
        
			// Each slot is restored only when it holds data. Reading a style property creates that
			// style, so this check keeps unset styles from being created on postback.
			if (state[0] != null)
				base.LoadViewState(state[0]);
		
			// Reading the property creates the style if needed, tracking state to match this
			// object, before its saved state is applied.
			if (state[1] != null)
				((IStateManager)this.FilterDropDownStyle).LoadViewState(state[1]);
		
			if (state[2] != null)
				((IStateManager)this.FilterHighlightRowStyle).LoadViewState(state[2]);
		
			if (state[3] != null)
				((IStateManager)this.FilterRowStyle).LoadViewState(state[3]);
		
			if (state[4] != null)
				((IStateManager)this.FilterOperandItemStyle).LoadViewState(state[4]);
		
			if (state[5] != null)
				((IStateManager)this.FilterOperandItemHoverStyle).LoadViewState(state[5]);
		
			if (state[6] != null)
				((IStateManager)this.FilterOperandDropDownStyle).LoadViewState(state[6]);
		
			if (state[7] != null)
				((IStateManager)this.FilterOperandButtonStyle).LoadViewState(state[7]);
		}

		/// <summary>
		/// This method enables ASP.NET pages to use a modeless user interface to modify Web controls. This method is obsolete and should not be used.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override object SaveViewState()
		{
			// The slot layout must match LoadViewState exactly. Slot 0 holds the base ViewState
			// with all simple properties; slots 1 to 7 hold one style each.
			object[] state = new object[expectedViewStateSize];
        
			state[0] = base.SaveViewState();
        
			// Each style is checked through its Has property first, because reading the style
			// property itself would create an empty style just to save it.
			if (this.HasFilterDropDownStyle)
				state[1] = ((IStateManager)this.FilterDropDownStyle).SaveViewState();
        
			if (this.HasFilterHighlightRowStyle)
				state[2] = ((IStateManager)this.FilterHighlightRowStyle).SaveViewState();
        
			if (this.HasFilterRowStyle)
				state[3] = ((IStateManager)this.FilterRowStyle).SaveViewState();
        
			if (this.HasFilterOperandItemStyle)
				state[4] = ((IStateManager)this.FilterOperandItemStyle).SaveViewState();
        
			if (this.HasFilterOperandItemHoverStyle)
				state[5] = ((IStateManager)this.FilterOperandItemHoverStyle).SaveViewState();
        
			if (this.HasFilterOperandDropDownStyle)
				state[6] = ((IStateManager)this.FilterOperandDropDownStyle).SaveViewState();
        
			if (this.HasFilterOperandButtonStyle)
				state[7] = ((IStateManager)this.FilterOperandButtonStyle).SaveViewState();


			// When every slot is null the method returns null instead of an array of eight nulls,
			// so nothing is written for an untouched instance. LoadViewState treats that null as
			// "no state".
			for (int i = 0; i < state.Length; i++)
				if (state[i] != null)
					return state;
        
			return null;
		}

		/// <summary>
		/// This method enables ASP.NET pages to use a modeless user interface to modify Web controls.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override void TrackViewState()
		{
			// Base tracking starts first so the simple ViewState-backed properties record changes
			// from this point on.
			base.TrackViewState();
        
			// Only styles that already exist are told to track here. A style created later gets
			// IsTrackingViewState through its constructor, so it starts tracking too.
			if (this.HasFilterDropDownStyle)
				((IStateManager)this.FilterDropDownStyle).TrackViewState();
        
			if (this.HasFilterHighlightRowStyle)
				((IStateManager)this.FilterHighlightRowStyle).TrackViewState();
        
			if (this.HasFilterRowStyle)
				((IStateManager)this.FilterRowStyle).TrackViewState();
        
			if (this.HasFilterOperandItemStyle)
				((IStateManager)this.FilterOperandItemStyle).TrackViewState();
        
			if (this.HasFilterOperandItemHoverStyle)
				((IStateManager)this.FilterOperandItemHoverStyle).TrackViewState();
        
			if (this.HasFilterOperandDropDownStyle)
				((IStateManager)this.FilterOperandDropDownStyle).TrackViewState();
        
			if (this.HasFilterOperandButtonStyle)
				((IStateManager)this.FilterOperandButtonStyle).TrackViewState();
		}
		#endregion
      
		/// <summary>
		/// Returns the simple name of the component which is an empty string
		/// </summary>
		/// <returns>An empty string</returns>
		public override string ToString()
		{
			// An empty string is returned deliberately, so the property grid shows no text for
			// this expandable object.
			return "";
		}

		/// <summary>
		/// Resets all the properties of the object to their default values.
		/// </summary>
		public override void Reset()
		{
			// Base reset handles the ViewState-backed properties. Styles are reset only if they
			// exist, so Reset never creates a style.
			base.Reset();
        
			// A reset style object still exists afterwards, so its Has property stays true.
			if (this.HasFilterDropDownStyle)
				this.FilterDropDownStyle.Reset();
        
			if (this.HasFilterHighlightRowStyle)
				this.FilterHighlightRowStyle.Reset();
        
			if (this.HasFilterRowStyle)
				this.FilterRowStyle.Reset();
        
			if (this.HasFilterOperandItemStyle)
				this.FilterOperandItemStyle.Reset();
        
			if (this.HasFilterOperandItemHoverStyle)
				this.FilterOperandItemHoverStyle.Reset();
        
			if (this.HasFilterOperandDropDownStyle)
				this.FilterOperandDropDownStyle.Reset();

			if ( this.HasFilterOperandButtonStyle)
				this.FilterOperandButtonStyle.Reset();
		}
		
		/// <summary>
		/// Copies the properties of another of this type into the current object.
		/// </summary>
		/// <param name="source">The object to copy the properties from</param>
		/// <returns>The current object.</returns>
		public FilterOptions CopyFrom(FilterOptions source)
		{
			// Only the properties listed here are copied. A null source throws when its first
			// property is read.
			this.AllowRowFiltering = source.AllowRowFiltering;
			this.AllString = source.AllString;
			this.ApplyOnAdd = source.ApplyOnAdd;
			this.EmptyString = source.EmptyString;
			this.NonEmptyString = source.NonEmptyString;
			this.ShowAllCondition = source.ShowAllCondition;
			this.ShowEmptyCondition = source.ShowEmptyCondition;
			this.ShowNonEmptyCondition = source.ShowNonEmptyCondition;

			this.RowFilterMode = source.RowFilterMode;
			this.FilterUIType = source.FilterUIType;
			this.FilterRowView = source.FilterRowView;
			
			// The drop-down style is cleared first, so the target ends up matching the source
			// rather than keeping values the source does not set.
			if (this.HasFilterDropDownStyle)
				this.FilterDropDownStyle.Reset();        

			// Reading this.FilterDropDownStyle creates the target style if needed, so a style set
			// on the source always exists on the target afterwards.
			if (source.HasFilterDropDownStyle)
				this.FilterDropDownStyle.CopyFrom(source.FilterDropDownStyle);

			// The remaining styles are copied onto whatever the target already holds. A style the
			// source lacks leaves the target's own style as it is.
			if (source.HasFilterHighlightRowStyle)
				this.FilterHighlightRowStyle.CopyFrom(source.FilterHighlightRowStyle);

			if (source.HasFilterRowStyle)
				this.FilterRowStyle.CopyFrom(source.FilterRowStyle);
        
			if (source.HasFilterOperandDropDownStyle)
				this.FilterOperandDropDownStyle.CopyFrom(source.FilterOperandDropDownStyle);

			if (source.HasFilterOperandItemHoverStyle)
				this.FilterOperandItemHoverStyle.CopyFrom(source.FilterOperandItemHoverStyle);

			if (source.HasFilterOperandItemStyle)
				this.FilterOperandItemStyle.CopyFrom(source.FilterOperandItemStyle);

			if (source.HasFilterOperandButtonStyle)
				this.FilterOperandButtonStyle.CopyFrom(source.FilterOperandButtonStyle);

			// Returns this instance so calls can be chained.
			return this;
		}
	}
}
