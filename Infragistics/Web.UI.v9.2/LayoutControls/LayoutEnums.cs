/*
 * Declares the layout controls' event-handler delegates for dialog windows and splitters, and
 * enums for collapse direction, dialog position and state, rounded corners and style roles; the
 * enums only fix integer values and hold no logic.
 */
namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// None is 0, so collapsing is off when no direction is set.
    /// </summary>
    public enum CollapseDirection
    {
        None = 0,
        NextPane = 1,
        PreviousPane = 2
    }

    public delegate void DialogWindowMovedEventHandler(object sender, DialogWindowMovedEventArgs e);

    public enum DialogWindowPosition
    {
        Manual = 0,
        Centered = 1
    }

    public delegate void DialogWindowResizedEventHandler(object sender, DialogWindowResizedEventArgs e);

    /// <summary>
    /// Unlike the grid role enums, this one and SplitterRoles end without a Count member; the roles
    /// here run 0 through 20.
    /// </summary>
    public enum DialogWindowRoles
    {
        Control = 0,
        HeaderArea = 1,
        BodyContent = 2,
        HeaderButton = 3,
        HeaderButtonArea = 4,
        HeaderImage = 5,
        HeaderCaption = 6,
        ModalBackground = 7,
        ResizingHandle = 8,
        HeaderCornerLeft = 9,
        HeaderContent = 10,
        HeaderCornerRight = 11,
        BodyEdgeLeft = 12,
        BodyEdgeRight = 13,
        BodyCornerBottomLeft = 14,
        BodyContentArea = 15,
        BodyCornerBottomRight = 16,
        BodyEdgeBottom = 17,
        BodyCornerTopLeft = 18,
        BodyEdgeTop = 19,
        BodyCornerTopRight = 20
    }

    /// <summary>
    /// HeaderAndContentPane is 3, which equals Header (1) OR ContentPane (2), though the enum
    /// carries no Flags attribute.
    /// </summary>
    public enum DialogWindowRoundedCornersMode
    {
        None = 0,
        Header = 1,
        ContentPane = 2,
        HeaderAndContentPane = 3
    }

    /// <summary>
    /// Normal is 0 and is the default; Hidden is 3.
    /// </summary>
    public enum DialogWindowState
    {
        Normal = 0,
        Minimized = 1,
        Maximized = 2,
        Hidden = 3
    }

    public delegate void DialogWindowStateChangedEventHandler(object sender, DialogWindowStateChangedEventArgs e);

    public delegate void SplitterBarPositionChangedEventHandler(object sender, SplitterBarPositionChangedEventArgs e);

    public delegate void SplitterPaneCollapsedEventHandler(object sender, SplitterPaneCollapsedEventArgs e);

    public delegate void SplitterPaneExpandedEventHandler(object sender, SplitterPaneExpandedEventArgs e);

    public delegate void SplitterPaneSizeChangedEventHandler(object sender, SplitterPaneSizeChangedEventArgs e);

    public enum SplitterRoles
    {
        Control = 0,
        Pane = 1,
        VSplitBar = 2,
        VSplitBarHover = 3,
        VSplitBarPressed = 4,
        HSplitBar = 5,
        HSplitBarHover = 6,
        HSplitBarPressed = 7,
        VSplitBarShadow = 8,
        VSplitBarShadowLimit = 9,
        HSplitBarShadow = 10,
        HSplitBarShadowLimit = 11,
        CollapseSplitBarButton = 12,
        /// <summary>
        /// The width and height entries follow the bar roles at 13 and 14.
        /// </summary>
        VSplitBarWidth = 13,
        HSplitBarHeight = 14
    }
}
