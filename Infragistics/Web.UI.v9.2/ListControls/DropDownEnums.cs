/*
 * Declares the value sets for the drop-down list control: animation and auto-filter choices,
 * display, selection, orientation and pager modes, a property-index enum, an item property enum
 * and the style roles. Only DropDownProps leans on implicit numbering; every other member here has
 * its value written out.
 */
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.ListControls
{
#region QA

    public enum DropDownAnimationTypes
    {
        Linear = 0,
        EaseIn = 1,
        EaseOut = 2,
        EaseInOut = 3,
        Bounce = 4
    }

#endregion QA


	#region QA
	/// <summary>
	/// Same six comparisons as TextFilterRules in the grid namespace, numbered differently: Equals
	/// is 4 here and 1 there, so an integer cast between the two enums lands on a different rule (4
	/// becomes EndsWith).
	/// </summary>
	public enum AutoFilterQueryTypes 
	{
		StartsWith = 0,
		EndsWith = 1,
		Contains = 2,
		DoesNotContain = 3,
		Equals = 4,
		DoesNotEqual = 5,
	}

	/// <summary>
	/// Server is 0, so the default value means server filtering, not Off (2).
	/// </summary>
	public enum AutoFiltering
	{
		Server = 0,
		Client = 1,
        Off = 2
	}

	public enum DropDownAutoFilterSortOrder 
	{
		None = 0,
		Ascending = 1, 
		Descending = 2 
	}

	public enum DropDownDisplayMode
	{
		DropDownList = 0,
		DropDown = 1,
		ReadOnly = 2,
		ReadOnlyList = 3
	}

	public enum DropDownMultipleSelectionType
	{
		Checkbox = 0,
		Keyboard = 1
	}

	public enum DropDownOrientation
	{
		Default = 0,
		Center = 1,
		Left = 2,
		Right = 3,
		TopLeft = 4,
		TopRight = 5,
		BottomLeft = 6,
		BottomRight = 7
	}

	public enum DropDownValueDisplayType
	{
		Simple = 0,
		WebTextEditor = 1
	}

	#endregion QA


    #region Framework

    /// <summary>
	/// A set of properties that allows customizing of the WebDropDown.
	/// </summary>
	public enum DropDownProps
	{
		/// <summary>
		/// Only DisplayMode has an explicit value; each later member is one more than the one
		/// above, so OffsetX = 3, Enabled = 47 and Count = 48, and inserting a member shifts every
		/// value below it.
		/// </summary>
		DisplayMode = 1,
		ValueListMaxHeight,
		OffsetX,
		OffsetY,
		EnablePaging,
		PageSize,
		SelectedItemIndex,
        SelectedItemIndices,
		MultiSelectValueDelimiter,
        EnableCustomValueSelection,
		EnableMultipleSelection,
		CloseDropDownOnSelect,
		PersistCustomValues,
        EnableAutoFiltering,
		AutoFilterQueryType,
		AutoFilterResultSize,
		AutoFilterSortOrder,
        EnableAutoCompleteFirstMatch,
		EnableLoadOnDemand,
		DropDownContainerWidth,
		DropDownContainerHeight,
        EnableCaseSensitivity,
		CurrentValue,
		ShowDropDownButton,
		DropDownValueDisplayType,
		DropDownAnimationDuration,
		DropDownOrientation,
		LoadItemsText,
		EnableClosingDropDownOnBlur,
		AutoFilterTimeoutMs,
		EnableCachingOnClient,
		MultipleSelectionType,
		EditorID,
		DropDownAnimationType,
        LoadingItemsMessageText,
		PagerMode,
		LastPageIndex,
		ShouldFireMultipleSelect,
        EnableAnimations,
		EnableDropDownOpenOnClick,
		ActiveItemIndex,
    	DropDownIsChild,
        EnableCustomValues,
        EnableMarkingMatchedText,
        EnableDropDownAutoWidth,
        AutoSelectOnMatch,
        Enabled,
        Count
	}

	public enum DropDownItemProps
	{
		/// <summary>
		/// Numbering starts at 5; Text through IsCustom take 5 to 10 and Count is 11.
		/// </summary>
		Text = 5,
		Value = 6,
		Selected = 7,
		Disabled = 8,
		Activated = 9,
		IsCustom = 10,
		Count = 11
	}

	/// <summary>
	/// No Count member; the last role, PageLink, is 25.
	/// </summary>
	public enum DropDownRoles
	{
		Control = 0,
		ControlDisabled = 1,
		ControlHover = 2,
		ControlFocus = 3,
		ControlArea = 4,
		ValueDisplay = 5,
		ValueDisplayHover = 6,
		ValueDisplayFocus = 7,
		ValueDisplayDisabled = 8,
		ValueDisplayReadOnly = 9,
		DropDownList = 10,
		DropDownListHover = 11,
		DropDownListReadOnly = 12,
		DropDownListContainer = 13,
		DropDownListContainerHover = 14,
		DropDownButton = 15,
		DropDownButtonHover = 16,
		ListItem = 17,
		ListItemActive = 18,
		ListItemHover = 19,
		ListItemSelected = 20,
		ListItemDisabled = 21,
		Pager = 22,
		LoadingItemsMessage = 23,
		PageCurrent = 24,
		PageLink = 25
	}
    

    #endregion Framework


    #region QA

    public enum PagerMode
    {
        Numeric     = 0,
        NextPrevious = 1,
        NextPreviousFirstLast = 2,
        NumericFirstLast = 3
    }

    #endregion QA
}
