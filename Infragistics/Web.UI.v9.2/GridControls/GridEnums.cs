/*
 * Declares the enumerations and delegate types shared by the grid controls: property-index enums
 * that close with a Count member, role enums for styled parts, choice enums for scrolling,
 * selection, sorting and text filtering, and handler signatures for row requests, selection and
 * XPath attributes. Nothing here holds state or runs logic; each enum only pins members to
 * integers, so renumbering or reordering a member changes the number any caller sees for it.
 */
using System;
using System.Collections;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Handler shape for row requests; every subscriber of a multicast instance receives the same
    /// VirtualScrollingEventArgs object.
    /// </summary>
    public delegate void RowsRequestedHandler(object sender, VirtualScrollingEventArgs e);

    /// <summary>
    /// Count is one past the last real member, so here it is 1 with Rule at 0.
    /// </summary>
    public enum RuleBoolNodeProps
    {
        Rule = 0,
        Count = 1
    }

    /// <summary>
    /// The date, number and text rule enums share one layout: Rule = 0, Value = 1, Count = 2.
    /// </summary>
    public enum RuleDateNodeProps
    {
        Rule = 0,
        Value = 1,
        Count = 2
    }

    public enum RuleNumberNodeProps
    {
        Rule = 0,
        Value = 1,
        Count = 2
    }

    public enum RuleTextNodeProps
    {
        Rule = 0,
        Value = 1,
        Count = 2
    }

    public enum ScrollingMode
    {
        Virtual = 0,
        Deferred = 1
    }

    /// <summary>
    /// None is 0, so an unset SelectType value means no selection.
    /// </summary>
    public enum SelectType
    {
        None = 0,
        Single = 1,
        Multiple = 2
    }

    public delegate void SelectedCellEventHandler(object sender, SelectedCellEventArgs e);

    public delegate void SelectedColumnEventHandler(object sender, SelectedColumnEventArgs e);

    public delegate void SelectedRowEventHandler(object sender, SelectedRowEventArgs e);

    public enum SortingColumnSettingProps
    {
        Sortable = 0,
        Count = 1
    }

    public enum SortingMode
    {
        Single = 0,
        Multi = 1
    }

    public enum SpinButtonDisplay
    {
        None = 0,
        OnRight = 1,
        OnLeft = 2
    }

    /// <summary>
    /// All is 0 and so is the default value; the six comparison rules follow at 1 through 6.
    /// </summary>
    public enum TextFilterRules
    {
        All = 0,
        Equals = 1,
        DoesNotEqual = 2,
        BeginsWith = 3,
        EndsWith = 4,
        Contains = 5,
        DoesNotContain = 6
    }

    /// <summary>
    /// Numbering starts at 1, so no member is 0 and default(VirtualScrollingProps) names none of
    /// them; Count is 7, one past TooltipVisibility at 6.
    /// </summary>
    public enum VirtualScrollingProps
    {
        DataFetchDelay = 1,
        TooltipCssClass = 2,
        RowCacheOffsetIndex = 3,
        RowCacheSize = 4,
        AverageRowHeight = 5,
        TooltipVisibility = 6,
        Count = 7
    }

    public enum WebDataGridActivationRoles
    {
        ActiveCell = 0,
        ActiveRow = 1,
        ActiveColumn = 2,
        ActiveRowSelectorImage = 3,
        ActiveRowSelector = 4,
        Count = 5
    }

    public enum WebDataGridColumnFixingRoles
    {
        HeaderCssClass = 0,
        CellCssClass = 1,
        FooterCssClass = 2,
        SeparatorCssClass = 3,
        PinButtonCssClass = 4,
        Count = 5
    }

    public enum WebDataGridColumnMovingRoles
    {
        TopDragIndicator = 0,
        MiddleDragIndicator = 1,
        BottomDragIndicator = 2,
        DragMarkup = 3,
        Count = 4
    }

    public enum WebDataGridColumnResizingRoles
    {
        ResizeIndicator = 0,
        Count = 1
    }

    public enum WebDataGridEditBaseRoles
    {
        EditCell = 0,
        Count = 1
    }

    /// <summary>
    /// Also numbered from 1: sixteen roles take 1 through 16 and Count is 17, so Count here is the
    /// number of roles plus one.
    /// </summary>
    public enum WebDataGridFilterRoles
    {
        FilterRow = 1,
        FilterRowTop = 2,
        FilterRowBottom = 3,
        FilterRuleDropDown = 4,
        FilterRuleDropDownItem = 5,
        FilterRuleDropDownSelectedItem = 6,
        FilterButton = 7,
        FilterDisabled = 8,
        FilterRuleDropDownHoverItem = 9,
        FilterScrollbarIntersection = 10,
        FilterRowSelectorImage = 11,
        FilterRowSelectorCssClass = 12,
        FilterRowCell = 13,
        FilterRowTopCell = 14,
        FilterRowBottomCell = 15,
        FilterRowExpansionColumnCssClass = 16,
        Count = 17
    }

    public enum WebDataGridPagerRoles
    {
        Pager = 0,
        PageCurrent = 1,
        PageLink = 2,
        Count = 3
    }

    /// <summary>
    /// Starts at 1 as well: three members at 1 to 3, Count = 4.
    /// </summary>
    public enum WebDataGridProps
    {
        RowCount = 1,
        ScrollTop = 2,
        ScrollLeft = 3,
        Count = 4
    }

    /// <summary>
    /// Zero-based: ten roles at 0 through 9, so Count = 10 equals the number of roles.
    /// </summary>
    public enum WebDataGridRoles
    {
        Control = 0,
        Header = 1,
        HeaderCaption = 2,
        Footer = 3,
        FooterCaption = 4,
        Item = 5,
        AltItem = 6,
        ScrollbarIntersection = 7,
        HeaderScrollbarIntersection = 8,
        FooterScrollbarIntersection = 9,
        Count = 10
    }

    /// <summary>
    /// Same 1-based layout as the filter roles: seven roles at 1 through 7, Count = 8.
    /// </summary>
    public enum WebDataGridRowAddingRoles
    {
        AddNewRow = 1,
        AddNewRowTop = 2,
        AddNewRowBottom = 3,
        AddNewRowSelectorImageCssClass = 4,
        AddNewRowSelectorCssClass = 5,
        AddNewRowScrollbarIntersection = 6,
        AddNewRowExpansionColumnCssClass = 7,
        Count = 8
    }

    public enum WebDataGridRowSelectorRoles
    {
        RowSelector = 0,
        HeaderRowSelector = 1,
        FooterRowSelector = 2,
        Count = 3
    }

    public enum WebDataGridSelectionRoles
    {
        SelectedCell = 0,
        SelectedRowSelector = 1,
        SelectedRowSelectorImage = 2,
        SelectedHeader = 3,
        Count = 4
    }

    public enum WebDataGridVirtualScrollingRoles
    {
        Tooltip = 0,
        Count = 1
    }

    public enum WebHierarchicalDataGridRoles
    {
        Control = 0,
        ExpandButtonCssClass = 1,
        ExpandableAreaCssClass = 2,
        ExpansionColumnHeaderCssClass = 3,
        ExpansionColumnCssClass = 4,
        ExpansionColumnFooterCssClass = 5,
        Count = 6
    }

    /// <summary>
    /// Unlike the event handlers here, takes no sender, only a Hashtable that every subscriber
    /// shares as the same instance.
    /// </summary>
    public delegate void XpathGenerateAttributes(Hashtable xpathAttributes);
}
