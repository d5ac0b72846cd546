// Stand-in: declarations of the missing library types and members the decompiled pieces call (generated from their build errors).
using System;

namespace Infragistics {
public enum DefaultableBoolean { Default, False, NotSet, True }
public partial class LocalizedCategoryAttribute : System.Attribute {
	public LocalizedCategoryAttribute(params object[] a) { }
}
public partial class LocalizedDescriptionAttribute : System.Attribute {
	public LocalizedDescriptionAttribute(params object[] a) { }
}
}
namespace Infragistics.Collections {
}
namespace Infragistics.Documents {
}
namespace Infragistics.Documents.Reports {
}
namespace Infragistics.Documents.Reports.Report {
public partial class Report { }
}
namespace Infragistics.Services {
}
namespace Infragistics.Shared {
public partial class ClientMachine {
	public ClientMachine(params object[] a) { }
	public static dynamic IsWebCrawler(params object[] a) { return null; }
}
public partial class DesignTimeVisibleAttribute : System.Attribute {
	public DesignTimeVisibleAttribute(params object[] a) { }
}
public partial class LocalizedDefaultValueAttribute : System.Attribute {
	public LocalizedDefaultValueAttribute(params object[] a) { }
}
}
namespace Infragistics.UltraChart.Core {
}
namespace Infragistics.UltraChart.Core.Chart {
}
namespace Infragistics.UltraChart.Core.Layers {
}
namespace Infragistics.UltraChart.Core.Layout {
}
namespace Infragistics.UltraChart.Core.Primitives {
}
namespace Infragistics.UltraChart.Core.SchemaProcess {
}
namespace Infragistics.UltraChart.Core.Style {
}
namespace Infragistics.UltraChart.Data {
}
namespace Infragistics.UltraChart.Data.Events {
}
namespace Infragistics.UltraChart.Data.Serialization {
}
namespace Infragistics.UltraChart.Data.Series {
}
namespace Infragistics.UltraChart.Resources.Appearance {
public partial class ChartAreaCollection {
	public ChartAreaCollection(params object[] a) { }
	public dynamic Clear(params object[] a) { return null; }
	public dynamic Count { get; set; }
	public dynamic SetComponent(params object[] a) { return null; }
}
public partial class ChartLayerCollection {
	public ChartLayerCollection(params object[] a) { }
	public dynamic Clear(params object[] a) { return null; }
	public dynamic Count { get; set; }
	public dynamic SetComponent(params object[] a) { return null; }
}
public partial class ChartTypeAppearance {
	public ChartTypeAppearance(params object[] a) { }
	public dynamic UpdateAll(params object[] a) { return null; }
	public dynamic component { get; set; }
}
public partial class ColumnChartAppearance {
	public ColumnChartAppearance(params object[] a) { }
	public dynamic GetNoUpdate(params object[] a) { return null; }
	public dynamic ResetColumnSpacing(params object[] a) { return null; }
	public dynamic ResetNullHandling(params object[] a) { return null; }
	public dynamic ResetSeriesSpacing(params object[] a) { return null; }
	public dynamic SeriesSpacing { get; set; }
	public dynamic SetComponent(params object[] a) { return null; }
	public dynamic SetNoUpdate(params object[] a) { return null; }
	public dynamic ShouldSerialize(params object[] a) { return null; }
}
public partial class CompositeLegendCollection {
	public CompositeLegendCollection(params object[] a) { }
	public dynamic Clear(params object[] a) { return null; }
	public dynamic Count { get; set; }
	public dynamic SetComponent(params object[] a) { return null; }
}
public partial class DataAppearance {
	public DataAppearance(params object[] a) { }
	public dynamic SetComponent(params object[] a) { return null; }
	public dynamic SetDirty(params object[] a) { return null; }
	public dynamic ShouldSerialize(params object[] a) { return null; }
}
public partial interface IChartComponent { }
public partial class LineChartAppearance {
	public LineChartAppearance(params object[] a) { }
	public dynamic ResetDrawStyle(params object[] a) { return null; }
	public dynamic ResetEndStyle(params object[] a) { return null; }
	public dynamic ResetMidPointAnchors(params object[] a) { return null; }
	public dynamic ResetNullHandling(params object[] a) { return null; }
	public dynamic ResetStartStyle(params object[] a) { return null; }
	public dynamic ResetThickness(params object[] a) { return null; }
	public dynamic SetComponent(params object[] a) { return null; }
	public dynamic ShouldSerialize(params object[] a) { return null; }
}
public partial class SeriesCollection {
	public SeriesCollection(params object[] a) { }
	public dynamic Clear(params object[] a) { return null; }
	public dynamic Count { get; set; }
	public dynamic SetComponent(params object[] a) { return null; }
}
}
namespace Infragistics.UltraChart.Resources.Appearance {
using Infragistics.UltraChart.Core.Layers; using Infragistics.UltraChart.Core.Primitives; using Infragistics.UltraChart.Data; using Infragistics.UltraChart.Data.Events; using Infragistics.UltraChart.Data.Series; using Infragistics.UltraChart.Resources.Appearance; using Infragistics.UltraChart.Shared.Events; using Infragistics.UltraChart.Shared.Styles; using System.ComponentModel; using System.Drawing.Design; using System.Drawing.Drawing2D; using System.Resources;
partial class ChartTypeAppearance {
	public virtual bool ShouldSerialize() { return default; }
	public virtual void SetComponent(IChartComponent component) { }
} }
namespace Infragistics.UltraChart.Shared.Events {
}
namespace Infragistics.UltraChart.Shared.Serialization {
}
namespace Infragistics.UltraChart.Shared.Styles {
public partial class ChartType { }
}
namespace Infragistics.UltraChart.Shared.Styles.Gauge {
}
namespace Infragistics.Web.Resources {
}
namespace Infragistics.Web.Shared {
}
namespace Infragistics.Web.UI {
public enum CheckBoxState { Checked, Unchecked }
public enum ClientUIFlagType { Boolean, DefaultableBoolean }
public enum ClientUIFlags { Draggable = 1, Droppable = 2, Enabled = 4, Hoverable = 8, Selectable = 16, Selected = 32, Visible = 64 }
public partial class DataSourceObject : System.Web.UI.IDataSource {
	public DataSourceObject(params object[] a) { }
	public dynamic DataMember { get; set; }
	public dynamic DataSource { get; set; }
	public event System.EventHandler DataSourceChanged;
	public dynamic GetView(params object[] a) { return null; }
	public virtual System.Web.UI.DataSourceView GetView(string viewName) { return null; }
	public virtual System.Collections.ICollection GetViewNames() { return new string[0]; }
	public dynamic MaximumRows { get; set; }
	public dynamic StartRowIndex { get; set; }
}
public partial interface IClientState {
	dynamic GetClientPropertiesArray(params object[] a);
	dynamic LoadClientProperties(params object[] a);
	dynamic LoadClientState(params object[] a);
	dynamic LoadPositionalProperty(params object[] a);
	dynamic LoadTransationList(params object[] a);
	dynamic SaveClientProperties(params object[] a);
	dynamic WriteClientState(params object[] a);
}
public partial interface IControlMain { }
public partial interface IDataObject { }
public partial interface IHierarchicalDataObject { }
public enum MaskDataMode { AllText, RawText, RawTextWithAllPrompts, RawTextWithLiterals, RawTextWithRequiredPrompts, RawTextWithRequiredPromptsAndLiterals }
public partial class Misc {
	public dynamic GetString(params object[] a) { return null; }
	public static dynamic SR { get; set; }
}
public partial class TemplateContainer : System.Web.UI.Control, System.Web.UI.INamingContainer {
	public TemplateContainer(params object[] a) { }
	public dynamic ClientID { get; set; }
	public dynamic Controls { get; set; }
	public dynamic DataBind(params object[] a) { return null; }
	public dynamic FindControl(params object[] a) { return null; }
	public dynamic FooterCaption { get; set; }
	public dynamic HeaderCaption { get; set; }
	public dynamic ID { get; set; }
	public dynamic RenderControl(params object[] a) { return null; }
}
}
namespace Infragistics.Web.UI {
using Infragistics.Web.UI.Framework; using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.ComponentModel; using System.Resources; using System.Security; using System.Security.Permissions; using System.Text; using System.Web.Caching; using System.Web.UI; using System.Web.UI.WebControls;
partial interface IControlMain {
	Control TemplateContainerControl { get; }
	RunBot RunBot { get; }
} }
namespace Infragistics.Web.UI.ComboControls {
}
namespace Infragistics.Web.UI.DataSource {
}
namespace Infragistics.Web.UI.DataSourceControls {
}
namespace Infragistics.Web.UI.DataSourceControls.Wizard {
}
namespace Infragistics.Web.UI.DataSourceControls.Wizard.ExtendedUI {
}
namespace Infragistics.Web.UI.Design {
}
namespace Infragistics.Web.UI.DisplayControls {
public enum ProgressBarFillDirection { FromLeftOrTop, Normal }
public enum ProgressBarFillMode { Discrete, Expose }
public enum ProgressBarLabelAlignment { LeftOrTop }
public enum ProgressBarRoles { BackgroundLabel, Background_Horiz, Background_Vert, BaseLabel, Container, Control, Fill_Horiz, Fill_Vert, ForegroundLabel, InnerDiv }
public enum PropertyIds { AnimationThreshold, AnimationType, Duration, FillDirection, FillMode, HorizontalAlignment, LabelFormatString, Max, Min, Orientation, SnapInterval, TokenizedLabelFormatString, TokenizedToolTipFormatString, ToolTipFormatString, Value }
}
namespace Infragistics.Web.UI.EditorControls {
public enum ButtonDisplay { None, OnLeft, OnRight }
public enum CalendarDayOfWeek { None }
public partial class CalendarHotKeys {
	public CalendarHotKeys(params object[] a) { }
	public dynamic IsEmpty { get; set; }
	public dynamic Reset(params object[] a) { return null; }
}
public partial class CalendarRenderer : Infragistics.Web.UI.Framework.RendererBase { }
public partial class CalendarRunBot : Infragistics.Web.UI.Framework.RunBot {
	public CalendarRunBot(Infragistics.Web.UI.IControlMain c) : base(c) { }
}
public partial class CalendarSelectedDateChangedEventArgs : System.EventArgs { }
public delegate void CalendarSelectedDateChangedEventHandler(object sender, CalendarSelectedDateChangedEventArgs e);
public partial class CalendarSelectedDates {
	public dynamic Add(params object[] a) { return null; }
	public dynamic Clear(params object[] a) { return null; }
	public int Count { get { return 0; } }
	public dynamic GetSelectedDate { get; set; }
	public dynamic RangeMax { get; set; }
}
public enum CalendarSelectionType { Single }
public enum CalendarTitleFormat { MonthYear }
public partial class CalendarVisibleMonthChangedEventArgs : System.EventArgs { }
public delegate void CalendarVisibleMonthChangedEventHandler(object sender, CalendarVisibleMonthChangedEventArgs e);
public partial class CalendarWeekendDays {
	public CalendarWeekendDays(params object[] a) { }
	public dynamic IsEmpty { get; set; }
	public dynamic Reset(params object[] a) { return null; }
}
public partial class CaptchaBot : Infragistics.Web.UI.Framework.RunBot {
	public CaptchaBot(Infragistics.Web.UI.IControlMain c) : base(c) { }
}
public partial class CaptchaClientEvents : Infragistics.Web.UI.Framework.ClientEventsBase {
	public CaptchaClientEvents(System.Web.UI.WebControls.WebControl owner, bool trackViewState) : base(owner, trackViewState) { }
	public CaptchaClientEvents(System.Web.UI.WebControls.WebControl owner, object behavior, bool trackViewState) : base(owner, trackViewState) { }
}
public enum CaptchaDictionaryMode { LogicalQuestionAnswer, Numeric, Off, Words }
public partial class CaptchaImageButton {
	public CaptchaImageButton(params object[] a) { }
	public dynamic Render(params object[] a) { return null; }
	public dynamic SetupDefaultImages(params object[] a) { return null; }
	public dynamic Visible { get; set; }
}
public enum ContentOverflow { Auto }
public enum DatePickerEditMode { KeyboardAndCalendar }
public static partial class EditTypes {
	public const int Date = 0;
	public const int NumericMask = 1;
}
public partial interface ISupportSpellCheck { }
public partial class InvalidValueEventArgs : System.EventArgs { }
public delegate void InvalidValueHandler(object sender, EventArgs e);
public partial class InvalidValueType { }
public enum MaskDisplayMode { BlankWhenEmpty }
public enum NoiseLevel { Low, Medium }
public enum ProtectionMode { Captcha, FormSubmissionTimeout, InvisibleInputField, StyleBotProtection }
public enum RatingImagesType { Empty, Hovered, Selected }
public partial class RatingRatedEventArgs : System.EventArgs {
	public RatingRatedEventArgs(params object[] a) { }
}
public enum SelectionOnFocus { NotSet, SelectAll }
public enum SliderTickmarkClickAction { MoveToTick, None }
public enum SliderTickmarkLabelClickAction { MoveToLabel, None }
public enum SliderTickmarkLabelLocation { BottomOrRight }
public enum SliderTickmarksLocation { Both }
public enum SliderTrackClickAction { MoveToPoint, None }
public enum SliderTrackFillValueMode { All }
public static partial class StyleClassProperty {
	public const int Captcha = 0;
	public const int CaptchaButton = 1;
	public const int CaptchaChallengeText = 2;
	public const int CaptchaImage = 3;
	public const int CaptchaImageContainer = 4;
	public const int CaptchaLabel = 5;
	public const int CaptchaTextBox = 6;
	public const int ErrorMessage = 7;
	public const int Sound = 8;
}
public partial class TextEditorEnterKeyPressEventArgs : System.EventArgs { }
public delegate void TextEditorEnterKeyPressEventHandler(object sender, EventArgs e);
public partial class TextEditorRunBot : Infragistics.Web.UI.Framework.RunBot {
	public TextEditorRunBot(Infragistics.Web.UI.IControlMain c) : base(c) { }
	public dynamic GetUrl(params object[] a) { return null; }
}
public delegate void TextEditorValueChangedEventHandler(object sender, TextEditorValueChangedEventArgs e);
public partial class ValueStringConverter { }
public enum VisibleDays { AllDays }
public partial class WebDateTimeEditor : Infragistics.Web.UI.EditorControls.WebTextEditor {
	public dynamic AlwaysInEditModeID { get; set; }
	public dynamic DropDownCalendarIDID { get; set; }
	public dynamic EditModeID { get; set; }
	public dynamic OpenCalendarOnFocusID { get; set; }
}
public partial class WebRating : System.Web.UI.WebControls.WebControl {
	public dynamic AutoPostBackFlags { get; set; }
	public dynamic CustomImages { get; set; }
	public dynamic EnableAnimations { get; set; }
	public dynamic EnableFocusOnClick { get; set; }
	public dynamic EnableHtml5RenderingResolved { get; set; }
	public dynamic Enabled { get; set; }
	public dynamic FillDirection { get; set; }
	public dynamic ImageHeight { get; set; }
	public dynamic ImageWidth { get; set; }
	public dynamic IsCustom { get; set; }
	public dynamic ItemCount { get; set; }
	public dynamic MinimumValue { get; set; }
	public dynamic OnRated(params object[] a) { return null; }
	public dynamic Orientation { get; set; }
	public dynamic RatingImage { get; set; }
	public dynamic TabIndex { get; set; }
	public dynamic ToolTip { get; set; }
	public dynamic Value { get; set; }
}
public partial class WebRatingImageCollection : Infragistics.Web.UI.Framework.ObjectCollection {
	public dynamic Owner { get; set; }
	public dynamic this[params object[] i] { get { return null; } set { } }
}
public partial class WebSlider : System.Web.UI.WebControls.WebControl {
	public dynamic AutoPostBackFlags { get; set; }
	public dynamic FirstTickmarkValueAsString { get; set; }
	public dynamic LastTickmarkValueAsString { get; set; }
	public dynamic SetStringProp(params object[] a) { return null; }
	public dynamic StringToObject(params object[] a) { return null; }
}
}
namespace Infragistics.Web.UI.EditorControls {
using Infragistics.Web.Resources; using Infragistics.Web.UI; using Infragistics.Web.UI.EditorControls; using Infragistics.Web.UI.Framework; using System; using System.ComponentModel; using System.ComponentModel.Design; using System.Drawing; using System.Drawing.Design; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.WebControls;
partial interface ISupportSpellCheck {
	bool EnableSpellChecking { get; }
	string ClientSideGetTextDelegate { get; }
	string ClientSideObjectDelegate { get; }
	string ClientSideSetTextDelegate { get; }
} }
namespace Infragistics.Web.UI.EditorControls {
using Infragistics.Web.UI.EditorControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.LayoutControls; using System; using System.ComponentModel; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.HtmlControls; using System.Web.UI.WebControls;
partial class WebDateTimeEditor {
	protected internal virtual string GetCalendarID() { return default; }
} }
namespace Infragistics.Web.UI.EditorControls.Design {
}
namespace Infragistics.Web.UI.EditorControls.Util {
}
namespace Infragistics.Web.UI.Framework {
public partial class AjaxIndicator {
	public dynamic IsEmpty { get; set; }
	public dynamic Reset(params object[] a) { return null; }
}
public enum AnimationEquationType { EaseIn, EaseInOut }
public enum AutoPostBackFlag { Async, Off, On }
public partial class CallbackObject {
	public dynamic Context { get; set; }
	public dynamic ReturnList { get; set; }
}
public partial class ClientSideEventArgumentsAttribute : System.Attribute {
	public ClientSideEventArgumentsAttribute(params string[] a) { }
}
public partial class CollectionUIObject : Infragistics.Web.UI.Framework.UIObject, Infragistics.Web.UI.IDataObject {
	public dynamic Owner { get; set; }
}
public static partial class ControlIDs {
	public const string WebDataMenu = "WebDataMenu";
}
public enum DataMenuProps { EnableExpandOnClick, IsContextMenu, PropCount, ScrollingSpeed }
public enum DataMenuStyleClasses { DataMenu_Horizontal_Disabled, DataMenu_Horizontal_Group, DataMenu_Horizontal_Group_Root, DataMenu_Horizontal_Item, DataMenu_Horizontal_Item_Active, DataMenu_Horizontal_Item_Disabled, DataMenu_Horizontal_Item_Hover, DataMenu_Horizontal_Item_Icon, DataMenu_Horizontal_Item_Link, DataMenu_Horizontal_Item_Parent, DataMenu_Horizontal_Item_Parent_Link, DataMenu_Horizontal_Item_Root, DataMenu_Horizontal_Item_Root_Active, DataMenu_Horizontal_Item_Root_Disabled, DataMenu_Horizontal_Item_Root_Hover, DataMenu_Horizontal_Item_Root_Link, DataMenu_Horizontal_Item_Root_Selected, DataMenu_Horizontal_Item_Selected, DataMenu_Horizonte_Active, DataMenu_Vertical_Active, DataMenu_Vertical_Disabled, DataMenu_Vertical_Group, DataMenu_Vertical_Group_Root, DataMenu_Vertical_Item, DataMenu_Vertical_Item_Active, DataMenu_Vertical_Item_Disabled, DataMenu_Vertical_Item_Hover, DataMenu_Vertical_Item_Icon, DataMenu_Vertical_Item_Link, DataMenu_Vertical_Item_Parent, DataMenu_Vertical_Item_Parent_Link, DataMenu_Vertical_Item_Root, DataMenu_Vertical_Item_Root_Active, DataMenu_Vertical_Item_Root_Disabled, DataMenu_Vertical_Item_Root_Hover, DataMenu_Vertical_Item_Root_Link, DataMenu_Vertical_Item_Root_Selected, DataMenu_Vertical_Item_Selected }
public partial class DataSourceObjectView : System.Web.UI.DataSourceView {
	public DataSourceObjectView(System.Web.UI.IDataSource owner, string viewName) : base(owner, viewName) { }
	public dynamic CanDelete { get; set; }
	public dynamic CanInsert { get; set; }
	public dynamic CanPage { get; set; }
	public dynamic CanUpdate { get; set; }
	public dynamic DataAdapter { get; set; }
	public dynamic DataKeyFields { get; set; }
	public dynamic Delete(params object[] a) { return null; }
	public dynamic DeleteParameters { get; set; }
	protected override System.Collections.IEnumerable ExecuteSelect(System.Web.UI.DataSourceSelectArguments arguments) { return null; }
	public dynamic FillSelectArguments(params object[] a) { return null; }
	public dynamic Insert(params object[] a) { return null; }
	public dynamic InsertParameters { get; set; }
	public dynamic OwnerDataSource { get; set; }
	public dynamic Update(params object[] a) { return null; }
	public dynamic UpdateParameters { get; set; }
}
public enum DataSourceType { DataSet, DataSourceObject, IDataSource, IEnumerable, IHierarchicalDataSource, IHierarchicalEnumerable, IListSource, INavigateUIData, Invalid }
public partial class DisabledImageButton : Infragistics.Web.UI.Framework.ImageButton {
	public DisabledImageButton(params object[] a) { }
	public dynamic AltText { get; set; }
	public dynamic Reset(params object[] a) { return null; }
	public dynamic SetupDefaultImages(params object[] a) { return null; }
}
public partial class FieldCollection : Infragistics.Web.UI.Framework.ObjectCollection {
	public FieldCollection(params object[] a) { }
	public dynamic Band { get; set; }
	public dynamic FromIDPair(params object[] a) { return null; }
	public dynamic FromKey(params object[] a) { return null; }
	public dynamic Grid { get; set; }
	public dynamic _trackingJournal { get; set; }
}
public partial class HierarchicalDataBot : Infragistics.Web.UI.Framework.Data.DataBot {
	public HierarchicalDataBot(System.Web.UI.WebControls.WebControl control, object dataSource, Infragistics.Web.UI.Framework.Data.DataBindingManager manager) : base(control, dataSource, manager) { }
	public dynamic GetHierarchicalData(params object[] a) { return null; }
	protected override void PerformDataBinding() { }
}
public partial interface ICollectionObject { }
public partial interface IControlCallback { }
public partial interface IObjectBase {
	dynamic FullAddress { get; set; }
}
public partial interface ITemplatedObject {
	dynamic HasTemplate { get; set; }
	dynamic TemplateContainer { get; set; }
}
public partial class ImageButton : Infragistics.Web.UI.Framework.ObjectBase {
	public ImageButton(params object[] a) { }
	public dynamic AltText { get; set; }
	public dynamic DEFAULTALTTEXT { get; set; }
	public dynamic ResolveImageUrl(params object[] a) { return null; }
	public dynamic SetupDefaultImages(params object[] a) { return null; }
}
public partial class ImageCheckBox {
	public ImageCheckBox(params object[] a) { }
	public dynamic Render(params object[] a) { return null; }
	public dynamic State { get; set; }
}
public partial class LocalizedDisplayNameAttribute : System.Attribute {
	public LocalizedDisplayNameAttribute(params object[] a) { }
}
public partial class NavBot : Infragistics.Web.UI.Framework.RunBot {
	public NavBot(Infragistics.Web.UI.IControlMain c) : base(c) { }
	public dynamic EnsureFlag(params object[] a) { return null; }
	public dynamic LoadViewStateCalled { get; set; }
	public dynamic ResolveItem(params object[] a) { return null; }
	public dynamic TransactionLists { get; set; }
	public dynamic WriteClientOnlyProperty(params object[] a) { return null; }
	public dynamic WriteClientProperties(params object[] a) { return null; }
}
public partial class ObjectBase {
	public dynamic ControlRunBot { get; set; }
	public dynamic IsDataPossible { get; set; }
	public dynamic ItemsFullAddress { get; set; }
	public dynamic PageIndexChanged { get; set; }
	public dynamic Reset(params object[] a) { return null; }
}
public partial class ObjectCollection {
	public dynamic GetItem(params object[] a) { return null; }
	public dynamic InnerList { get; set; }
	public dynamic OnInsert(params object[] a) { return null; }
	public dynamic OnInsertComplete(params object[] a) { return null; }
	public dynamic Remove(params object[] a) { return null; }
	public dynamic SetDirty(params object[] a) { return null; }
	public dynamic Xml { get; set; }
}
public static partial class RoleConsts {
	public const int State_None = 0;
}
public partial class RunBot {
	public dynamic AjaxIndicator { get; set; }
	public dynamic CreateTemplateContainerControl(params object[] a) { return null; }
	public dynamic GetCssClassAttribute(params object[] a) { return null; }
	public dynamic HandleLoadViewState(params object[] a) { return null; }
	public dynamic HandleRaiseCallbackEvent(params object[] a) { return null; }
	public dynamic HandleSaveViewState(params object[] a) { return null; }
	public dynamic HeightOfControl { get; set; }
	public dynamic InstantiateTemplate(params object[] a) { return null; }
	public dynamic LoadViewStateCalled { get; set; }
	public dynamic Orientation { get; set; }
	public dynamic ResolveScriptReference(params object[] a) { return null; }
	public dynamic ViewState { get; set; }
	public dynamic WidthOfControl { get; set; }
	public dynamic WriteClientObjects(params object[] a) { return null; }
	public dynamic WriteClientOnlyProperty(params object[] a) { return null; }
	public dynamic WriteClientState(params object[] a) { return null; }
}
public partial class SlideFadeAnimation {
	public SlideFadeAnimation(params object[] a) { }
	public dynamic IsEmpty { get; set; }
	public dynamic Reset(params object[] a) { return null; }
	public dynamic SaveToClient(params object[] a) { return null; }
}
public static partial class StateBot {
	public static bool CheckBoolFlag(int value, ClientUIFlags flag) { return (value & (int)flag) != 0; }
}
public partial class SwitchToDesignViewAttribute : System.Attribute {
	public SwitchToDesignViewAttribute(params object[] a) { }
}
public partial class UIObject : Infragistics.Web.UI.Framework.ObjectBase {
	public dynamic HasTemplate { get; set; }
	public dynamic Template { get; set; }
	public dynamic TemplateContainer { get; set; }
}
public partial class WebNumericEditor : Infragistics.Web.UI.EditorControls.WebTextEditor {
	public dynamic EnableViewState { get; set; }
	public dynamic ID { get; set; }
	public dynamic MaxDecimalPlaces { get; set; }
	public dynamic NegativeCssClass { get; set; }
	public dynamic UseHiddenDivWrapper { get; set; }
	public dynamic Visible { get; set; }
}
public partial class XPathDataNavigable : Infragistics.Web.UI.GridControls.IXPathDataNavigable {
	public XPathDataNavigable(params object[] a) { }
	public dynamic GetFirstChild(params object[] a) { return null; }
	public dynamic GetNextSibling(params object[] a) { return null; }
	public dynamic Initialize(params object[] a) { return null; }
	public dynamic Owner { get; set; }
}
}
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic;
partial class FieldCollection {
	public virtual bool HasItemTemplates { get { return false; } }
	public virtual int Add(ControlDataField item) { return default; }
	public virtual int Insert(int index, ControlDataField item) { return default; }
	public virtual void RemoveAt(int index) { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic;
partial class FieldCollection {
	public virtual void Remove(ICollectionObject collectionObject) { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Design; using System; using System.CodeDom; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.ComponentModel; using System.ComponentModel.Design; using System.ComponentModel.Design.Serialization; using System.Data; using System.Data.SqlClient; using System.Drawing.Design; using System.Reflection; using System.Text; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.WebControls; using System.Xml;
partial interface ICollectionObject {
	int Index { get; }
	string GetObjectType();
	void OnAddedToCollection(ObjectCollection owner);
	void OnRemovedFromCollection(ObjectCollection owner);
	void SetDirty();
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.Framework; using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.ComponentModel; using System.Resources; using System.Security; using System.Security.Permissions; using System.Text; using System.Web.Caching; using System.Web.UI; using System.Web.UI.WebControls;
partial interface IControlCallback {
	void CallbackCreated(CallbackObject callbackObject);
	void CallbackRender(CallbackObject callbackObject);
	void RaiseCallbackEvent(string argument);
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System.ComponentModel; using System.Drawing.Design; using System.Web.UI;
partial class ImageButton {
	public virtual bool Visible { get; set; }
	public virtual string HoverImageUrl { get; set; }
	public virtual string ImageUrl { get; set; }
	public virtual string PressedImageUrl { get; set; }
	public virtual string ToolTip { get; set; }
	public virtual void Render( HtmlTextWriter writer ) { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Shared; using Infragistics.Web.UI; using Infragistics.Web.UI.EditorControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Util; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.LayoutControls; using System; using System.ComponentModel; using System.ComponentModel.Design; using System.Design; using System.Security.Permissions; using System.Web.UI; using System.Web.UI.WebControls;
partial class ImageButton {
	protected virtual bool ResolveVisibleDefault() { return default; }
	protected virtual string GetCurrentState() { return default; }
	protected virtual string GetRenderAltText() { return default; }
	protected virtual string GetRenderImageUrl() { return default; }
	protected virtual void SaveClientOnlyProperties() { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.NavigationControls; using System; using System.Collections; using System.Collections.Generic; using System.Text; using System.Web; using System.Web.UI;
partial class NavBot {
	protected virtual bool FormatCollectionEvent(NavItem item, int propIndex, object value) { return default; }
	protected virtual void ApplyControlState() { }
	protected virtual void EnsureFlags() { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Styles; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics.CodeAnalysis; using System.IO; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.WebControls; using System.Xml;
partial class ObjectBase {
	protected virtual void LoadClientCollections(object[] data) { }
	protected virtual void LoadClientCollectionsTransactionList(object[] collections) { }
	protected virtual void LoadClientPropsTransactionList(Dictionary<string, object> list) { }
	protected virtual void SaveClientCollections(ArrayList collectionList) { }
	protected virtual void SaveClientObjects(ArrayList propertyObjectList) { }
	protected virtual void SaveClientProperties() { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Design; using System;
partial class ObjectBase {
	protected virtual int PropCount { get; set; }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.EditorControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics; using System.Web; using System.Web.UI; using System.Web.UI.HtmlControls; using System.Web.UI.WebControls;
partial class ObjectBase {
	protected virtual int LoadClientObjects( object[] objects ) { return default; }
	protected virtual void LoadClientObjectsTransactionList() { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Web.UI;
partial class ObjectBase {
	protected virtual void LoadPositionalProperty(int index, object value) { }
	public virtual void CopyTo(ObjectBase obj) { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Collections; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics.CodeAnalysis; using System.Linq; using System.Security; using System.Security.Permissions; using System.Text; using System.Web.UI;
partial class ObjectBase {
	protected virtual void WriteAdditionalClientProperties(StringBuilder builder) { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.DataSource; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Runtime.CompilerServices; using System.Security.Permissions; using System.Web.UI; using System.Web.UI.Design;
partial class ObjectBase {
	protected virtual void WriteClientOnlyProperty(string name, object prop) { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.Web.UI; using System.Web.UI.WebControls;
partial class ObjectBase {
	protected internal virtual string FullAddress { get; set; }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.EditorControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using Infragistics.WebUI.Shared; using Infragistics.WebUI.WebDataInput; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.Linq; using System.Text; using System.Web; using System.Web.UI;
partial class ObjectBase {
	public virtual object Clone() { return default; }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Web.UI;
partial class ObjectBase {
	protected virtual void OnPartialClear() { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Shared; using Infragistics.Web.UI.DataSourceControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.Layout; using System; using System.Collections.Generic; using System.Web.UI; using System.Xml;
partial class ObjectCollection {
	protected internal virtual ICollectionObject CreateCollectionObject(string objectType) { return default; }
	protected virtual ViewStateJournal CreateViewStateJournal() { return default; }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.DisplayControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using System; using System.Collections.Generic; using System.Collections.Specialized; using System.Drawing.Design; using System.Web; using System.Web.Script.Serialization; using System.Web.UI; using System.Web.UI.WebControls;
partial class RunBot {
	protected internal virtual void PopulateScriptDescriptor(System.Web.UI.ScriptBehaviorDescriptor descriptor) { }
	protected virtual AppStyleInfo AppStyleInfo() { return default; }
	protected virtual int PropCount { get; set; }
	protected virtual void RegisterScripts(List<ScriptReference> scriptReferences) { }
	protected virtual void SaveClientProperties() { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Shared; using Infragistics.Web.UI; using Infragistics.Web.UI.ComboControls; using Infragistics.Web.UI.DataSourceControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Design; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Design; using Infragistics.Web.UI.Internal; using Infragistics.Web.UI.Layout; using Infragistics.Web.UI.Shared; using System; using System.Collections; using System.Collections.Generic; using System.Data; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.HtmlControls; using System.Web.UI.WebControls;
partial class RunBot {
	protected virtual void RegisterIScriptControlScript(Control c, ArrayList scripts) { }
	protected virtual void WriteClientEvents(StringBuilder builder) { }
	public virtual string GetXAttributeString(params string[] attributes) { return default; }
	public virtual string StyleSetName { get; set; }
	public virtual string StyleSetPath { get; set; }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.Globalization; using System.Web; using System.Web.UI; using System.Web.UI.WebControls; using System.Web.UI.WebControls.WebParts;
partial class RunBot {
	protected internal virtual bool HandleLoadPostData(String postDataKey, System.Collections.Specialized.NameValueCollection postCollection) { return default; }
	protected internal virtual void HandleRaisePostDataChangedEvent() { }
	protected virtual Boolean SupportsAjaxIndicator { get; set; }
	protected virtual bool DeferLoadPostDataProcessing { get; set; }
	protected virtual int LoadClientObjects(object[] objects) { return default; }
	protected virtual void LoadAdditionalClientState(object state) { }
	protected virtual void LoadClientCollections(object[] collections) { }
	protected virtual void LoadClientCollectionsTransactionList(object[] collections) { }
	protected virtual void LoadClientObjectsTransactionList() { }
	protected virtual void RaisePostDataChangedEvent() { }
	protected virtual void SaveClientCollections(ArrayList collectionList) { }
	protected virtual void SaveClientObjects(ArrayList propertyObjectList) { }
	public virtual void HandlePreRender() { }
	public virtual void RegisterScriptDescriptors() { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.LayoutControls; using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.Globalization; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.WebControls;
partial class RunBot {
	protected virtual void LoadClientPropsTransactionList(Dictionary<string, object> list) { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Shared; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.LayoutControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing; using System.Globalization; using System.Linq; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.Design.WebControls; using System.Web.UI.WebControls;
partial class RunBot {
	protected virtual void LoadPositionalProperty( int index, Object value ) { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Shared; using Infragistics.Web.UI.EditorControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using System; using System.Collections; using System.Collections.Generic; using System.Drawing.Design; using System.Globalization; using System.Resources; using System.Web.UI; using System.Windows.Forms; using System.Windows.Forms.Design;
partial class RunBot {
	protected virtual void LoadTransactionList(bool deferLoadPostDataProcessing) { }
} }
namespace Infragistics.Web.UI.Framework {
using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.Web.UI; using System.Web.UI.WebControls;
partial class RunBot {
	protected virtual Infragistics.Web.UI.Framework.AppStyling.StyleBot CreateStyleBot() { return default; }
	protected virtual object SaveViewState() { return default; }
	protected virtual void LoadViewState(object savedState) { }
	protected virtual void PreLoadAdditionalClientState(object state) { }
} }
namespace Infragistics.Web.UI.Framework.AppStyling {
public partial class AppStyleInfo { }
public partial class RoleInfo {
	public dynamic Clone(params object[] a) { return null; }
	public dynamic Index { get; set; }
	public dynamic RoleName { get; set; }
	public dynamic Selector { get; set; }
}
public partial class StyleBot {
	public dynamic AppStylingManager { get; set; }
	public dynamic CompatibilityMode { get; set; }
	public dynamic EnableAppStylingResolved { get; set; }
	public dynamic GetCssClassAttribute(params object[] a) { return null; }
	public dynamic ModalBackground { get; set; }
	public dynamic ResizingHandle { get; set; }
}
}
namespace Infragistics.Web.UI.Framework.Cache {
}
namespace Infragistics.Web.UI.Framework.Data {
public partial class DSDataBot : Infragistics.Web.UI.Framework.Data.DataBot {
	public DSDataBot(System.Web.UI.WebControls.WebControl control, object dataSource, Infragistics.Web.UI.Framework.Data.DataBindingManager manager) : base(control, dataSource, manager) { }
	protected override void PerformDataBinding() { }
}
public partial class DataBinding : Infragistics.Web.UI.Framework.ObjectBase {
	public dynamic CommandName { get; set; }
	public dynamic Depth { get; set; }
}
public partial class DataBindingCollection {
	public DataBindingCollection(params object[] a) { }
	public dynamic Add(params object[] a) { return null; }
	public dynamic Count { get; set; }
	public System.Collections.IEnumerator GetEnumerator() { return new object[0].GetEnumerator(); }
}
public partial class DataField {
	public DataField(params object[] a) { }
	public dynamic IsDataKeyField { get; set; }
	public dynamic Name { get; set; }
	public dynamic Type { get; set; }
}
public partial class DataFieldCollection {
	public dynamic Add(params object[] a) { return null; }
	public dynamic Clear(params object[] a) { return null; }
	public dynamic Contains(params object[] a) { return null; }
	public dynamic Count { get; set; }
	public dynamic Find(params object[] a) { return null; }
	public dynamic IndexOf(params object[] a) { return null; }
	public dynamic Init(params object[] a) { return null; }
	public dynamic this[params object[] i] { get { return null; } set { } }
}
public partial class DataRecord {
	public dynamic DataItem { get; set; }
	public dynamic SetValue(params object[] a) { return null; }
}
public partial class DataRecordCollection {
	public DataRecordCollection(params object[] a) { }
	public dynamic AddNewInner(params object[] a) { return null; }
	public dynamic Count { get; set; }
	public dynamic FromKeyInner(params object[] a) { return null; }
	public dynamic InnerList { get; set; }
	public dynamic RemoveInner(params object[] a) { return null; }
	public dynamic SelectArguments { get; set; }
	public dynamic SetOriginalEnumerator(params object[] a) { return null; }
}
public partial class DataSetDataBot : Infragistics.Web.UI.Framework.Data.DataBot {
	public DataSetDataBot(System.Web.UI.WebControls.WebControl control, object dataSource, Infragistics.Web.UI.Framework.Data.DataBindingManager manager) : base(control, dataSource, manager) { }
	protected override void PerformDataBinding() { }
}
public partial class EnumDataBot : Infragistics.Web.UI.Framework.Data.DataBot {
	public EnumDataBot(System.Web.UI.WebControls.WebControl control, object dataSource, Infragistics.Web.UI.Framework.Data.DataBindingManager manager) : base(control, dataSource, manager) { }
	protected override void PerformDataBinding() { }
}
public partial class EnumHierarchicalDataBot : Infragistics.Web.UI.Framework.HierarchicalDataBot {
	public EnumHierarchicalDataBot(System.Web.UI.WebControls.WebControl control, object dataSource, Infragistics.Web.UI.Framework.Data.DataBindingManager manager) : base(control, dataSource, manager) { }
	public dynamic Data { get; set; }
}
public partial class FilterRecord {
	public FilterRecord(params object[] a) { }
}
public partial class FilterableRecordsCollection : Infragistics.Web.UI.Framework.Data.DataRecordCollection {
	public FilterableRecordsCollection(params object[] a) { }
}
public partial class FlatDataBot : Infragistics.Web.UI.Framework.Data.DataBot {
	public FlatDataBot(System.Web.UI.WebControls.WebControl control, object dataSource, Infragistics.Web.UI.Framework.Data.DataBindingManager manager) : base(control, dataSource, manager) { }
	protected override void PerformDataBinding() { }
}
public partial class HierarchicalDataBoundControlMain : Infragistics.Web.UI.Framework.ControlMain {
	public virtual string BandIndexAddress { get { return null; } }
	public dynamic DataBindingManager { get; set; }
	public dynamic DataSource { get; set; }
	public dynamic DataSourceID { get; set; }
	public dynamic ForceDataBinding { get; set; }
	public dynamic GetDataSource(params object[] a) { return null; }
	public dynamic GroupingSettings { get; set; }
	public dynamic IsBoundUsingDataSourceID { get; set; }
	public dynamic IsDataBound { get; set; }
	public dynamic MarkAsDataBound(params object[] a) { return null; }
	public dynamic OnDataBound(params object[] a) { return null; }
	public dynamic ProcessCallBack(params object[] a) { return null; }
	protected new virtual void RaisePostDataChangedEvent() { RunBot.HandleRaisePostDataChangedEvent(); }
	public dynamic RequiresDataBinding { get; set; }
	public dynamic ResolveEnableEmptyRowIslands(params object[] a) { return null; }
}
public partial interface IDataBoundControl {
	void ClearDataItems();
	System.Web.UI.DataSourceSelectArguments CreateDataSourceSelectArguments();
}
public partial interface IDataSourceAdapter { }
public partial class PageableRecordsCollection : Infragistics.Web.UI.Framework.Data.DataRecordCollection {
	public PageableRecordsCollection(params object[] a) { }
}
public partial class SortableRecordsCollection : Infragistics.Web.UI.Framework.Data.DataRecordCollection {
	public SortableRecordsCollection(params object[] a) { }
}
public partial class WebHierarchyData {
	public dynamic Item { get; set; }
}
}
namespace Infragistics.Web.UI.Framework.Data {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.NavigationControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Web; using System.Web.UI;
partial class DataBinding {
	protected virtual bool ShouldBindToNextLevel(IHierarchicalDataObject webObject, IHierarchyData hierarchyData ) { return default; }
} }
namespace Infragistics.Web.UI.Framework.Data {
using Infragistics.Web.UI; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.NavigationControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Data; using System.Drawing.Design; using System.Globalization; using System.Web; using System.Web.UI; using System.Web.UI.HtmlControls; using System.Web.UI.WebControls;
partial class DataBinding {
	protected virtual void BindValue(IDataObject webObject, object value) { }
	protected virtual void PreBind(PropertyDescriptorCollection descriptors) { }
} }
namespace Infragistics.Web.UI.Framework.Data {
using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.NavigationControls; using System; using System.ComponentModel; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.WebControls;
partial class DataBinding {
	public virtual string DataMember { get; set; }
	public virtual string KeyField { get; set; }
} }
namespace Infragistics.Web.UI.Framework.Data {
using Infragistics.Web.UI; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel.Design.Serialization; using System.Configuration.Provider; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.Design.WebControls; using System.Web.UI.WebControls;
partial class EnumHierarchicalDataBot {
	public virtual IHierarchicalEnumerable GetData( string dataPath ) { return default; }
} }
namespace Infragistics.Web.UI.Framework.Data {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.NavigationControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.IO; using System.Text; using System.Web.UI; using System.Web.UI.WebControls;
partial class HierarchicalDataBoundControlMain {
	protected internal virtual HierarchicalObjectCollection CreateItemsCollection(HierarchicalUIObject item) { return default; }
	protected internal virtual HierarchicalUIObject CreateItem() { return default; }
	protected virtual DataSourceSelectArguments CreateDataSourceSelectArguments() { return default; }
} }
namespace Infragistics.Web.UI.Framework.Data {
using Infragistics.Web.Resources; using Infragistics.Web.UI; using Infragistics.Web.UI.DataSourceControls; using Infragistics.Web.UI.Design; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.Framework.JSON; using Infragistics.Web.UI.Framework.JSON.Converters; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.ListControls; using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.ComponentModel; using System.Data; using System.Drawing; using System.Drawing.Design; using System.Text; using System.Web.Script.Serialization; using System.Web.UI; using System.Web.UI.WebControls;
partial class HierarchicalDataBoundControlMain {
	protected virtual DataBindingManager CreateDataBindingManager(System.Web.UI.WebControls.WebControl control) { return default; }
	protected virtual void EnsureDataBound() { }
	public virtual Infragistics.Web.UI.Framework.Data.DataBindingCollection DataBindings { get; set; }
	public virtual string DataMember { get; set; }
	public virtual string RootDataMember { get; set; }
} }
namespace Infragistics.Web.UI.Framework.Data {
using Infragistics.Web.UI; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.NavigationControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Data; using System.Drawing.Design; using System.Globalization; using System.Web; using System.Web.UI; using System.Web.UI.HtmlControls; using System.Web.UI.WebControls;
partial class HierarchicalDataBoundControlMain {
	protected virtual void ClearDataItems() { }
} }
namespace Infragistics.Web.UI.Framework.Data {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.NavigationControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.ComponentModel.Design; using System.IO; using System.Security.Permissions; using System.Text; using System.Web; using System.Web.Configuration; using System.Web.UI; using System.Web.UI.HtmlControls; using System.Web.UI.WebControls;
partial class HierarchicalDataBoundControlMain {
	protected internal virtual bool IsOptimizeCollectionsStateSupported { get; set; }
} }
namespace Infragistics.Web.UI.Framework.Design {
}
namespace Infragistics.Web.UI.Framework.Hierarchical {
}
namespace Infragistics.Web.UI.Framework.HtmlTags {
}
namespace Infragistics.Web.UI.Framework.JSON {
}
namespace Infragistics.Web.UI.Framework.JSON.Converters {
}
namespace Infragistics.Web.UI.Framework.JSONSerialization {
}
namespace Infragistics.Web.UI.Framework.Licensing {
}
namespace Infragistics.Web.UI.Framework.Scripting {
}
namespace Infragistics.Web.UI.Framework.SerializationInfrastructure {
}
namespace Infragistics.Web.UI.Framework.Theming {
}
namespace Infragistics.Web.UI.Framework.Util {
}
namespace Infragistics.Web.UI.Framework.Utilities {
}
namespace Infragistics.Web.UI.GridControls {
public partial class ActiveCellChangedEventArgs : System.EventArgs { }
public delegate void ActiveCellChangedEventHandler(object sender, ActiveCellEventArgs e);
public enum AddNewRowAlignment { Bottom, Top }
public partial class BandBehaviors : Infragistics.Web.UI.GridControls.Behaviors {
	public dynamic Owner { get; set; }
}
public partial class BandCollection : Infragistics.Web.UI.Framework.ObjectCollection {
	public dynamic Add(params object[] a) { return null; }
	public dynamic FindByDataMember(params object[] a) { return null; }
	public dynamic InitializeReferences(params object[] a) { return null; }
	public dynamic Owner { get; set; }
	public dynamic this[params object[] i] { get { return null; } set { } }
}
public partial class BandEditorBrowsableAttribute : System.Attribute {
	public BandEditorBrowsableAttribute(params object[] a) { }
}
public partial class BandEventArgs : System.EventArgs {
	public BandEventArgs(params object[] a) { }
}
public partial class BandLevelSupportAttribute : System.Attribute {
	public BandLevelSupportAttribute(params object[] a) { }
}
public partial class BandsCountObj {
	public dynamic Count { get; set; }
}
public partial class BaseGrid : Infragistics.Web.UI.Framework.ControlMain {
	public dynamic AddField(params object[] a) { return null; }
	public dynamic AutoPostBackFlags { get; set; }
	public virtual string BandIndexAddress { get { return null; } }
	public dynamic Behaviors { get; set; }
	public dynamic DataSource { get; set; }
	public dynamic DataSourceID { get; set; }
	public dynamic Fields { get; set; }
	public dynamic FooterCaptions { get; set; }
	public dynamic FooterXml { get; set; }
	public dynamic GetDataSourceObject(params object[] a) { return null; }
	public dynamic GetDataView(params object[] a) { return null; }
	public dynamic GetScriptDescriptors(params object[] a) { return null; }
	public dynamic HasFooterCaptions { get; set; }
	public dynamic HasFooterXml { get; set; }
	public dynamic HasHeaderCaptions { get; set; }
	public dynamic HasHeaderXml { get; set; }
	public dynamic HasRecords { get; set; }
	public dynamic HeaderCaptions { get; set; }
	public dynamic HeaderXml { get; set; }
	public dynamic InstantiateTemplate(params object[] a) { return null; }
	public dynamic InvalidateDataSource(params object[] a) { return null; }
	public static dynamic JavaScriptSerializer { get; set; }
	protected new virtual void RaisePostDataChangedEvent() { RunBot.HandleRaisePostDataChangedEvent(); }
	public dynamic Records { get; set; }
	public static dynamic RenderControlToString(params object[] a) { return null; }
	public new GridRenderer Renderer { get { return (GridRenderer)base.Renderer; } }
	public dynamic RequiresDataBinding { get; set; }
	public new virtual string StyleSetName { get { return RunBot.StyleSetName; } set { RunBot.StyleSetName = value; } }
	public new virtual string StyleSetPath { get { return RunBot.StyleSetPath; } set { RunBot.StyleSetPath = value; } }
	public dynamic Templates { get; set; }
	public dynamic XPathChildren { get; set; }
	public dynamic XmlRoot { get; set; }
}
public partial class BeforeOuterTableRenderEventArgs : System.EventArgs {
	public dynamic Writer { get; set; }
}
public partial class Behaviors : Infragistics.Web.UI.GridControls.GridBehaviorCollection {
	public Behaviors(params object[] a) { }
	public dynamic Activation { get; set; }
	public dynamic EditingCore { get; set; }
	public dynamic GetBehavior(params object[] a) { return null; }
	public T GetBehavior<T>() where T : class { foreach (object o in this) if (o is T) return (T)o; return null; }
	public T GetBehaviorByInterface<T>() where T : class { foreach (object o in this) if (o is T) return (T)o; return null; }
	public dynamic Init(params object[] a) { return null; }
	public dynamic LoadBehaviors(params object[] a) { return null; }
	public dynamic Paging { get; set; }
	public dynamic Selection { get; set; }
	public dynamic UnloadBehaviors(params object[] a) { return null; }
}
public partial class CalculateCustomSummaryEventArgs : System.EventArgs { }
public delegate void CalculateCustomSummaryHandler(object sender, CalculateCustomSummaryEventArgs e);
public partial class CalculatingProjectedInnerTableWidthEventArgs : System.EventArgs {
	public dynamic Width { get; set; }
}
public enum CellClickAction { Cell }
public partial class ChildObjectsPropertyAttribute : System.Attribute {
	public ChildObjectsPropertyAttribute(params object[] a) { }
}
public partial class ColumnFixingClientEvents : Infragistics.Web.UI.Framework.ClientEventsBase {
	public ColumnFixingClientEvents(System.Web.UI.WebControls.WebControl owner, bool trackViewState) : base(owner, trackViewState) { }
	public ColumnFixingClientEvents(System.Web.UI.WebControls.WebControl owner, object behavior, bool trackViewState) : base(owner, trackViewState) { }
}
public partial class ColumnFixingSetting {
	public dynamic ColumnKey { get; set; }
	public dynamic EnableFixing { get; set; }
	public dynamic FixButtonAlignment { get; set; }
	public dynamic ShowFixButton { get; set; }
}
public partial class ColumnFixingSettings : Infragistics.Web.UI.GridControls.ColumnSettingCollection {
	public ColumnFixingSettings(params object[] a) { }
	public dynamic Add(params object[] a) { return null; }
	public dynamic this[params object[] i] { get { return null; } set { } }
}
public partial class ColumnMoveSetting {
	public dynamic ColumnKey { get; set; }
}
public partial class ColumnMoveSettings : Infragistics.Web.UI.GridControls.ColumnSettingCollection {
	public ColumnMoveSettings(params object[] a) { }
	public dynamic Add(params object[] a) { return null; }
	public dynamic this[params object[] i] { get { return null; } set { } }
}
public partial class ColumnMovedEventArgs : System.EventArgs { }
public delegate void ColumnMovedEventHandler(object sender, ColumnMovingEventArgs e);
public partial class ColumnResizedEventArgs : System.EventArgs { }
public delegate void ColumnResizedEventHandler(object sender, ColumnResizingEventArgs e);
public partial class ColumnSetting : Infragistics.Web.UI.Framework.ObjectBase {
	public ColumnSetting(params object[] a) { }
	public dynamic ColumnKey { get; set; }
	public dynamic Grid { get; set; }
	public dynamic OwnerCollection { get; set; }
}
public partial class ColumnSettingCollection : Infragistics.Web.UI.Framework.ObjectCollection {
	public ColumnSettingCollection(params object[] a) { }
	public dynamic Add(params object[] a) { return null; }
	public dynamic DetachEventHandlers(params object[] a) { return null; }
	public dynamic Grid { get; set; }
	public dynamic SetDirty(params object[] a) { return null; }
}
public partial class ColumnSortedEventArgs : System.EventArgs { }
public delegate void ColumnSortedHandler(object sender, SortingEventArgs e);
public partial class ContainerRowCancelEventArgs : System.EventArgs {
	public ContainerRowCancelEventArgs(params object[] a) { }
	public dynamic Cancel { get; set; }
}
public delegate void ContainerRowCancelEventHandler(object sender, ContainerRowCancelEventArgs e);
public partial class ContainerRowEventArgs : System.EventArgs {
	public ContainerRowEventArgs(params object[] a) { }
}
public delegate void ContainerRowEventHandler(object sender, ContainerRowEventArgs e);
public partial class ControlDataField : Infragistics.Web.UI.Framework.ObjectBase {
	public dynamic Clone(params object[] a) { return null; }
	public dynamic FooterCaption { get; set; }
	public dynamic HeaderCaption { get; set; }
	public dynamic HiddenCssClass { get; set; }
	public dynamic HiddenInternal { get; set; }
	public dynamic Index { get; set; }
	public dynamic Key { get; set; }
	public virtual System.Type Type { get; set; }
	public dynamic VisibleIndex { get; set; }
}
public partial class ControlDataItemCollection { }
public partial class ControlDataRecord : Infragistics.Web.UI.Framework.CollectionUIObject {
	public virtual object GetValue(object field) { return null; }
}
public partial class ControlDataRecordCollection : Infragistics.Web.UI.Framework.ObjectCollection { }
public partial class DataFilteredEventArgs : System.EventArgs { }
public delegate void DataFilteredHandler(object sender, DataFilteredEventArgs e);
public partial class DataFilteringEventArgs : System.EventArgs { }
public delegate void DataFilteringHandler(object sender, DataFilteringEventArgs e);
public partial class DataGridAutoPostBackFlags {
	public DataGridAutoPostBackFlags(params object[] a) { }
	public dynamic IsEmpty { get; set; }
}
public partial class DataSetHierarchicalSchemaProvider : Infragistics.Web.UI.GridControls.IHierarchicalSchemaProvider {
	public DataSetHierarchicalSchemaProvider(params object[] a) { }
	public dynamic GetHierarchicalSchema(params object[] a) { return null; }
}
public enum DateDataMode { Date }
public partial class DefaultEditorsEventArgs : System.EventArgs {
	public DefaultEditorsEventArgs(params object[] a) { }
}
public enum EditMouseClickAction { Double, None }
public partial class EditorProvider<T> {
	public dynamic EditorControl { get; set; }
	public dynamic GetValue(params object[] a) { return null; }
	public dynamic SetValue(params object[] a) { return null; }
	public dynamic WriteClientOnlyProperty(params object[] a) { return null; }
}
public partial class EditorProviderBase : Infragistics.Web.UI.GridControls.ISupportEmbeddableEditors {
	public dynamic CanEditType(params object[] a) { return null; }
	public dynamic CanRenderType(params object[] a) { return null; }
	public dynamic GetEditor(params object[] a) { return null; }
	public dynamic ID { get; set; }
	public dynamic RenderValue(params object[] a) { return null; }
}
public partial class EditorProviderCollection : Infragistics.Web.UI.Framework.ObjectCollection {
	public EditorProviderCollection(params object[] a) { }
	public dynamic this[params object[] i] { get { return null; } set { } }
}
public partial class EnvDTE { }
public partial class ExternalEditorProvider : Infragistics.Web.UI.Framework.ObjectBase {
	public dynamic GetEditor(params object[] a) { return null; }
	public dynamic GetEditorProp(params object[] a) { return null; }
	public dynamic ID { get; set; }
	public dynamic SetEditorProp(params object[] a) { return null; }
}
public partial class FieldCaption : Infragistics.Web.UI.Framework.ObjectBase, Infragistics.Web.UI.GridControls.IXPathDataNavigableChild {
	public FieldCaption(params object[] a) { }
	public virtual int ChildIndex { get { return -1; } }
	public dynamic FieldKey { get; set; }
	public dynamic HasTemplate { get; set; }
	public dynamic HasXmlAttributes { get; set; }
	public dynamic Index { get; set; }
	public dynamic OwnerField { get; set; }
	public virtual IXPathDataNavigableParent Parent { get; set; }
	public virtual Infragistics.Web.UI.TemplateContainer TemplateContainer { get { return null; } }
	public dynamic XmlAttributes { get; set; }
}
public partial class FilterItemMatchTemplateEventArgs : System.EventArgs {
	public dynamic RenderFilterItemXml { get; set; }
	public dynamic Writer { get; set; }
}
public partial class Filtering {
	public dynamic Grid { get; set; }
}
public enum FixLocation { Left }
public partial class FixedColumnInfo {
	public FixedColumnInfo(params object[] a) { }
	public dynamic ColumnKey { get; set; }
	public dynamic FixLocation { get; set; }
}
public partial class FixedColumnInfoCollection {
	public FixedColumnInfoCollection(params object[] a) { }
	public dynamic Add(params object[] a) { return null; }
	public dynamic Clear(params object[] a) { return null; }
	public dynamic Contains(params object[] a) { return null; }
	public dynamic Count { get; set; }
	public dynamic LeftFixedCount { get; set; }
	public dynamic ReAdd(params object[] a) { return null; }
	public dynamic Remove(params object[] a) { return null; }
	public dynamic RightFixedCount { get; set; }
	public dynamic this[params object[] i] { get { return null; } set { } }
}
public partial class FixedStateChangedEventArgs : System.EventArgs {
	public FixedStateChangedEventArgs(params object[] a) { }
}
public delegate void FixedStateChangedHandler(object sender, FixedStateChangedEventArgs e);
public partial class FormatCellValueEventArgs : System.EventArgs {
	public dynamic Cancel { get; set; }
	public dynamic Field { get; set; }
	public dynamic Text { get; set; }
	public dynamic Value { get; set; }
}
public enum GridActivationProps { ActiveCell }
public partial class GridBehaviorAttribute : System.Attribute {
	public GridBehaviorAttribute(params object[] a) { }
}
public partial class GridBehaviorCollection : Infragistics.Web.UI.Framework.ObjectCollection {
	public dynamic Add(params object[] a) { return null; }
	public dynamic GetBehavior(params object[] a) { return null; }
	public T GetBehavior<T>() where T : class { foreach (object o in this) if (o is T) return (T)o; return null; }
	public T GetBehaviorByInterface<T>() where T : class { foreach (object o in this) if (o is T) return (T)o; return null; }
	public dynamic GetBehaviorByType(params object[] a) { return null; }
	public dynamic GetRoleCount(params object[] a) { return null; }
	public dynamic LoadBehaviors(params object[] a) { return null; }
	public dynamic Owner { get; set; }
	public dynamic PartiallyClearBehaviors(params object[] a) { return null; }
	public dynamic UnloadBehaviors(params object[] a) { return null; }
}
public partial class GridBehaviorDesignerAttribute : System.Attribute {
	public GridBehaviorDesignerAttribute(params object[] a) { }
}
public partial class GridBehaviorEvents {
	public GridBehaviorEvents(params object[] a) { }
	public dynamic AfterContentRender { get; set; }
	public dynamic AfterGridRender { get; set; }
	public dynamic AfterGridRenderHandled { get; set; }
	public dynamic AfterHeaderXslRender { get; set; }
	public dynamic AfterRecordXslRender { get; set; }
	public dynamic BeforeContentRender { get; set; }
	public dynamic BeforeFooterXslRender { get; set; }
	public dynamic BeforeGridRenderHandled { get; set; }
	public dynamic BeforeOuterTableRender { get; set; }
	public dynamic BeforeRecordItemsXslRender { get; set; }
	public dynamic BehaviorsLoaded { get; set; }
	public dynamic CalculatingProjectedInnerTableWidth { get; set; }
	public dynamic CaptionXslRendering { get; set; }
	public dynamic ContentTrailRender { get; set; }
	public dynamic ContentTrailRenderHandled { get; set; }
	public dynamic CreateCustomTemplates { get; set; }
	public dynamic DataBinding { get; set; }
	public dynamic DataBindingHandled { get; set; }
	public dynamic DataBound { get; set; }
	public dynamic DataBoundHandled { get; set; }
	public dynamic DesignTimeHorizontalScrollbarRendering { get; set; }
	public dynamic FormatCellValue { get; set; }
	public dynamic OnAfterGridRender(params object[] a) { return null; }
	public dynamic OnBeforeGridRender(params object[] a) { return null; }
	public dynamic OnBeforeRecordItemsXslRender(params object[] a) { return null; }
	public dynamic OnContentTrailRender(params object[] a) { return null; }
	public dynamic OnDataBinding(params object[] a) { return null; }
	public dynamic OnDataBound(params object[] a) { return null; }
	public dynamic OnDataSourceChanged(params object[] a) { return null; }
	public dynamic OnPreRender(params object[] a) { return null; }
	public dynamic OnRecordItemsXslRendering(params object[] a) { return null; }
	public dynamic OnRegisterScriptDescriptors(params object[] a) { return null; }
	public dynamic OnRegisterScripts(params object[] a) { return null; }
	public dynamic OnResetToDefault(params object[] a) { return null; }
	public dynamic OnScrollTopChanged(params object[] a) { return null; }
	public dynamic PreRender { get; set; }
	public dynamic RecordItemsXslRendering { get; set; }
	public dynamic RecordsXslRendering { get; set; }
	public dynamic RegisterScripts { get; set; }
	public dynamic RenderingContent { get; set; }
	public dynamic ResetToDefault { get; set; }
	public dynamic ResetToDefaultHandled { get; set; }
	public dynamic ScrollTopChanged { get; set; }
	public delegate void AfterRecordXslRenderHandler(object sender, System.EventArgs e);
	public delegate void BeforeRecordItemsXslRenderHandler(object sender, System.EventArgs e);
}
public partial class GridCheckBox {
	public GridCheckBox(params object[] a) { }
	public dynamic GetRenderImageUrl(params object[] a) { return null; }
}
public partial class GridDataBot {
	public GridDataBot(params object[] a) { }
	public dynamic BindRow(params object[] a) { return null; }
}
public partial class GridField : Infragistics.Web.UI.GridControls.ControlDataField {
	public GridField(params object[] a) { }
	public dynamic Footer { get; set; }
	public dynamic GetDataType(params object[] a) { return null; }
	public dynamic Grid { get; set; }
	public dynamic GridFieldChanged { get; set; }
	public dynamic HasHeader { get; set; }
	public dynamic Header { get; set; }
	public dynamic HeaderCaption { get; set; }
	public dynamic Hidden { get; set; }
	public dynamic IDPair { get; set; }
	public dynamic Index { get; set; }
	public dynamic Key { get; set; }
	public dynamic OwnerCollection { get; set; }
	public dynamic Width { get; set; }
	public dynamic XmlAttributes { get; set; }
}
public partial class GridRecord : Infragistics.Web.UI.GridControls.ControlDataRecord {
	public dynamic ControlMain { get; set; }
	public dynamic DataItem { get; set; }
	public dynamic DataSourceRecord { get; set; }
	public virtual IXPathDataNavigableChild GetFirstChild() { return null; }
	public dynamic HasTemplate { get; set; }
	public IDPair IDPair { get; set; }
	public dynamic Index { get; set; }
	public dynamic Items { get; set; }
	public dynamic Owner { get; set; }
	public dynamic RenderIndex { get; set; }
	public dynamic TemplateContainer { get; set; }
	public dynamic Xml { get; set; }
	public dynamic XmlAttributes { get; set; }
}
public partial class GridRecordCollection : Infragistics.Web.UI.GridControls.ControlDataRecordCollection {
	public dynamic ClearTemplates(params object[] a) { return null; }
	public dynamic FromIDPair(params object[] a) { return null; }
	public dynamic FromKey(params object[] a) { return null; }
	public dynamic GetCellFromIDPair(params object[] a) { return null; }
	public dynamic InnerList { get; set; }
	public dynamic RemoveAt(params object[] a) { return null; }
	public dynamic StealthMode { get; set; }
}
public partial class GridRecordItem {
	public dynamic Column { get; set; }
	public dynamic HasTemplate { get; set; }
	public dynamic IDPair { get; set; }
	public dynamic Index { get; set; }
	public dynamic Owner { get; set; }
	public dynamic Record { get; set; }
	public dynamic Row { get; set; }
	public dynamic TemplateContainer { get; set; }
	public dynamic Value { get; set; }
	public dynamic XmlAttributes { get; set; }
}
public partial class GridRenderer : Infragistics.Web.UI.Framework.RendererBase {
	public virtual void BehaviorEvents_AfterRecordXslRender(object sender, System.EventArgs e) { }
	public virtual void BehaviorEvents_BeforeRecordItemsXslRender(object sender, System.EventArgs e) { }
	public dynamic GenerateRecordsXsl(params object[] a) { return null; }
	public dynamic Grid { get; set; }
}
public partial class GridResponseObject { }
public enum GridSelectionProps { SelectedCells, SelectedColumns, SelectedRows }
public partial class GridXmlLiteralNode {
	public GridXmlLiteralNode(params object[] a) { }
	public dynamic XmlAttributes { get; set; }
}
public partial class GroupingSettings {
	public GroupingSettings(params object[] a) { }
	public dynamic HasRemoveButton { get; set; }
	public dynamic InitializeRemoveButton(params object[] a) { return null; }
}
public partial class HandleCommandEventArgs : System.EventArgs {
	public HandleCommandEventArgs(params object[] a) { }
	public dynamic CommandArgument { get; set; }
	public dynamic CommandName { get; set; }
	public dynamic Handled { get; set; }
}
public enum HeaderButtonAlignment { Right }
public enum HeaderDragStyle { Slide }
public partial class HierarchicalGridRenderer : Infragistics.Web.UI.GridControls.GridRenderer {
	public dynamic BehaviorEvents_AfterRecordXslRender { get; set; }
	public dynamic BehaviorEvents_BeforeRecordItemsXslRender { get; set; }
	public dynamic BehaviorEvents_CaptionXslRendering { get; set; }
	public dynamic BehaviorEvents_CreateCustomTemplates { get; set; }
	public dynamic BehaviorEvents_PreRender { get; set; }
	public dynamic BehaviorEvents_RecordsXslRendering { get; set; }
}
public partial class HierarchicalGridStyleBot : Infragistics.Web.UI.Framework.AppStyling.StyleBot {
	public HierarchicalGridStyleBot(params object[] a) { }
}
public partial interface IActivationBehavior { }
public partial interface IAppStylingPriority { }
public partial interface IBand { }
public partial interface IBehaviorInterface { }
public partial interface IClearBehaviorColumnInfo { }
public partial interface IColumnFixing { }
public partial interface IColumnMoving { }
public partial interface IColumnResizing { }
public partial interface IColumnSettings { }
public partial class IDPair : System.Collections.Generic.Dictionary<string, object> {
	public IDPair(params object[] a) { }
	public dynamic Index { get; set; }
	public dynamic Key { get; set; }
	public dynamic KeyString { get; set; }
}
public partial interface IEditingBehavior { }
public partial interface IFiltering {
	dynamic BeforeFilterItemApplyTemplate { get; set; }
	dynamic BeforeFilterItemMatchTemplate { get; set; }
	dynamic FilterItemXmlAttributes { get; set; }
}
public partial interface IGridBehavior { }
public partial interface IGridBehaviorContainer { }
public partial interface IHierarchicalBehavior { }
public partial interface IHierarchicalSchemaProvider {
	dynamic GetHierarchicalSchema(params object[] a);
}
public partial interface IHierarchicalSchemaView {
	dynamic ChildViews { get; set; }
	dynamic DataMember { get; set; }
	dynamic IsSelfReference { get; set; }
	dynamic PrimaryKey { get; set; }
}
public partial interface IInheritableBehavior {
	void CopyBandEvents(Band band);
}
public partial interface IPaging {
	dynamic PageIndexChanged { get; set; }
}
public partial interface IRecordOffsetIndex { }
public partial interface IRowSelectorsBehavior {
	dynamic AddSelectorClass(params object[] a);
	dynamic AddSelectorImage(params object[] a);
}
public partial interface IScrollbarIntersection { }
public partial interface ISelectionBehavior { }
public partial interface ISorting { }
public partial interface ISupportEmbeddableEditors {
	dynamic CanEditType(params object[] a);
	dynamic CanRenderType(params object[] a);
	dynamic RenderValue(params object[] a);
}
public partial interface ITemplateBehavior { }
public partial interface ITemplateCollection { }
public partial interface ITemplatedGridObject { }
public partial interface IVisibleItem {
	dynamic VisibleIndex { get; set; }
}
public partial interface IXPathDataNavigable {
	dynamic GetFirstChild(params object[] a);
	dynamic GetNextSibling(params object[] a);
}
public partial interface IXPathDataNavigableChild { }
public partial interface IXPathDataNavigableObject { }
public partial interface IXPathDataNavigableParent {
	dynamic Xml { get; set; }
}
public partial class InitializeBandEventArgs : System.EventArgs { }
public delegate void InitializeBandEventHandler(object sender, BandEventArgs e);
public partial class InitializeDefaultEditorsEventArgs : System.EventArgs { }
public delegate void InitializeDefaultEditorsEventHandler(object sender, DefaultEditorsEventArgs e);
public partial class InitializeRowEventArgs : System.EventArgs { }
public delegate void InitializeRowEventHandler(object sender, RowEventArgs e);
public partial class ItemCommandEventArgs : System.EventArgs { }
public delegate void ItemCommandEventHandler(object sender, HandleCommandEventArgs e);
public partial class ItemIDPair : System.Collections.Generic.Dictionary<string, object> {
	public ItemIDPair(params object[] a) { }
	public dynamic FieldIDPair { get; set; }
	public dynamic RecordIDPair { get; set; }
}
public partial class JsTypeResolver {
	public dynamic ResolveTypeId(params object[] a) { return null; }
}
public static partial class LayoutObjectType2 {
	public const int RowIsland = 2;
}
public enum MinDecimalPlaces { None }
public enum NumericDataMode { Double }
public partial class PageIndexChangedEventArgs : System.EventArgs { }
public delegate void PageIndexChangedHandler(object sender, PagingEventArgs e);
public partial class PageIndexChangingEventArgs : System.EventArgs { }
public delegate void PageIndexChangingHandler(object sender, PagingEventArgs e);
public enum PagerAppearance { Both, Bottom, Top }
public enum PagerMode { NextPrevious, NextPreviousFirstLast, Numeric, NumericFirstLast }
public partial class PagingClientEvents : Infragistics.Web.UI.Framework.ClientEventsBase {
	public PagingClientEvents(System.Web.UI.WebControls.WebControl owner, bool trackViewState) : base(owner, trackViewState) { }
	public PagingClientEvents(System.Web.UI.WebControls.WebControl owner, object behavior, bool trackViewState) : base(owner, trackViewState) { }
}
public partial class PagingEventArgs : System.EventArgs {
	public PagingEventArgs(params object[] a) { }
}
public partial class ParentObjectTypeAttribute : System.Attribute {
	public ParentObjectTypeAttribute(params object[] a) { }
	public dynamic Type { get; set; }
}
public partial class RegisterScriptsEventArgs : System.EventArgs {
	public dynamic ScriptReferences { get; set; }
}
public partial class RenderEventArgs : System.EventArgs {
	public dynamic Writer { get; set; }
}
public partial class RenderingXslEventArgs : System.EventArgs {
	public dynamic Writer { get; set; }
}
public delegate void RowAddedHandler(object sender, RowAddedEventArgs e);
public delegate void RowAddingHandler(object sender, RowAddingEventArgs e);
public delegate void RowDeletedHandler(object sender, RowDeletedEventArgs e);
public delegate void RowDeletingHandler(object sender, RowDeletingEventArgs e);
public partial class RowEventArgs : System.EventArgs {
	public RowEventArgs(params object[] a) { }
}
public partial class RowIslandEventArgs : System.EventArgs {
	public RowIslandEventArgs(params object[] a) { }
}
public delegate void RowIslandEventHandler(object sender, RowIslandEventArgs e);
public delegate void RowUpdatedHandler(object sender, RowUpdatedEventArgs e);
public delegate void RowUpdatingHandler(object sender, RowUpdatingEventArgs e);
public partial class RuleBoolNode : Infragistics.Web.UI.GridControls.FilteringNode {
	public override string GetFilterRuleString(string columnKey) { return null; }
	public override string GetFilterRuleStringLQ(string columnKey) { return null; }
}
public partial class RuleDateNode : Infragistics.Web.UI.GridControls.FilteringNode {
	public override string GetFilterRuleString(string columnKey) { return null; }
	public override string GetFilterRuleStringLQ(string columnKey) { return null; }
}
public partial class RuleNumberNode : Infragistics.Web.UI.GridControls.FilteringNode {
	public override string GetFilterRuleString(string columnKey) { return null; }
	public override string GetFilterRuleStringLQ(string columnKey) { return null; }
}
public partial class RuleTextNode : Infragistics.Web.UI.GridControls.FilteringNode {
	public override string GetFilterRuleString(string columnKey) { return null; }
	public override string GetFilterRuleStringLQ(string columnKey) { return null; }
}
public enum SelectionProps { CellClickAction, CellSelectType, ColumnSelectType, RowSelectType }
public enum SortDirection { Ascending, Descending, None }
public enum StyleInfo {  }
public partial class SummaryCalculatedEventArgs : System.EventArgs { }
public delegate void SummaryCalculatedHandler(object sender, SummaryCalculatedEventArgs e);
public enum SummaryRow {  }
public partial class TemplateDataField : Infragistics.Web.UI.GridControls.GridField {
	public dynamic AlternatingItemTemplate { get; set; }
	public dynamic CopyTemplatesTo(params object[] a) { return null; }
	public dynamic Footer { get; set; }
	public dynamic FooterTemplate { get; set; }
	public dynamic GridFieldChanged { get; set; }
	public dynamic Header { get; set; }
	public dynamic HeaderTemplate { get; set; }
	public dynamic Index { get; set; }
	public dynamic ItemTemplate { get; set; }
	public dynamic Key { get; set; }
}
public partial class ViewStateJournal {
	public dynamic Actions { get; set; }
}
public partial class WHDGListHierarchicalEnumerable {
	public WHDGListHierarchicalEnumerable(params object[] a) { }
}
public partial class WHDGListNode {
	public WHDGListNode(params object[] a) { }
	public dynamic GetChildren(params object[] a) { return null; }
}
public partial class WHDG_CallBackAction {
	public dynamic Action { get; set; }
	public dynamic BandAddress { get; set; }
}
public partial class WebHierarchicalDataSource { }
public partial class XPathGrid : Infragistics.Web.UI.GridControls.IXPathDataNavigable {
	public XPathGrid(params object[] a) { }
	public dynamic GetFirstChild(params object[] a) { return null; }
	public dynamic GetNextSibling(params object[] a) { return null; }
}
public partial class XPathNavigableText : Infragistics.Web.UI.GridControls.IXPathDataNavigable, Infragistics.Web.UI.GridControls.IXPathDataNavigableObject {
	public XPathNavigableText(params object[] a) { }
	public dynamic GetFirstChild(params object[] a) { return null; }
	public dynamic GetNextSibling(params object[] a) { return null; }
	public dynamic Initialize(params object[] a) { return null; }
	public dynamic LocalName { get; set; }
	public void Reset() { }
	public Infragistics.Web.UI.GridControls.IXPathDataNavigable Xml { get { return null; } }
}
public partial class XmlContainer {
	public XmlContainer(params object[] a) { }
}
public partial class XslRenderingEventArgs : System.EventArgs {
	public dynamic Cancel { get; set; }
	public dynamic Writer { get; set; }
}
}
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Design; using System; using System.CodeDom; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.ComponentModel; using System.ComponentModel.Design; using System.ComponentModel.Design.Serialization; using System.Data; using System.Data.SqlClient; using System.Drawing.Design; using System.Reflection; using System.Text; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.WebControls; using System.Xml;
partial class BaseGrid {
	protected internal virtual bool EnableDataViewStateInternal { get; set; }
	public virtual Boolean HasDataSource { get; set; }
	public virtual string DataKeyFields { get; set; }
	public virtual string DataMember { get; set; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.ComponentModel.Design; using System.Data; using System.Drawing.Design; using System.IO; using System.Text; using System.Web.UI; using System.Web.UI.WebControls; using System.Xml;
partial class BaseGrid {
	internal virtual XmlContainer CreateFooterXmlContainer() { return default; }
	internal virtual XmlContainer CreateHeaderXmlContainer() { return default; }
	protected internal virtual ControlDataRecord CreateRecord() { return default; }
	protected internal virtual ControlDataRecordCollection CreateRecordCollection() { return default; }
	protected internal virtual FieldCollection CreateFieldCollection() { return default; }
	protected internal virtual bool EnsureXPathChildren() { return default; }
	protected internal virtual void InitRecord(ControlDataRecord row, int index) { }
	protected internal virtual void InstantiateTemplates() { }
	protected virtual DataSourceObject CreateDataSourceObject(object dataSource) { return default; }
	protected virtual DataSourceSelectArguments CreateDataSourceSelectArguments() { return default; }
	protected virtual void EnsureDataBound() { }
	protected virtual void EnsureFooterCaptions() { }
	protected virtual void EnsureHeaderCaptions() { }
	protected virtual void ResetXml() { }
	public virtual int CellSpacing { get; set; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.GridControls;
partial class EditorProvider<T> {
	protected virtual Infragistics.Web.UI.ListControls.WebDropDown CreateEditor() { return default; }
	protected virtual bool CanEditType(System.Type t) { return default; }
	protected virtual bool CanRenderType(System.Type t) { return default; }
	protected virtual string ClientObjectClassName { get; set; }
	protected virtual string RenderValue(object obj) { return default; }
	protected virtual void InitializeEditor() { }
	protected virtual void SaveClientProperties() { }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.GridControls; using System; using System.ComponentModel; using System.Web.UI.WebControls;
partial class ExternalEditorProvider {
	protected virtual bool CanEditType( Type t ) { return default; }
	protected virtual string ClientObjectClassName { get; set; }
	protected virtual void InitializeEditor() { }
	public virtual string AssemblyName { get; set; }
	public virtual string QualifiedAssemblyName { get; set; }
	public virtual string TypeName { get; set; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.ComponentModel; using System.Web.UI; using System.Web.UI.WebControls; using System.Web.UI.WebControls.WebParts; using System.Xml;
partial class FieldCaption {
	protected virtual IXPathDataNavigableObject GetTextNode() { return default; }
	protected virtual void OnPropertyChange(string id, object value) { }
	public virtual Control FindControl(string id) { return default; }
	public virtual string Text { get; set; }
	public virtual void CopyPropertiesTo(FieldCaption caption) { }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Styles; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics.CodeAnalysis; using System.IO; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.WebControls; using System.Xml;
partial class GridBehaviorEvents {
	public delegate void BeforeFilterItemApplyTemplateHandler(object sender, XslRenderingEventArgs e);
	public delegate void BeforeFilterItemMatchTemplateHandler(object sender, FilterItemMatchTemplateEventArgs e);
	public delegate void BeforeOuterTableRenderHandler(object sender, BeforeOuterTableRenderEventArgs e);
	public delegate void CalculatingProjectedInnerTableWidthHandler(CalculatingProjectedInnerTableWidthEventArgs e);
	public delegate void CaptionXslRenderingHandler(object sender, XslRenderingEventArgs e);
	public delegate void DesignTimeHorizontalScrollbarRenderingHandler(object sender, XslRenderingEventArgs e);
	public delegate void FilterItemXmlAttributesHandler(object sender, GridRecordItem item);
	public delegate void PreRenderHandler(object sender);
	public delegate void RecordItemsXslRenderingHandler(object sender, XslRenderingEventArgs e);
	public delegate void RecordsXslRenderingHandler(object sender, XslRenderingEventArgs e);
	public delegate void RenderFilterItemXml(XmlTextWriter writer);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.EditorControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics; using System.Web; using System.Web.UI; using System.Web.UI.HtmlControls; using System.Web.UI.WebControls;
partial class GridBehaviorEvents {
	public delegate void FormatCellValueHandler(object sender, FormatCellValueEventArgs e);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Web.UI;
partial class GridBehaviorEvents {
	public delegate void RenderingContentHandler(object sender);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.DataSource; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Runtime.CompilerServices; using System.Security.Permissions; using System.Web.UI; using System.Web.UI.Design;
partial class GridBehaviorEvents {
	public delegate void AfterContentRenderHandler(object sender, RenderEventArgs e);
	public delegate void BeforeContentRenderHandler(object sender, RenderEventArgs e);
	public delegate void DataBindingHandler(object sender, EventArgs e);
	public delegate void DataBoundHandler(object sender, EventArgs e);
	public delegate void ResetToDefaultHandler(object sender, EventArgs e);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.ComponentModel.Design; using System.Drawing.Design; using System.Reflection; using System.Text; using System.Web.UI;
partial class GridBehaviorEvents {
	public delegate void AfterHeaderXslRenderHandler(object sender, RenderingXslEventArgs e);
	public delegate void BeforeFooterXslRenderHandler(object sender, RenderingXslEventArgs e);
	public delegate void CreateCustomTemplateHandler(object sender, RenderingXslEventArgs e);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.Web.UI; using System.Web.UI.WebControls;
partial class GridBehaviorEvents {
	public delegate void AfterGridRenderHandler(object sender, RenderEventArgs e);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.ComponentModel.Design; using System.Data; using System.Drawing.Design; using System.IO; using System.Text; using System.Web.UI; using System.Web.UI.WebControls; using System.Xml;
partial class GridBehaviorEvents {
	public delegate void ContentTrailRenderHandler(object sender, RenderEventArgs e);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.Web.UI; using System.Web.UI.WebControls;
partial class GridBehaviorEvents {
	public delegate void RegisterScriptsHandler(object sender, RegisterScriptsEventArgs e);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.IO; using System.Reflection; using System.Resources; using System.Text; using System.Web.UI; using System.Xml; using System.Xml.Xsl;
partial class GridBehaviorEvents {
	public delegate void BehaviorsLoadedHandler(object sender, EventArgs e);
	public delegate void ScrollTopChangedHandler(object sender, int oldValue);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI; using Infragistics.Web.UI.ComboControls; using Infragistics.Web.UI.DataSourceControls; using Infragistics.Web.UI.DataSourceControls.Wizard; using Infragistics.Web.UI.DataSourceControls.Wizard.ExtendedUI; using Infragistics.Web.UI.EditorControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.LayoutControls; using Infragistics.Web.UI.ListControls; using Infragistics.Web.UI.NavigationControls; using System; using System.ComponentModel; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.WebControls;
partial class GridField {
	protected internal virtual string FormattedString(object value) { return default; }
	public virtual string FormatValue(object value) { return default; }
	public virtual void CopyPropertiesTo(ControlDataField field) { }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Shared; using Infragistics.Web.UI.DataSourceControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.ComponentModel; using System.Web; using System.Web.UI;
partial class GridRecord {
	protected virtual void GenerateAttributes(Hashtable attributes) { }
	public virtual object[] DataKey { get; set; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Shared; using Infragistics.Web.UI.DataSourceControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System.Web; using System.Web.UI;
partial class GridRecordCollection {
	protected virtual void ClearChildControls() { }
	public virtual ControlDataRecord CreateRecord() { return default; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.Layout; using System; using System.Web; using System.Web.UI; using System.Web.UI.WebControls;
partial class GridRenderer {
	protected internal virtual void RenderContents(HtmlTextWriter writer) { }
	protected virtual string CreateRowId() { return default; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Design; using System; using System.CodeDom; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.ComponentModel; using System.ComponentModel.Design; using System.ComponentModel.Design.Serialization; using System.Data; using System.Data.SqlClient; using System.Drawing.Design; using System.Reflection; using System.Text; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.WebControls; using System.Xml;
partial interface IBand {
	System.Collections.IList OwnerCollection { get; }
	bool EnableEmptyRowIslands { get; set; }
	bool HasEmptyRowIslandBands { get; }
	void OnLoad();
	void OnUnLoad();
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Design; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.ComponentModel; using System.Drawing.Design; using System.Web.UI; using System.Web.UI.WebControls;
partial interface IBand {
	BandCollection Bands { get; }
	Behaviors Behaviors { get; }
	GridBehaviorsImageButton CollapseButton { get; }
	GridBehaviorsImageButton ExpandButton { get; }
	GridFieldCollection Columns { get; }
	Unit DefaultColumnWidth { get; set; }
	Unit Height { get; set; }
	Unit Width { get; set; }
	bool AutoGenerateColumns { get; set; }
	bool BandHasBehaviors { get; }
	bool HasBands { get; }
	bool IsSelfReference { get; set; }
	bool ShowFooter { get; set; }
	bool ShowHeader { get; set; }
	int CellSpacing { get; }
	string AltItemCssClass { get; set; }
	string BandIndexAddress { get; }
	string DataKeyFields { get; set; }
	string DataMember { get; set; }
	string ExpandableAreaCssClass { get; }
	string ExpansionColumnCss { get; }
	string FooterCaptionCssClass { get; }
	string HeaderCaptionCssClass { get; }
	string ItemCssClass { get; set; }
	string Key { get; set; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.LayoutControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.Text; using System.Web.UI; using System.Web.UI.WebControls;
partial interface IClearBehaviorColumnInfo {
	void ClearBehaviorColumnInfo();
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Styles; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics.CodeAnalysis; using System.IO; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.WebControls; using System.Xml;
partial interface IColumnSettings {
	ColumnSettingCollection ColumnSettings { get; }
	string ItemName { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.Framework.Design; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.ComponentModel; using System.Drawing.Design; using System.Text; using System.Web.Script.Serialization; using System.Web.UI; using System.Web.UI.WebControls;
partial interface IEditingBehavior {
	bool HasRowUpdatedHandled { get; }
	bool HasRowUpdatingHandled { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Collections; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics.CodeAnalysis; using System.Linq; using System.Security; using System.Security.Permissions; using System.Text; using System.Web.UI;
partial interface IGridBehavior {
	Framework.AppStyling.RoleInfo GetRoleInfo(int index);
	Int32 GetRoleCount();
	bool MultiInstancesAllowed();
	bool OnItemCommand(object source, HandleCommandEventArgs args);
	bool RequiresDataBinding { get; }
	void OnAction(string actionType, object id, object value, object tag);
	void OnCallbackCreated(Framework.CallbackObject callbackObject);
	void OnCallbackRender(Framework.CallbackObject callbackObject, StringBuilder responseJSONString);
	void OnLoad();
	void OnUnload();
	void RegisterScripts(List<ScriptReference> scriptReferences);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.ComponentModel.Design; using System.Data; using System.Drawing.Design; using System.IO; using System.Text; using System.Web.UI; using System.Web.UI.WebControls; using System.Xml;
partial interface IGridBehaviorContainer {
	GridBehaviorCollection Behaviors { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.LayoutControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.Text; using System.Web.UI; using System.Web.UI.WebControls;
partial interface IInheritableBehavior {
	bool EnableInheritance { get; set; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.DataSource; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Runtime.CompilerServices; using System.Security.Permissions; using System.Web.UI; using System.Web.UI.Design;
partial interface IPaging {
	event PageIndexChangingHandler PageIndexChanging;
	int CurrentPageSize { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.DataSource; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Runtime.CompilerServices; using System.Security.Permissions; using System.Web.UI; using System.Web.UI.Design;
partial interface IRecordOffsetIndex {
	int RecordOffsetIndex { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.GridControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.ComponentModel.Design; using System.Drawing.Design; using System.Reflection; using System.Text; using System.Web.UI;
partial interface IScrollbarIntersection {
	bool HasBottomScrollbarIntersection { get; }
	bool HasTopScrollbarIntersection { get; }
	string BottomIntersectionHTML { get; }
	string BottomScrollbarIntersectionCss { get; }
	string TopIntersectionHTML { get; }
	string TopScrollbarIntersectionCss { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Collections; using Infragistics.Services; using Infragistics.Web.UI; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.DataFilter; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics.CodeAnalysis; using System.Drawing.Design; using System.Web; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.WebControls; using System.Windows.Forms; using System.Xml.XPath;
partial interface ISelectionBehavior {
	SelectedCellCollection SelectedCells { get; }
	SelectedRowCollection SelectedRows { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.EditorControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using Infragistics.WebUI.Shared; using Infragistics.WebUI.WebDataInput; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.Linq; using System.Text; using System.Web; using System.Web.UI;
partial interface ISorting {
	SortedColumnInfoCollection SortedColumns { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.LayoutControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.Text; using System.Web.UI; using System.Web.UI.WebControls;
partial interface ITemplateBehavior {
	void InstantiateTemplates();
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Design; using System; using System.CodeDom; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.ComponentModel; using System.ComponentModel.Design; using System.ComponentModel.Design.Serialization; using System.Data; using System.Data.SqlClient; using System.Drawing.Design; using System.Reflection; using System.Text; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.WebControls; using System.Xml;
partial interface IXPathDataNavigableChild {
	IXPathDataNavigableParent Parent { get; set; }
	int ChildIndex { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.GridControls.Design; using System; using System.CodeDom; using System.Collections; using System.Collections.Generic; using System.Collections.Specialized; using System.ComponentModel; using System.ComponentModel.Design; using System.ComponentModel.Design.Serialization; using System.Data; using System.Data.SqlClient; using System.Drawing.Design; using System.Reflection; using System.Text; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.WebControls; using System.Xml;
partial interface IXPathDataNavigableObject {
	IXPathDataNavigable Xml { get; }
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Shared; using Infragistics.Web.UI.DataSourceControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.Layout; using System; using System.Collections.Generic; using System.Web.UI; using System.Xml;
partial interface IXPathDataNavigableObject {
	void Reset();
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Shared; using Infragistics.Web.UI.DataSourceControls; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using Infragistics.Web.UI.Layout; using System; using System.Collections.Generic; using System.Web.UI; using System.Xml;
partial interface IXPathDataNavigableParent {
	IXPathDataNavigableChild GetFirstChild();
	IXPathDataNavigableChild GetNextSibling(IXPathDataNavigableChild item);
	IXPathDataNavigableChild GetPrevSibling(IXPathDataNavigableChild item);
} }
namespace Infragistics.Web.UI.GridControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.GridControls; using System;
partial class ViewStateJournal {
	protected virtual ICollectionObject CreateCollectionObject(ObjectCollection objectCollection, string[] units, string objectType) { return default; }
	public virtual void AddRecord(int index, string Flag, ICollectionObject collectionObject) { }
} }
namespace Infragistics.Web.UI.GridControls.DataFilter {
}
namespace Infragistics.Web.UI.GridControls.Design {
}
namespace Infragistics.Web.UI.GridControls.Design.GridColumn {
}
namespace Infragistics.Web.UI.GridControls.Styles {
}
namespace Infragistics.Web.UI.Internal {
}
namespace Infragistics.Web.UI.Layout {
}
namespace Infragistics.Web.UI.LayoutControls {
public partial class AJAXContentPane : Infragistics.Web.UI.LayoutControls.LayoutPane {
	public dynamic ControlObject { get; set; }
	public dynamic FrameBorderID { get; set; }
	public dynamic GetValue(params object[] a) { return null; }
	public dynamic SetValue(params object[] a) { return null; }
	public dynamic UserControlUrl { get; set; }
	public dynamic _isContentModified { get; set; }
}
public enum ClientStates { Height, InitialLocation, LastWindowState, Left, MaintainLocationOnScroll, Modal, Movable, Top, UpdateChildControlsByAsyncPostBack, Width, WindowState }
public partial class DialogWindowHeader : System.Web.UI.Control {
	public dynamic CloseBox { get; set; }
	public dynamic ControlMain { get; set; }
	public dynamic GetButtonScript(params object[] a) { return null; }
	public dynamic Height { get; set; }
	public dynamic MinimizeBox { get; set; }
	public dynamic Visible { get; set; }
}
public partial class DialogWindowMovedEventArgs : System.EventArgs {
	public DialogWindowMovedEventArgs(params object[] a) { }
}
public partial class DialogWindowRenderer : Infragistics.Web.UI.Framework.RendererBase { }
public partial class DialogWindowRoundedCorners {
	public DialogWindowRoundedCorners(params object[] a) { }
	public dynamic IsEmpty { get; set; }
	public dynamic Reset(params object[] a) { return null; }
}
public partial class LayoutPane : System.Web.UI.WebControls.WebControl, Infragistics.Web.UI.Framework.ICollectionObject {
	public dynamic ControlMain { get; set; }
	public T GetValue<T>(object id, T defaultValue) { object v = ViewState[Infragistics.Web.UI.Framework.ObjectBase.StateKey(id)]; return v == null ? defaultValue : Infragistics.Web.UI.Framework.ObjectBase.ConvertValue(v, defaultValue); }
	public T GetValue<T>(object id, T defaultValue, bool unused) { return GetValue(id, defaultValue); }
	public dynamic HasTemplate { get; set; }
	public void SetValue(object id, object value) { ViewState[Infragistics.Web.UI.Framework.ObjectBase.StateKey(id)] = value; }
	public dynamic TemplateContainer { get; set; }
	public dynamic WriteClientOnlyProperty(params object[] a) { return null; }
	int Infragistics.Web.UI.Framework.ICollectionObject.Index { get { return -1; } }
	string Infragistics.Web.UI.Framework.ICollectionObject.GetObjectType() { return GetType().Name; }
	void Infragistics.Web.UI.Framework.ICollectionObject.OnAddedToCollection(Infragistics.Web.UI.Framework.ObjectCollection owner) { }
	void Infragistics.Web.UI.Framework.ICollectionObject.OnRemovedFromCollection(Infragistics.Web.UI.Framework.ObjectCollection owner) { }
	void Infragistics.Web.UI.Framework.ICollectionObject.SetDirty() { }
}
public partial class LayoutPaneCollection : Infragistics.Web.UI.Framework.ObjectCollection {
	public dynamic CreateLayoutPane(params object[] a) { return null; }
	public dynamic Remove(params object[] a) { return null; }
}
public partial class Resizer {
	public Resizer(params object[] a) { }
	public dynamic CssClass { get; set; }
	public dynamic Enabled { get; set; }
	public dynamic GetToolTip(params object[] a) { return null; }
	public dynamic ImageUrl { get; set; }
	public dynamic IsEmpty { get; set; }
	public dynamic MaxHeight { get; set; }
	public dynamic MaxWidth { get; set; }
	public dynamic MinHeight { get; set; }
	public dynamic MinWidth { get; set; }
	public dynamic Reset(params object[] a) { return null; }
}
public partial class SplitterBar {
	public dynamic HoverCssClass { get; set; }
	public dynamic PressedCssClass { get; set; }
	public dynamic ShadowCssClass { get; set; }
	public dynamic ShadowLimitCssClass { get; set; }
}
public partial class TabAutoPostBackFlags {
	public dynamic SelectedIndexChanged { get; set; }
	public dynamic TabAdded { get; set; }
	public dynamic TabClosed { get; set; }
	public dynamic TabMoved { get; set; }
}
public enum TabImageAlignment { Leading }
public partial class TabItemCssClasses {
	public TabItemCssClasses(params object[] a) { }
	public dynamic IsEmpty { get; set; }
	public dynamic Reset(params object[] a) { return null; }
}
public partial class TabRoundedBackground {
	public TabRoundedBackground(params object[] a) { }
	public dynamic IsEmpty { get; set; }
	public dynamic Reset(params object[] a) { return null; }
}
public partial class WebSplitter : System.Web.UI.WebControls.WebControl {
	public dynamic Attributes { get; set; }
	public dynamic AutoPostBackFlags { get; set; }
	public dynamic ClientID { get; set; }
	public dynamic Enabled { get; set; }
	public dynamic OnCollapsed(params object[] a) { return null; }
	public dynamic OnExpanded(params object[] a) { return null; }
	public dynamic OnSplitterBarPositionChanged(params object[] a) { return null; }
	public dynamic OnSplitterPaneSizeChanged(params object[] a) { return null; }
	public dynamic Orientation { get; set; }
	public dynamic Panes { get; set; }
	public dynamic ResizeWithBrowser { get; set; }
	public dynamic SplitterBar { get; set; }
	public dynamic UpdateChildControlsByAsyncPostBack { get; set; }
	public dynamic _appStylist { get; set; }
}
public partial class WebTab : System.Web.UI.WebControls.WebControl {
	public dynamic AutoPostBackFlags { get; set; }
	public dynamic CheckTemplates(params object[] a) { return null; }
	public dynamic GetSubValue(params object[] a) { return null; }
	public dynamic InstantiateTemplates(params object[] a) { return null; }
	public dynamic SetSubValue(params object[] a) { return null; }
	public dynamic _itemToInstantiate { get; set; }
}
}
namespace Infragistics.Web.UI.LayoutControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Design; using Infragistics.Web.UI.LayoutControls; using System; using System.ComponentModel; using System.Globalization; using System.Text; using System.Web.UI; using System.Web.UI.WebControls;
partial class AJAXContentPane {
	public virtual DefaultableBoolean FrameBorder { get; set; }
} }
namespace Infragistics.Web.UI.LayoutControls {
using Infragistics.Web.UI; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Util; using Infragistics.Web.UI.LayoutControls; using System; using System.ComponentModel; using System.Web.UI; using System.Web.UI.WebControls;
partial class LayoutPane {
	protected virtual int PropCount { get; set; }
	public virtual ITemplate Template { get; set; }
} }
namespace Infragistics.Web.UI.LayoutControls {
using Infragistics.Shared; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.LayoutControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Drawing; using System.Globalization; using System.Linq; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.Design.WebControls; using System.Web.UI.WebControls;
partial class LayoutPane {
	protected internal virtual string FullAddress { get; set; }
} }
namespace Infragistics.Web.UI.LayoutControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.LayoutControls; using System; using System.ComponentModel; using System.Drawing.Design; using System.Globalization; using System.Web.UI.WebControls;
partial class LayoutPane {
	protected virtual void SaveClientProperties() { }
} }
namespace Infragistics.Web.UI.ListControls {
public partial class CollectionManager {
	public CollectionManager(params object[] a) { }
	public dynamic Add(params object[] a) { return null; }
	public dynamic TrackViewState(params object[] a) { return null; }
	public dynamic m_bDirtyEx { get; set; }
}
public partial class ContinuousAnimation {
	public dynamic IsDirty(params object[] a) { return null; }
}
public partial class DropDown {
	public static dynamic BackspaceValue { get; set; }
}
public partial class DropDownAutoPostBackFlags {
	public DropDownAutoPostBackFlags(params object[] a) { }
	public dynamic SelectionChanged { get; set; }
	public dynamic ValueChanged { get; set; }
}
public enum DropDownCssClassRole { ControlArea, ControlDisabled, ControlFocus, ControlHover, ControlNormal, DropDownButton, ItemActive, ItemDisabled, ItemHover, ItemNormal, ItemSelected, ValueInputDisabled, ValueInputFocus, ValueInputHover, ValueInputNormal }
public partial class DropDownItem : Infragistics.Web.UI.ListControls.ListItem {
	public dynamic Disabled { get; set; }
	public dynamic FullAddress { get; set; }
	public dynamic LoadCallbackProps(params object[] a) { return null; }
	public dynamic Selected { get; set; }
	public dynamic Text { get; set; }
	public dynamic Value { get; set; }
}
public partial class DropDownItemAddedEventArgs : System.EventArgs {
	public DropDownItemAddedEventArgs(params object[] a) { }
}
public partial class DropDownItemBinding : Infragistics.Web.UI.Framework.Data.DataBinding {
	public DropDownItemBinding(params object[] a) { }
	public dynamic TextField { get; set; }
	public dynamic ValueField { get; set; }
}
public partial class DropDownItemBoundEventArgs : System.EventArgs {
	public DropDownItemBoundEventArgs(params object[] a) { }
}
public partial class DropDownItemCollection : Infragistics.Web.UI.Framework.ObjectCollection {
	public dynamic Add(params object[] a) { return null; }
	public dynamic FindItemByValue(params object[] a) { return null; }
	public dynamic Insert(params object[] a) { return null; }
	public dynamic RemoveAt(params object[] a) { return null; }
	public dynamic this[params object[] i] { get { return null; } set { } }
}
public partial class DropDownItemEventArgs : System.EventArgs {
	public DropDownItemEventArgs(params object[] a) { }
}
public partial class DropDownItemInsertedEventArgs : System.EventArgs {
	public DropDownItemInsertedEventArgs(params object[] a) { }
}
public partial class DropDownItemRemovedEventArgs : System.EventArgs {
	public DropDownItemRemovedEventArgs(params object[] a) { }
}
public partial class DropDownItemsBoundEventArgs : System.EventArgs { }
public partial class DropDownItemsRequestedEventArgs : System.EventArgs {
	public DropDownItemsRequestedEventArgs(params object[] a) { }
}
public enum DropDownKey { ActiveItemIndex, AnimationDuration, AnimationType, Animations, AsChild, AutoFilterQueryType, AutoFilterResultSize, AutoFilterSortOrder, AutoFilterTimeoutMs, AutoFiltering, AutoSelectOnMatch, BindEditor, CaseSensitivity, ClosingDropDown, ClosingDropDownOnBlur, CurrentValue, CustomValue, DisplayMode, DropDownContainerHeight, DropDownContainerMaxHeight, DropDownContainerWidth, DropDownOrientation, EnableAutoCompleteFirstMatch, EnableCachingOnClient, EnableCustomValues, Enabled, LastPageIndex, LoadOnDemand, LoadingItemsMessageText, MarkingMatchedText, MultiSelect, MultiSelectValueDelimiter, MultipleSelectionType, OffsetX, OffsetY, PageSize, Paging, PersistCustomValues, SelectedIndex, ShouldFireMultipleSelect, ShowDropDownButton, ValueDisplayType }
public partial class DropDownRenderer : Infragistics.Web.UI.Framework.RendererBase {
	public dynamic RenderItems(params object[] a) { return null; }
	public dynamic RenderLoadOnDemandItems(params object[] a) { return null; }
	public dynamic RenderPager(params object[] a) { return null; }
}
public partial class DropDownSelectionChangedEventArgs : System.EventArgs {
	public DropDownSelectionChangedEventArgs(params object[] a) { }
}
public partial class DropDownValueChangedEventArgs : System.EventArgs {
	public DropDownValueChangedEventArgs(params object[] a) { }
}
public partial class DropDownValueDisplay { }
public partial class DropDownValueDoesNotExistEventArgs : System.EventArgs { }
public partial class H3CollectionBase {
	public dynamic addItem(params object[] a) { return null; }
	public dynamic insertItem(params object[] a) { return null; }
	public dynamic remove(params object[] a) { return null; }
}
public partial class H3DataWebControl : Infragistics.Web.UI.Framework.ControlMain { }
public partial interface IFramework { }
public partial class ListBot : Infragistics.Web.UI.Framework.RunBot {
	public ListBot(Infragistics.Web.UI.IControlMain c) : base(c) { }
	public dynamic EnsureFlag(params object[] a) { return null; }
	public dynamic ResolveItem(params object[] a) { return null; }
	public dynamic WriteClientOnlyProperty(params object[] a) { return null; }
}
public abstract partial class ListControl : Infragistics.Web.UI.Framework.ControlMain {
	public dynamic DataSource { get; set; }
	public dynamic DataSourceID { get; set; }
	public dynamic EnsureDataBound(params object[] a) { return null; }
	public dynamic GetDataView(params object[] a) { return null; }
	public dynamic IsGridEditor { get; set; }
	public dynamic ItemBinding { get; set; }
	public dynamic Items { get; set; }
}
public partial class ListItem : Infragistics.Web.UI.Framework.CollectionUIObject {
	public dynamic NavigateUrl { get; set; }
	public dynamic OnParentSet(params object[] a) { return null; }
	public dynamic Target { get; set; }
	public dynamic Validate(params object[] a) { return null; }
}
public partial class NextItemAnimation {
	public dynamic IsDirty(params object[] a) { return null; }
}
public partial class PageAnimation {
	public dynamic IsDirty(params object[] a) { return null; }
}
public partial class PagerSettings : Infragistics.Web.UI.Framework.ObjectBase {
	public PagerSettings(object owner) { }
	public dynamic FirstPageText { get; set; }
	public dynamic LastPageText { get; set; }
}
public enum SmartTagFeature { CslamAll }
public partial class SmartTagsAttribute : System.Attribute {
	public SmartTagsAttribute(params object[] a) { }
}
public partial class ValueListItem { }
public partial class WebImageViewer : System.Web.UI.WebControls.WebControl {
	public dynamic CallCreateItem(params object[] a) { return null; }
	public dynamic CallOnItemBound(params object[] a) { return null; }
	public dynamic ClientID { get; set; }
	public dynamic CssClass { get; set; }
	public dynamic Footer { get; set; }
	public dynamic GetEnumerator { get; set; }
	public dynamic HasSelectedIndexChanged { get; set; }
	public dynamic Header { get; set; }
	public dynamic ImageItemBinding { get; set; }
	public dynamic Items { get; set; }
	public dynamic NextButton { get; set; }
	public dynamic Orientation { get; set; }
	public dynamic PreviousButton { get; set; }
}
public partial class WebLocalizableAttribute : System.Attribute {
	public WebLocalizableAttribute(params object[] a) { }
}
public partial class WebSysDefaultValueAttribute : System.Attribute {
	public WebSysDefaultValueAttribute(params object[] a) { }
}
public partial class WebSysDisplayNameAttribute : System.ComponentModel.DisplayNameAttribute {
	public WebSysDisplayNameAttribute(string name) : base(name) { }
}
}
namespace Infragistics.Web.UI.ListControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.ListControls; using System; using System.Collections; using System.Collections.Generic; using System.Security.Permissions; using System.Web; using System.Web.UI;
partial class CollectionManager {
	protected virtual Type GetTypeForIndexer() { return default; }
	protected virtual void OnInsertComplete(int index, object value) { }
	protected virtual void OnValidate(Object value) { }
} }
namespace Infragistics.Web.UI.ListControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.ListControls; using System; using System.Web.UI;
partial interface IFramework {
	object provideProperty(Enum propId);
	void initProperty(Enum propId, object value);
	void setProperty(Enum propId, object value);
} }
namespace Infragistics.Web.UI.ListControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.AppStyling; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.ListControls; using System; using System.Collections; using System.Web.UI;
partial class ListBot {
	protected virtual bool FormatCollectionEvent(ListItem item, Int32 propIndex, Object value) { return default; }
	protected virtual void EnsureFlags() { }
} }
namespace Infragistics.Web.UI.ListControls {
using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.ListControls; using System; using System.Collections.Generic; using System.ComponentModel; using System.Drawing.Design; using System.IO; using System.Text; using System.Web; using System.Web.Script.Serialization; using System.Web.UI; using System.Web.UI.WebControls;
partial class ListControl {
	protected internal virtual CollectionUIObject CreateItem() { return default; }
	protected internal virtual ObjectCollection CreateItemsCollection(CollectionUIObject item) { return default; }
	protected virtual ClientEventsBase CreateClientEvents() { return default; }
	protected virtual DataBindingManager CreateDataBindingManager(WebControl control) { return default; }
	protected virtual DataSourceSelectArguments CreateDataSourceSelectArguments() { return default; }
	protected virtual Infragistics.Web.UI.Framework.Data.DataBinding CreateDataBinding() { return default; }
	protected virtual RendererBase CreateRenderer() { return default; }
	protected virtual RunBot CreateRunBot() { return default; }
	protected virtual void CallbackCreated(CallbackObject callbackObject) { }
	protected virtual void CallbackRender(CallbackObject callbackObject) { }
} }
namespace Infragistics.Web.UI.NavigationControls {
public enum CheckBoxMode { Off }
public enum ClientProp { IsSeparator, TotalCount }
public partial class DataMenuAutoPostBackFlags {
	public DataMenuAutoPostBackFlags(params object[] a) { }
	public dynamic IsEmpty { get; set; }
}
public enum DataTreeProps { ActiveNodeAddress, AnimationDuration, AnimationEquationType, DataLoadingMessage, DataLoadingMessageCssClass, EnableAjax, EnableAutoChecking, EnableConnectorLines, EnableExpandImages, EnableExpandOnClick, EnableHotTracking, EnableWordWrapping, SelectionType }
public partial class ExplorerBarItem {
	public ExplorerBarItem(params object[] a) { }
	public dynamic TreeNode { get; set; }
}
public partial class ExplorerBarItemBase {
	public dynamic TreeNode { get; set; }
}
public partial class ExplorerBarItemBaseCollection : Infragistics.Web.UI.NavigationControls.HierarchicalObjectCollection {
	public dynamic Add(params object[] a) { return null; }
	public dynamic _owner { get; set; }
}
public enum GroupExpandBehavior { ExpandFirstEnabledGroup }
public partial class HierarchicalObjectCollection : Infragistics.Web.UI.Framework.ObjectCollection { }
public partial class HierarchicalUIObject : Infragistics.Web.UI.Framework.UIObject, Infragistics.Web.UI.IHierarchicalDataObject, Infragistics.Web.UI.IDataObject {
	public dynamic DataItem { get; set; }
	public dynamic DataPath { get; set; }
	public dynamic EnsureFlag(params object[] a) { return null; }
	public dynamic LoadClientProperties(params object[] a) { return null; }
	public dynamic Template { get; set; }
}
public partial class ItemTemplate {
	public dynamic Controls { get; set; }
	public dynamic Template { get; set; }
	public dynamic TemplateID { get; set; }
}
public partial class ItemTemplateCollection {
	public ItemTemplateCollection(params object[] a) { }
	public System.Collections.IEnumerator GetEnumerator() { return new object[0].GetEnumerator(); }
}
public enum NavItemProps { Count = 7, Key = 2, Text = 0, Value = 1 }
public enum Prop { AnimationDuration, AnimationEquationType, AnimationType, ClientLevel, CssClass, EnableAnimation, ExpandDirection, Height, HoverCssClass, ImageToolTip, ImageUrl, NavigateUrl, OffsetX, OffsetY, Orientation, OwnerItemFullAddress, SelectedCssClass, Target, Text, TotalCount, Width }
public static partial class RuntimeAssemblyInfo {
	public const string DesignSR = "Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
}
public enum ScrollingSpeed { Normal }
public partial class WebExplorerBar : Infragistics.Web.UI.Framework.Data.HierarchicalDataBoundControlMain {
	public dynamic ClientID { get; set; }
	public dynamic DataSource { get; set; }
	public dynamic DataSourceID { get; set; }
	public dynamic FindTemplateById(params object[] a) { return null; }
	public dynamic GroupExpandBehavior { get; set; }
	public dynamic Groups { get; set; }
	public dynamic Height { get; set; }
	public dynamic InitializeGroups(params object[] a) { return null; }
	public dynamic InternalTree { get; set; }
	public dynamic ItemTemplate { get; set; }
	public dynamic SetupItemStyles(params object[] a) { return null; }
	public dynamic Width { get; set; }
}
}
namespace Infragistics.Web.UI.NavigationControls {
using Infragistics.Web.UI.NavigationControls; using System.Collections.Generic; using System.ComponentModel; using System.Web.UI;
partial class ExplorerBarItemBaseCollection {
	public virtual bool Remove(ExplorerBarItemBase item) { return default; }
} }
namespace Infragistics.Web.UI.NavigationControls {
using Infragistics.Web.UI; using Infragistics.Web.UI.Framework; using Infragistics.Web.UI.Framework.Data; using Infragistics.Web.UI.NavigationControls; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Data; using System.Drawing.Design; using System.Globalization; using System.Web; using System.Web.UI; using System.Web.UI.HtmlControls; using System.Web.UI.WebControls;
partial class HierarchicalUIObject {
	protected internal virtual void ClearTemplate() { }
	protected virtual void EnsureFlags() { }
} }
namespace Infragistics.Web.UI.Shared {
}
namespace Infragistics.WebUI.Design {
public partial class ClientSideEventArgumentsAttribute : System.Attribute {
	public ClientSideEventArgumentsAttribute(params string[] a) { }
}
public partial interface IGetClientSideEvents { }
public partial class IntellisenseTargetNamespaceAttribute : System.Attribute {
	public IntellisenseTargetNamespaceAttribute(params object[] a) { }
}
public partial class LocalizedDescriptionAttribute : System.Attribute {
	public LocalizedDescriptionAttribute(params object[] a) { }
}
public partial class SwitchToDesignViewAttribute : System.Attribute {
	public SwitchToDesignViewAttribute(params object[] a) { }
}
}
namespace Infragistics.WebUI.Design {
using Infragistics.WebUI.Design; using Infragistics.WebUI.Resources; using Infragistics.WebUI.Shared; using Infragistics.WebUI.WebDropDown; using System.ComponentModel; using System.Drawing; using System.Drawing.Design; using System.Web; using System.Web.UI; using System.Web.UI.WebControls;
partial interface IGetClientSideEvents {
	object GetClientSideEvents();
	string GetClientSideControlName();
} }
namespace Infragistics.WebUI.Resources {
}
namespace Infragistics.WebUI.Shared {
public partial class AppStyling {
	public static dynamic ColorClasses { get; set; }
	public static dynamic StyleInfoNames { get; set; }
}
public enum Cursors { Auto }
public partial class DragDropEffect { }
public partial class DragDropPoint { }
public partial interface IProvideAppStyling { }
public partial class Padding { }
public partial class Style : System.Web.UI.WebControls.Style {
	public dynamic HasData(params object[] a) { return null; }
	public new bool IsEmpty() { return base.IsEmpty; }
	public dynamic UpdateDesigner(params object[] a) { return null; }
}
public partial class Util {
	public static dynamic ClientScript { get; set; }
	public dynamic RegisterCommonScriptResource(params object[] a) { return null; }
	public dynamic ResolveAndRegisterClientScriptInclude(params object[] a) { return null; }
}
}
namespace Infragistics.WebUI.Shared {
using Infragistics.WebUI.Shared; using Infragistics.WebUI.UltraWebNavigator; using System; using System.Collections; using System.Collections.Specialized; using System.ComponentModel; using System.Data; using System.Drawing; using System.Drawing.Design; using System.IO; using System.Web.UI; using System.Web.UI.WebControls; using System.Xml;
partial interface IProvideAppStyling {
	ParsedStyleCollection ParsedStyles { get; set; }
	string ResolveImageUrl(string url);
	string StylePrefix { get; set; }
	string StyleSetPathResolved { get; }
	string StyleSheetFileName { get; set; }
	void DesignRefresh(bool enableAppStyling, string styleSetName, string styleSetPath);
	void InitializeStyles();
} }
namespace Infragistics.WebUI.UltraWebGrid {
public enum FilterComparisonType { Default }
public enum FilterEvaluationTrigger { NotSet }
public enum FilterUIType { Default }
public partial class GridItemStyle {
	public GridItemStyle(params object[] a) { }
	public dynamic CopyFrom(params object[] a) { return null; }
	public dynamic MergeWith(params object[] a) { return null; }
	public dynamic Reset(params object[] a) { return null; }
}
public enum GridStyleRole { DropDown, DropDownSel, FilterDropDown, FilterOperandButton, FilterOperandDropDown, Item, ItemCell, None }
public partial class ImageUrlsEx {
	public dynamic BlankImage { get; set; }
	public dynamic CollapseImage { get; set; }
	public dynamic CurrentEditRowImage { get; set; }
	public dynamic CurrentRowImage { get; set; }
	public dynamic ExpandImage { get; set; }
	public dynamic FilterAppliedImage { get; set; }
	public dynamic FilterEqualsImage { get; set; }
	public dynamic FilterImage { get; set; }
	public dynamic FixedHeaderOffImage { get; set; }
	public dynamic FixedHeaderOnImage { get; set; }
	public dynamic GridCornerImage { get; set; }
	public dynamic GroupByImage { get; set; }
	public dynamic GroupDownArrowImage { get; set; }
	public dynamic GroupUpArrowImage { get; set; }
	public dynamic ImageDirectory { get; set; }
	public dynamic LocalImgPath(params object[] a) { return null; }
	public dynamic NewRowImage { get; set; }
	public dynamic Reset(params object[] a) { return null; }
	public dynamic RowLabelBlankImage { get; set; }
	public dynamic SortAscendingImage { get; set; }
	public dynamic SortDescendingImage { get; set; }
	public dynamic UnGroupByImage { get; set; }
	public dynamic grid { get; set; }
}
public enum RowFilterMode { NotSet }
public enum RowFiltering { NotSet }
public enum RowLocation { NotSet }
public enum ShowFilterString { NotSet }
public partial class UltraGridBand {
	public dynamic AppStylingParticipant { get; set; }
	public dynamic Layout { get; set; }
	public dynamic RowStyleMerged { get; set; }
}
public partial class UltraGridLayout {
	public dynamic AppStylingParticipant { get; set; }
	public dynamic FilterOptionsDefault { get; set; }
	public dynamic Grid { get; set; }
	public dynamic MergeStyles { get; set; }
	public dynamic RowStyleMerged { get; set; }
}
public partial class UltraWebGrid : System.Web.UI.WebControls.WebControl {
	public dynamic RaiseComponentChanged(params object[] a) { return null; }
}
public partial class WebComponentBase {
	public dynamic ViewState { get; set; }
}
}
namespace Infragistics.WebUI.UltraWebGrid {
using Infragistics.WebUI.Shared; using Infragistics.WebUI.UltraWebGrid; using System; using System.ComponentModel; using System.ComponentModel.Design; using System.Drawing.Design; using System.Runtime.Serialization.Formatters; using System.Runtime.Serialization.Formatters.Binary; using System.Security.Permissions; using System.Web; using System.Web.UI; using System.Web.UI.Design; using System.Web.UI.WebControls;
partial class WebComponentBase {
	public virtual object SaveViewState() { return default; }
	public virtual void LoadViewState(object savedState) { }
	public virtual void Reset() { }
	public virtual void TrackViewState() { }
} }
namespace Infragistics.WebUI.UltraWebNavigator {
public enum BrowserTarget { DownLevel, UpLevel }
public enum CheckBoxes { False, NotSet, True }
public partial class ClassUIEditor { }
public enum ComponentTarget { HorizontalMenu, PopupMenu, VerticalMenu }
public partial class DataBindMenu {
	public DataBindMenu(params object[] a) { }
	public dynamic DataBind(params object[] a) { return null; }
	public dynamic rp { get; set; }
}
public partial class ExpandEffects { }
public enum FileFlags { ItemsOnly, None, StylesAndItems }
public partial interface IProvideImageDirectoryResolution { }
public partial class Item {
	public Item(params object[] a) { }
	public dynamic CheckBox { get; set; }
	public dynamic Checked { get; set; }
	public string DataPath { get; set; }
	public dynamic Items { get; set; }
	public dynamic Level { get; set; }
	public dynamic SetDataBound(params object[] a) { return null; }
	public dynamic SetDataItem(params object[] a) { return null; }
	public dynamic SetDataPath(params object[] a) { return null; }
	public dynamic Tag { get; set; }
	public dynamic Text { get; set; }
	public dynamic ToolTip { get; set; }
	public dynamic setItems(params object[] a) { return null; }
}
public partial class ItemBinding {
	public dynamic FormatString { get; set; }
	public dynamic ImageUrl { get; set; }
	public dynamic ImageUrlField { get; set; }
	public dynamic ShowCheckBox { get; set; }
	public dynamic Tag { get; set; }
	public dynamic TagField { get; set; }
	public dynamic TargetFrame { get; set; }
	public dynamic TargetUrl { get; set; }
	public dynamic TargetUrlField { get; set; }
	public dynamic Text { get; set; }
	public dynamic TextField { get; set; }
	public dynamic ToolTip { get; set; }
	public dynamic ToolTipField { get; set; }
}
public partial class ItemBindingCollection {
	public ItemBindingCollection(params object[] a) { }
	public dynamic GetBindingFromContext(params object[] a) { return null; }
}
public partial class ItemEnumerator : System.Collections.IEnumerator {
	public ItemEnumerator(params object[] a) { }
	public object Current { get { return null; } }
	public bool MoveNext() { return false; }
	public void Reset() { }
}
public partial class Items {
	public dynamic Clear(params object[] a) { return null; }
	public dynamic Count { get; set; }
	public dynamic setControl(params object[] a) { return null; }
	public dynamic this[params object[] i] { get { return null; } set { } }
}
public partial class Leaf { }
public partial class LeafCollection { }
public partial class Margin { }
public partial class NavRendererBase {
	public dynamic Render(params object[] a) { return null; }
	public dynamic RenderGeneralJavaScript(params object[] a) { return null; }
}
public partial class ParsedStyleCollection { }
public partial class PresetType { }
public partial class ProjectProps { }
public partial class RenderDhtmlMenu : Infragistics.WebUI.UltraWebNavigator.NavRendererBase {
	public RenderDhtmlMenu(params object[] a) { }
}
public partial class RenderDhtmlMenu3 : Infragistics.WebUI.UltraWebNavigator.NavRendererBase {
	public RenderDhtmlMenu3(params object[] a) { }
}
public partial class RenderDownLevelMenu : Infragistics.WebUI.UltraWebNavigator.NavRendererBase {
	public RenderDownLevelMenu(params object[] a) { }
}
public partial class RenderProps {
	public dynamic AutoPostBack { get; set; }
	public dynamic Browser { get; set; }
	public dynamic CheckBoxes { get; set; }
	public dynamic CheckedImage { get; set; }
	public dynamic CleanName(params object[] a) { return null; }
	public dynamic Client { get; set; }
	public dynamic CompactRendering { get; set; }
	public dynamic CssClass { get; set; }
	public dynamic DefaultImage { get; set; }
	public dynamic DefaultIslandClass { get; set; }
	public dynamic DefaultItemClass { get; set; }
	public dynamic DesignMode { get; set; }
	public dynamic DisabledClass { get; set; }
	public dynamic Enabled { get; set; }
	public dynamic ExpandEffects { get; set; }
	public dynamic ExpandImage { get; set; }
	public dynamic FireMenuItemCheckedEvent { get; set; }
	public dynamic FireMenuItemClickedEvent { get; set; }
	public dynamic HoverClass { get; set; }
	public dynamic ImageDirectory { get; set; }
	public dynamic InitializeDefaultMenuStyles(params object[] a) { return null; }
	public dynamic ItemPaddingSubMenus { get; set; }
	public dynamic ItemPaddingTop { get; set; }
	public dynamic ItemSpacingSubMenus { get; set; }
	public dynamic ItemSpacingTop { get; set; }
	public dynamic Items { get; set; }
	public dynamic JavaScriptFileName { get; set; }
	public dynamic JavaScriptFileNameCommon { get; set; }
	public dynamic LeafNodeImageUrl { get; set; }
	public dynamic Left { get; set; }
	public dynamic Levels { get; set; }
	public dynamic MaxDataBindDepth { get; set; }
	public dynamic MenuClientSideEvents { get; set; }
	public dynamic MenuProps { get; set; }
	public dynamic MergeStyles { get; set; }
	public dynamic Name { get; set; }
	public dynamic ParentNodeImageUrl { get; set; }
	public dynamic Position { get; set; }
	public dynamic ProjectProps { get; set; }
	public dynamic RenderAnchors { get; set; }
	public dynamic RootNodeImageUrl { get; set; }
	public dynamic ScrollImageBottom { get; set; }
	public dynamic ScrollImageBottomDisabled { get; set; }
	public dynamic ScrollImageTop { get; set; }
	public dynamic ScrollImageTopDisabled { get; set; }
	public dynamic Section508Compliant { get; set; }
	public dynamic SeparatorClass { get; set; }
	public dynamic Style { get; set; }
	public dynamic SubMenuImage { get; set; }
	public dynamic TargetFrame { get; set; }
	public dynamic TargetUrl { get; set; }
	public dynamic Top { get; set; }
	public dynamic TopAlignment { get; set; }
	public dynamic UncheckedImage { get; set; }
	public dynamic UniqueID { get; set; }
	public dynamic ViewState { get; set; }
	public dynamic Visible { get; set; }
	public dynamic enableViewState { get; set; }
	public dynamic menuImages { get; set; }
	public dynamic owner { get; set; }
	public dynamic projectProps { get; set; }
	public dynamic styles { get; set; }
	public dynamic webMenu { get; set; }
}
public partial class SimpleBackgroundImage {
	public SimpleBackgroundImage(params object[] a) { }
	public dynamic Reset(params object[] a) { return null; }
	public dynamic ShouldSerialize(params object[] a) { return null; }
}
public partial class SimpleImage {
	public SimpleImage(params object[] a) { }
	public dynamic DefaultAlternateText { get; set; }
	public dynamic DefaultUrl { get; set; }
	public dynamic Url { get; set; }
	public dynamic ViewState { get; set; }
}
public partial class Styles {
	public dynamic Clear(params object[] a) { return null; }
}
public enum TextAlignment { Left }
public enum TopItemSpacing { Auto }
public partial class WebAgent {
	public WebAgent(params object[] a) { }
	public dynamic EnableAppStylingResolved { get; set; }
	public dynamic GetStyleClassString(params object[] a) { return null; }
	public dynamic HandleAppStylingInitializeStyles(params object[] a) { return null; }
	public dynamic HandleAppStylingOnInit(params object[] a) { return null; }
	public dynamic HandleAppStylingPreRender(params object[] a) { return null; }
	public dynamic HandleAppStylingRender(params object[] a) { return null; }
	public dynamic HandleDesignRefresh(params object[] a) { return null; }
	public dynamic HandleInitRender(params object[] a) { return null; }
	public dynamic HandlePostRender(params object[] a) { return null; }
	public dynamic InitializeStyleRole(params object[] a) { return null; }
	public dynamic ResolveImageUrl(params object[] a) { return null; }
	public dynamic StyleInfo { get; set; }
	public dynamic StyleSetPathResolved { get; set; }
}
public partial class WebMenuItemCheckedEventArgs : System.EventArgs {
	public WebMenuItemCheckedEventArgs(params object[] a) { }
}
public partial class WebMenuItemEventArgs : System.EventArgs {
	public WebMenuItemEventArgs(params object[] a) { }
}
public enum WebMenuStyle { DrillDown, WebStandard }
public enum WebMenuStyleIndex { Control, Disabled, Header, HoverItem, Island, Item, LeafItem, ParentItem, Separator, TopLevelHoverItem, TopLevelLeafItem, TopLevelParentItem, TopSelected }
public enum WebMenuTarget { HorizontalMenu, PopupMenu, VerticalMenu }
public partial class XmlRead {
	public dynamic ReadXmlDoc(params object[] a) { return null; }
	public dynamic TransformXmlDocIn(params object[] a) { return null; }
}
}
namespace Infragistics.WebUI.UltraWebNavigator {
using Infragistics.WebUI.UltraWebNavigator; using Infragistics.WebUI.WebControls; using System.ComponentModel; using System.Web.UI; using System.Web.UI.WebControls;
partial class SimpleImage {
	protected virtual void OnRenderAdditionalProperties( HtmlTextWriter writer ) { }
	public virtual bool IsEmpty() { return default; }
	public virtual bool ShouldSerialize() { return default; }
	public virtual void Reset() { }
} }
namespace Infragistics.WebUI.UltraWebTree {
}
namespace Infragistics.WebUI.Util {
}
namespace Infragistics.WebUI.Util.Serialization {
public partial interface ISupportPresetSerialization { }
public partial class Serializer {
	public static dynamic LoadPreset(params object[] a) { return null; }
	public static dynamic SavePreset(params object[] a) { return null; }
}
}
namespace Infragistics.WebUI.Util.Serialization {
using Infragistics.WebUI.Shared; using Infragistics.WebUI.UltraWebNavigator; using System; using System.Collections; using System.Collections.Specialized; using System.ComponentModel; using System.Data; using System.Drawing; using System.Drawing.Design; using System.IO; using System.Web.UI; using System.Web.UI.WebControls; using System.Xml;
partial interface ISupportPresetSerialization {
	XmlDocument FilterDocument { get; }
} }
namespace Infragistics.WebUI.WebControls {
public partial class ClientMachine {
	public static bool IsWebCrawler(System.Web.UI.Page page) { return page != null && page.Request.Browser.Crawler; }
}
public partial class SimpleImage {
	public string Url { get; set; }
}
}
namespace Infragistics.WebUI.WebDataInput {
}
namespace Infragistics.WebUI.WebDropDown {
public enum DropDownAlignment { Left }
public enum ExpandEffectType { NotSet }
public static partial class GlobalConstants {
	public const string PublishingPath = "/ig_common";
}
public enum PanelLayout { Auto }
public partial class RenderPropsBase {
	public dynamic CompactRendering { get; set; }
	public dynamic JavaScriptFileName { get; set; }
	public dynamic JavaScriptFileNameCommon { get; set; }
	public dynamic Name { get; set; }
	public dynamic UniqueID { get; set; }
	public dynamic ViewState { get; set; }
}
public partial class RendererBase {
	public dynamic WriteFont(params object[] a) { return null; }
	public dynamic iw(params object[] a) { return null; }
	public dynamic newLine { get; set; }
	public dynamic w(params object[] a) { return null; }
}
}
namespace Infragistics.WebUI.WebDropDown {
using Infragistics.WebUI.Design; using Infragistics.WebUI.Shared; using Infragistics.WebUI.WebDropDown; using System; using System.ComponentModel; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.WebControls;
partial class RenderPropsBase {
	public virtual object SaveViewState() { return default; }
	public virtual void LoadViewState(object savedState) { }
	public virtual void TrackViewState() { }
} }
namespace Infragistics.WebUI.WebDropDown {
using Infragistics.WebUI.Design; using Infragistics.WebUI.Shared; using Infragistics.WebUI.WebDropDown; using System.Drawing; using System.Text; using System.Web; using System.Web.UI; using System.Web.UI.WebControls;
partial class RendererBase {
	public virtual void VisitObjects( HtmlTextWriter o ) { }
} }
namespace Infragistics.WebUI.WebSchedule {
public partial class WebCalendar {
	public dynamic GetBag(params object[] a) { return null; }
}
public partial class WebDateChooser {
	public dynamic EnableViewState { get; set; }
	public dynamic IsDesign { get; set; }
}
}
namespace System.Web.UI.WebControls {
public partial class Overflow {
	public static dynamic NotSet { get; set; }
}
}
