namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Used to specify the expand direction of the group.
    /// </summary>
    public enum ExpandDirection
    {
        /// <summary>
        ///When the group is about to expand, it checks the direction
        ///in which it exceeds less of the viewport and expands in the other direction.
        /// </summary>
        Auto=0,
        /// <summary>
        /// The group opens top of the hosting item.
        /// </summary>
        Up=1,
        /// <summary>
        /// The group opens below the hosting item.
        /// </summary>
        Down=2,
        /// <summary>
        /// The group opens left of the hosting item.
        /// </summary>
        Left=3,
        /// <summary>
        /// The group opens right of the hosting item.
        /// </summary>
        Right=4,
    }

    /// <summary>
    /// Used to specify the orientation of the group. 
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Specifies that items are rendered horizontally.
        /// </summary>
        Horizontal = 0,
        /// <summary>
        /// Specifies that items are rendered vertically.
        /// </summary>
        Vertical = 1
    }

    /// <summary>
    /// Equations used when animating the expansion of a group.
    /// </summary>
    public enum AnimationEquationTypes
    {
        None = 0,
        Linear = 1,
        EaseIn = 2,
        EaseOut = 3,
        EaseInOut = 4,
        Bounce = 5
    }

    /// <summary>
    /// Kinds of animation applied when a group is shown.
    /// </summary>
    public enum AnimationType
    {
        OpacityAnimation = 0,
        ExpandAnimation = 1
    }

    /// <summary>
    /// Property identifiers for menu group settings. The numbering starts at 12, and Count is one
    /// past the last member, so it gives the number of slots the identifiers span.
    /// </summary>
    public enum DataMenuGroupSettingsProps
    {
        /// <summary>
        /// Values are used as identifiers, so renumbering or reordering a member changes which slot
        /// it maps to.
        /// </summary>
        OffsetX = 12,
        OffsetY = 13,
        Height = 14,
        Width = 15,
        Orientation = 16,
        ExpandDirection = 17,
        EnableAnimation = 18,
        AnimationType = 19,
        AnimationDuration = 20,
        AnimationEquationType = 21,
        ItemsFullAddress = 22,
        /// <summary>
        /// Count is 23, which is the same value as DataMenuItemSettingsProps.CssClass, so the
        /// item-settings identifiers continue where these end.
        /// </summary>
        Count = 23
    }

    /// <summary>
    /// Item property identifiers start at 7 and Count is 12, one past IsSeparator and Clicked.
    /// </summary>
    public enum DataMenuItemProps
    {
        Expanded = 7,
        ClientLevel = 8,
        HoverCssClass = 9,
        IsSeparator = 10,
        Clicked = 11,
        Count = 12,
		UIFlagsE,
    }

    /// <summary>
    /// These identifiers run from 23 to 30 and follow on from the group settings, whose Count is
    /// 23.
    /// </summary>
    public enum DataMenuItemSettingsProps
    {
        CssClass = 23,
        DisabledCssClass = 24,
        HoverCssClass = 25,
        ImageUrl = 26,
        Target = 27,
        NavigateUrl = 28,
        SelectedCssClass = 29,
        ImageToolTip = 30,
        Count = 31
    }

    /// <summary>
    /// Style roles for the menu. Each vertical role from 0 to 25 has a horizontal counterpart from
    /// 26 to 51, an offset of 26, except that the scroller roles use Top and Bottom for vertical
    /// and Left and Right for horizontal.
    /// </summary>
    public enum DataMenuRoles
    {
        ControlVertical = 0,
        ControlVerticalActive = 1,
        ControlVerticalDisabled = 2,
        MenuGroupVerticalRoot = 3,
        MenuItemVerticalRoot = 4,
        MenuItemVerticalIcon = 5,
        MenuItemVerticalRootLink = 6,
        MenuItemVerticalRootSelected = 7,
        MenuItemVerticalRootActive = 8,
        MenuItemVerticalRootHover = 9,
        MenuItemVerticalRootDisabled = 10,
        MenuGroupVertical = 11,
        MenuItemVertical = 12,
        MenuItemVerticalLink = 13,
        MenuItemVerticalParent = 14,
        MenuItemVerticalParentLink = 15,
        MenuItemVerticalSelected = 16,
        MenuItemVerticalActive = 17,
        MenuItemVerticalHover = 18,
        MenuItemVerticalDisabled = 19,
        MenuItemVerticalSeparator = 20,
        MenuScrollContainerVertical = 21,
        MenuScrollerRootTop = 22,
        MenuScrollerRootBottom = 23,
        MenuScrollerTop = 24,
        MenuScrollerBottom = 25,
        ControlHorizontal = 26,
        ControlHorizontalActive = 27,
        ControlHorizontalDisabled = 28,
        MenuGroupHorizontalRoot = 29,
        MenuItemHorizontalRoot = 30,
        MenuItemHorizontalIcon = 31,
        MenuItemHorizontalRootLink = 32,
        MenuItemHorizontalRootSelected = 33,
        MenuItemHorizontalRootActive = 34,
        MenuItemHorizontalRootHover = 35,
        MenuItemHorizontalRootDisabled = 36,
        MenuGroupHorizontal = 37,
        MenuItemHorizontal = 38,
        MenuItemHorizontalLink = 39,
        MenuItemHorizontalParent = 40,
        MenuItemHorizontalParentLink = 41,
        MenuItemHorizontalSelected = 42,
        MenuItemHorizontalActive = 43,
        MenuItemHorizontalHover = 44,
        MenuItemHorizontalDisabled = 45,
        MenuItemHorizontalSeparator = 46,
        MenuScrollContainerHorizontal = 47,
        MenuScrollerRootLeft = 48,
        MenuScrollerRootRight = 49,
        MenuScrollerLeft = 50,
        MenuScrollerRight = 51,
        /// <summary>
        /// Count is 52, one past MenuScrollerRight, which is the number of roles.
        /// </summary>
        Count = 52,
		MenuContainer,
		MenuHorizontal,
    }

    /// <summary>
    /// Control property identifiers start at 2, and Count is 5.
    /// </summary>
    public enum WebDataMenuProps
    {
        Enabled = 2,
        EnableExpandOnClick = 3,
        IsContextMenu = 4,
        Count = 5
    }
	
}
