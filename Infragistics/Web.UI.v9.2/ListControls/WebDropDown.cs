using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.IO;

namespace Infragistics.Web.UI.ListControls
{
    /// <summary>
    /// The WebDropDown control is a drop-down implementation that allows you to select from 
    /// multiple choices. It can be used in two modes. The DropDown mode shows closed by default and the 
    /// user sees the selected item. When a user clicks on the control the items are displayed in the popup.
    /// The List mode is always open and the user can see all of the items in the list.
    /// </summary>    
    [ParseChildren(true)]    
    [LicenseProvider(typeof(UltraLicenseProvider)), UltraLicense("WebDropDown")]       
    [ValidationProperty("CurrentValue")]
    [DefaultEvent("SelectionChanged")]
    [PersistChildren(false)]
    [Designer("Infragistics.Web.UI.Design.DropDownDesigner,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
    [ToolboxData("<{0}:WebDropDown runat=\"server\" Width=\"200px\"></{0}:WebDropDown>")]
    public class WebDropDown : ListControl{

        #region Constants for multi-author files
        internal const string MultiSelectDelimiter = ",";
        internal const string QueryType = "startsWith";
        internal const Int32 ResultSize = 0;
        internal const Int32 DropDownContainerMaxHeightDEF = 0;
        internal const string DefaultValue = null;
        internal const Int32 DefaultOffsetX = 0;
        internal const Int32 DefaultOffsetY = 0;
        internal const Int32 DefaultPageSize = 20;
        internal const Int32 ContainerWidth = 0;
        internal const Int32 ContainerHeight = 200;
        internal const Int32 DefaultSelectedItemIndex = -1;
        #endregion

        #region Constants
        internal const string OLDEXPRESSION = "DD_OLDEXPR";

        internal const string DropDownButtonImageUrl = "igdd_DropDownButton.png";
        internal const string DropDownButtonHoverImageUrl = "igdd_DropDownButtonHover.png";
        internal const string DropDownButtonPressedImageUrl = "igdd_DropDownButtonPressed.png";
        internal const string DropDownButtonDisabledImageUrl = "igdd_DropDownButtonDisabled.png";

        internal const string ServerEvent_ValueChanged = "ValueChanged";
        internal const string ServerEvent_SelectionChanged = "SelectionChanged";
        internal const string ServerEvent_ItemsRequested = "ItemsRequested";
        internal const string ServerEvent_ItemBound = "ItemBound";
        internal const string ServerEvent_ItemAdded = "ItemAdded";
        internal const string ServerEvent_ItemRemoved = "ItemRemoved";
        internal const string ServerEvent_ItemInserted = "ItemInserted";
        #endregion

        #region Member Variables
        private DropDownItem _selectedItem;
        private DropDownItemCollection _items;        
        private DropDownCaptionArea _headerTemplate;
        private DropDownCaptionArea _footerTemplate;
        private DropDownCaptionArea _loadingMessageTemplate;
        private PagerSettings _pagerSettings;
        private string cachedSelectedValue;
        private DropDownAutoPostBackFlags _autoPostBackFlags;      
        private DisabledImageButton _dropDownButton;
        private DropDownValueDisplay _dropDownValueDisplay;
        private DropDownDisplayMode _displayMode;        
        private bool _isUserSet;
        private bool _isLoadOnDemand;
        private bool _isPagingRequest;
        private object[] _controlState;

        private string _displayTextFieldKey = "dd_displayTextField";
        private string _displayValueFieldKey = "dd_displayValueField";
        private string _rightToLeftSupport = "dd_rightToLeft";        
        private string _showDropDownButton = "dd_showDropDownButton";
        private string _lastPageIndex = "dd_lastPageIndex";        

        #endregion

        #region Constructor
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WebDropDown"/> class.
        /// </summary>
        public WebDropDown()
        {
            _headerTemplate = new DropDownCaptionArea();
            _footerTemplate = new DropDownCaptionArea();
            _loadingMessageTemplate = new DropDownCaptionArea();

        }
        #endregion

        #region Protected/Internal Properties

	    /// <summary>
	    /// Returns a <see cref="RunBot"/> instance.
	    /// </summary>
		/// <returns>A <see cref="DropDownBot"/> instance.</returns>
	    protected override RunBot CreateRunBot()
	    {
		    return new DropDownBot(this);
	    }

        /// <summary>
        /// Gets the ValueDisplay object.        
        /// </summary>
        protected DropDownValueDisplay ValueDisplay 
        {
            get
            {
                return _dropDownValueDisplay;
            }
        }
        #endregion
        #region Public Properties

        /// <summary>
		/// Specifies auto postback options for the WebDropDown.
		/// </summary>
        /// 
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("LD_DD_P_AutoPostBackFlags")]
		public DropDownAutoPostBackFlags AutoPostBackFlags 
        {
            get
            {
                if (_autoPostBackFlags == null)
                {
                    // The flags object is created on first access, and it tracks view state only
                    // if the control was already tracking when it was created.
                    _autoPostBackFlags = new DropDownAutoPostBackFlags(IsTrackingViewState);
                }

                return _autoPostBackFlags;
            }
        }

        /// <summary>
        /// Determines whether or not the drop down should use right-to-left text flow and be aligned on the right-hand side of the text field.
        /// </summary>        
        [LocalizedDescription("LD_DD_P_EnableRightToLeftSupport")]       
        [DefaultValue(false)]
        public bool EnableRightToLeftSupport 
        {
            get
            {
                return RunBot.GetValue(_rightToLeftSupport, false);
            }
            set
            {
                RunBot.SetValue(_rightToLeftSupport, (object)value);
            }
        }
        
         ///<summary>
       /// The drop down button which will open the drop down on click.
       /// </summary>
        
        [LocalizedDescription("LD_DD_P_DropDownButton")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DisabledImageButton Button
        {
            get 
            {                

                if (_dropDownButton == null)
                {
                    // The button is created lazily and shares RunBot, so its image state lives
                    // with the control's other state.
                    _dropDownButton = new DisabledImageButton(
                        this.RunBot, "ButtonImage", SR.GetString("LS_DD_DropDownButton_Alt"));

                    _dropDownButton.SetupDefaultImages(
                            DropDownButtonImageUrl, DropDownButtonHoverImageUrl, DropDownButtonPressedImageUrl);

                }

                return _dropDownButton;
            }
        }

        /// <summary>
        /// Determines whether or not the control should auto postback when its value is changed.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedDescription("LD_DD_P_AutoPostBack")]
        public bool AutoPostBack 
        {
            get
            {
                return RunBot.GetValue("DA1", false);
            }
            set
            {
                RunBot.SetValue("DA1", (object)value);
            }
        }

        /// <summary>
        /// The ID of an editor to hook up with the drop down.
        /// </summary>
        [DefaultValue(DefaultValue)]
        [LocalizedDescription("LD_DD_P_EditorID")]
        public string EditorID
        {
            get 
            {
                return RunBot.GetValue(DropDownKey.BindEditor, DefaultValue);
            }
        
            set
            {
                
                RunBot.SetValue(DropDownKey.BindEditor, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not the drop down should show the list of items or be a drop down.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DisplayMode")]
        [DefaultValue(DropDownDisplayMode.DropDown)]
        public DropDownDisplayMode DisplayMode
        {
            get
            {
                return (DropDownDisplayMode)RunBot.GetValue(DropDownKey.DisplayMode, DropDownDisplayMode.DropDown);
            }
            set
            {
                RunBot.SetValue(DropDownKey.DisplayMode, (object)value);
            }
        }

        /// <summary>
        /// The value of the text in the dropdown. This value is used to display the text
        /// in the display area of the DropDown.
        /// </summary>        
        [DefaultValue(DefaultValue)]
        [LocalizedDescription("LD_DD_P_CurrentValue")]
        public string CurrentValue
        {
            get
            {
                return RunBot.GetValue(DropDownKey.CurrentValue, DefaultValue);
            }
            set
            {
                RunBot.SetValue(DropDownKey.CurrentValue, (object)value);
            }
        }

        /// <summary>
        /// Gets or sets the selected value, which is a combination of the text field and the value field.
        /// </summary>
        [Bindable(true, BindingDirection.TwoWay)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_P_SelectedValue")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedValue
        {
            get
            {
                // With no selected index, this returns the value last cached by the setter, or an
                // empty string.
                int index = SelectedItemIndex;
				if (index >= 0 && index < Items.Count)
                {
					return Items[index].Value;
				}
			    return RunBot.GetValue("cachedSelectedValue", String.Empty);
            }
            set
            {
				// The requested value is cached before any lookup, so the getter still returns it
				// when no item matches.
				RunBot.SetValue("cachedSelectedValue", value);
				ClearSelection();

                if (value != null)
                {
                    DropDownItem item = Items.FindItemByValue(value);
                    // Disabled items are never selected by value, but their text still becomes
                    // CurrentValue below.
                    if (item != null && !item.Disabled)
                    {
                        item.Selected = true;
                    }

					// Sync the item text to the CurrentValue to fix round trip issue
                    if (value != String.Empty && item != null)
                    {
                        CurrentValue = item.Text;
                    }
                }

                cachedSelectedValue = value;
            }
        }

        /// <summary>
        /// Determines the selected item index.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_DD_P_SelectedItemIndex")]        
        [Browsable(false)]
        [DefaultValue(DefaultSelectedItemIndex)]
        public int SelectedItemIndex
        {
            // In multi-select mode this is always -1, even when items are selected.
            get
            {
                // There's no single selected item when
                // EnableMultipleSelection=true
                //
                if (this.EnableMultipleSelection)
                    return -1;

                int index;
                // An item's Selected flag takes precedence over the stored index. The stored index
                // is returned as is, even if it lies beyond Items.Count.
                for (index = 0; index < Items.Count; index++)
                {
                    if (Items[index].Selected)
                    {
                        return index;
                    }
                }

                int selectedIndex = RunBot.GetValue(DropDownKey.SelectedIndex, DefaultSelectedItemIndex);
                if (selectedIndex != DefaultSelectedItemIndex)                    
                {
                    return selectedIndex;
                }                
                
                return DefaultSelectedItemIndex;
                
            }
            set
            {
                // This flag makes DataBind reapply the stored index after rebinding.
                _isUserSet = true;
                // The index is stored even when it is out of range, so it can be applied once
                // enough items are bound.
                RunBot.SetValue(DropDownKey.SelectedIndex, (object)value);

                // Any in-range value or -1 clears the current selection. A negative value other
                // than -1 also clears it without selecting anything.
                if ((Items.Count != 0 && value < Items.Count) || value == DefaultSelectedItemIndex)
                {
                    ClearSelection();

                    if (value >= 0)
                    {
                        Items[value].Selected = true;
                        CurrentValue = Items[value].Text;
                    }
                }
            }
        }

        /// <summary>
        /// Determines the active item in the drop down.
        /// </summary>
        [LocalizedDescription("LD_DD_P_ActiveItemIndex")]        
        [DefaultValue(DefaultSelectedItemIndex)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int ActiveItemIndex
        {
            get
            {                
                return RunBot.GetValue(DropDownKey.ActiveItemIndex, -1);
            }
            set
            {                
                RunBot.SetValue(DropDownKey.ActiveItemIndex, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not the control should display the drop down button when being rendered.
        /// </summary>
        /// <remarks>This is an internal property.</remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_ShowDropDownButton")]
        [Browsable(false)]
        internal bool ShowDropDownButton 
        {
            get
            {
                return RunBot.GetValue(DropDownKey.ShowDropDownButton, true);
            }
            set
            {
                RunBot.SetValue(DropDownKey.ShowDropDownButton, (object)value);
            }
        }

        /// <summary>
        /// Determines how tall the drop down container can be.
        /// </summary>
        [DefaultValue(typeof(Unit), "0")]
        [LocalizedDescription("LD_DD_P_DropDownContainerMaxHeight")]
        public Unit DropDownContainerMaxHeight
        {
            get
            {
                return (Unit)RunBot.GetValue(DropDownKey.DropDownContainerMaxHeight, DropDownContainerMaxHeightDEF);
            }
            set
            {
                // Only the numeric part is stored. The getter rebuilds a Unit from that integer,
                // so the original unit type is not preserved.
                RunBot.SetValue(DropDownKey.DropDownContainerMaxHeight, (object)(int)value.Value);
            }
        }

        /// <summary>
        /// Determines the X axis offset of the drop down.
        /// </summary>
        [DefaultValue(DefaultOffsetX)]
        [LocalizedDescription("LD_DD_P_DropDownOffsetX")]
        public int DropDownOffsetX
        {
            get
            {
                return RunBot.GetValue(DropDownKey.OffsetX, DefaultOffsetX);
            }
            set
            {
                RunBot.SetValue(DropDownKey.OffsetX, (object)value);
            }
        }

        /// <summary>
        /// Determines the Y axis offset of the drop down.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownOffsetY")]
        [DefaultValue(DefaultOffsetY)]
        public int DropDownOffsetY
        {
            get
            {
                return RunBot.GetValue(DropDownKey.OffsetY, DefaultOffsetY);               
            }
            set
            {
                RunBot.SetValue(DropDownKey.OffsetY, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not the drop down has paging.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedDescription("LD_DD_P_EnablePaging")]
        public bool EnablePaging
        {
            get
            {
                return RunBot.GetValue(DropDownKey.Paging, false);
            }
            set
            {
                RunBot.SetValue(DropDownKey.Paging, (object)value);
            }
        }

        /// <summary>
        /// The pager settings of the control.
        /// </summary>        
        [LocalizedDescription("LD_DD_P_PagerSettings")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]        
        public PagerSettings PagerSettings
        {
            get
            {
                if (_pagerSettings == null)
                {
                    _pagerSettings = new PagerSettings(this);
                }

                return _pagerSettings;
            }
        }

        /// <summary>
        /// The background color of the container of the drop down.
        /// </summary>
        [Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        public override System.Drawing.Color BackColor 
        {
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
        /// The text color of the container of the items of the drop down.
        /// </summary>
        [Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        public override System.Drawing.Color ForeColor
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
        /// The border color of the drop down.
        /// </summary>
        [Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]        
        [NotifyParentProperty(true)]
        public override System.Drawing.Color BorderColor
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
        /// The border width of the drop down.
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
        /// The border style of the drop down.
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
        /// Determines the number of items displayed in the drop down if paging is enabled.
        /// </summary>        
        [LocalizedDescription("LD_DD_P_PageSize")]
        [DefaultValue(DefaultPageSize)]
        public int PageSize
        {
            get
            {
                return RunBot.GetValue(DropDownKey.PageSize, DefaultPageSize);
            }
            set
            {
                // A negative page size is replaced by the default of 20 rather than rejected.
                if (value < 0)
                {
                    RunBot.SetValue(DropDownKey.PageSize, (object)DefaultPageSize);
                    return;
                }

                RunBot.SetValue(DropDownKey.PageSize, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not the drop down allows multiple item selection, postbacks on change, and custom value.
        /// For client multiple selection, set EnableMultipleSelection to true, EnableCustomSelection to false, and AutoPostBack to false.
        /// For client multiple selection with custom values, set EnableMultipleSelection to true, EnableCustomSelection to true, and AutoPostBack to false.
        /// For server side multiple selection, set EnableMultipleSelection to true and AutoPostBack to true. EnableCustomSelection does not matter.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableMultipleSelection")]
        [DefaultValue(false)]
        public bool EnableMultipleSelection
        {
            get
            {
                return RunBot.GetValue(DropDownKey.MultiSelect, false);
            }
            set
            {
                RunBot.SetValue(DropDownKey.MultiSelect, (object)value);
            }
        }

        /// <summary>
        /// Determines the multiple selection type.
        /// </summary>        
        [DefaultValue(DropDownMultipleSelectionType.Checkbox)]
        [LocalizedDescription("LD_DD_P_MultipleSelectionType")]
        public DropDownMultipleSelectionType MultipleSelectionType 
        {
            get
            {
                return (DropDownMultipleSelectionType)RunBot.GetValue(DropDownKey.MultipleSelectionType, DropDownMultipleSelectionType.Checkbox);                
            }
            set
            {
                RunBot.SetValue(DropDownKey.MultipleSelectionType, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not the multiple select drop down closes on multiple select.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableClosingDropDownOnSelect")]
        [DefaultValue(true)]
        public bool EnableClosingDropDownOnSelect 
        {
            get
            {
                return RunBot.GetValue(DropDownKey.ClosingDropDown, true);
            }
            set
            {
                RunBot.SetValue(DropDownKey.ClosingDropDown, (object)value);
            }
        }

        /// <summary>
        /// Publically accessible property for obtaining / setting the selected item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]        
        [Browsable(false)]
        [LocalizedDescription("LD_DD_P_SelectedItem")]
        public DropDownItem SelectedItem
        {
            get
            {
                //Need to make sure the SelectedItemIndex is a valid index. This can be -1
                //when we are using the older funcitonality SelectedValue or CurrentValue only.
                _selectedItem = (SelectedItemIndex >= 0 && SelectedItemIndex < Items.Count) ?
                    Items[SelectedItemIndex] : null;

                if (this.EnableMultipleSelection)
                {
                    return null;
                }

                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
            }
        }

        /// <summary>
        /// Gets the selected items when in multi-select mode.
        /// </summary>        
        [LocalizedDescription("LD_DD_P_SelectedItems")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DropDownItem> SelectedItems
        {
            get
            {
                List<DropDownItem> items = new List<DropDownItem>();

                foreach (DropDownItem item in Items)
                {
                    if (item.Selected) items.Add(item);
                }
                return items;
            }
        }      

        /// <summary>
        /// Gets the Items of the drop down.
        /// </summary>        
        [LocalizedDescription("LD_DD_P_Items")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PersistenceMode(PersistenceMode.InnerProperty)]        
        public DropDownItemCollection Items
        {
            get
            {
                return base.Items as DropDownItemCollection;
            }
        }
        
        /// <summary>
        /// The delimiter to use when using multiple select. For example if you have items that
        /// should be text "item" value "value" and text "item1" value "value1" and the delimiter is ","
        /// then the current value will be "|value|,|value1|".
        /// </summary>        
        [LocalizedDescription("LD_DD_P_MultiSelectValueDelimiter")]
        [DefaultValue(MultiSelectDelimiter)]
        public string MultiSelectValueDelimiter 
        {
            get
            {
                return RunBot.GetValue(DropDownKey.MultiSelectValueDelimiter, MultiSelectDelimiter);
            }
            set
            {
                RunBot.SetValue(DropDownKey.MultiSelectValueDelimiter, (object)value);
            }
        }

        /// <summary>
        /// Determines if custom values should be persisted on the client side. For example
        /// with AutoComplete enabled if a user selects a value that is not a default state name,
        /// that will be added to a child items collection and re-added to the drop down if this
        /// property is true.
        /// </summary>
        [LocalizedDescription("LD_DD_P_PersistCustomValues")]
        [DefaultValue(false)]
        public new bool EnablePersistingCustomValues 
        {
            get
            {
                return RunBot.GetValue(DropDownKey.PersistCustomValues, false);
            }
            set
            {
                RunBot.SetValue(DropDownKey.PersistCustomValues, (object)value);
            }
        }

        /// <summary>
        /// Gets or sets whether value display is simple(single select) or complex(multi-select)
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(DropDownValueDisplayType.Simple)]
        [Browsable(false)]
        [LocalizedDescription("LD_DD_P_ValueDisplayType")]
        public DropDownValueDisplayType ValueDisplayType
        {
            get
            {
                return (DropDownValueDisplayType)RunBot.GetValue(DropDownKey.ValueDisplayType, DropDownValueDisplayType.Simple);
            }
            set
            {
                RunBot.SetValue(DropDownKey.ValueDisplayType, (object)value);
            }
        }
        

        /// <summary>
        /// Determines if the user is able to type in a custom value rather than a value in the auto complete list.
        /// This is set to true by default.        
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableCustomValueSelection")]
        public bool EnableCustomValueSelection
        {
            get
            {
                return RunBot.GetValue(DropDownKey.CustomValue, true);
            }
            set
            {
                RunBot.SetValue(DropDownKey.CustomValue, (object)value);
            }
        }

        /// <summary>
        /// Determines if the type ahead auto complete feature is enabled.
        /// </summary>
        [DefaultValue(AutoFiltering.Off)]
        [LocalizedDescription("LD_DD_P_EnableAutoFiltering")]
        public AutoFiltering EnableAutoFiltering
        {
            get
            {
                return (AutoFiltering)RunBot.GetValue(DropDownKey.AutoFiltering, AutoFiltering.Off);
            }
            set
            {
                RunBot.SetValue(DropDownKey.AutoFiltering, (object)value);
            }
        }

        /// <summary>
        /// Gets or sets whether or not auto select should occur when and autoitem is match.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_AutoSelectOnMatch")]        
        public bool AutoSelectOnMatch 
        {
            get
            {
                return (bool)RunBot.GetValue(DropDownKey.AutoSelectOnMatch, true);
            }
            set
            {
                RunBot.SetValue(DropDownKey.AutoSelectOnMatch, value);
            }
        }

        /// <summary>
        /// The query type for the auto complete type ahead based on the value entered in the text box.
        /// </summary>
        [LocalizedDescription("LD_DD_P_AutoFilterQueryType")]
        [DefaultValue(AutoFilterQueryTypes.StartsWith)]
        public AutoFilterQueryTypes AutoFilterQueryType
        {
            get
            {
                return (AutoFilterQueryTypes)RunBot.GetValue(DropDownKey.AutoFilterQueryType, AutoFilterQueryTypes.StartsWith);
            }
            set
            {
                RunBot.SetValue(DropDownKey.AutoFilterQueryType, (object)value);
            }
        }

        /// <summary>
        /// The result size of the auto complete filtering.
        /// </summary>
        [DefaultValue(ResultSize)]
        [LocalizedDescription("LD_DD_P_AutoFilterResultSize")]
        public int AutoFilterResultSize
        {
            get
            {
                return RunBot.GetValue(DropDownKey.AutoFilterResultSize, ResultSize);
            }
            set
            {
                // A negative result size is stored as 0 rather than rejected.
                if (value < 0)
                {
                    RunBot.SetValue(DropDownKey.AutoFilterResultSize, (object)ResultSize);
                    return;
                }

                RunBot.SetValue(DropDownKey.AutoFilterResultSize, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not custom values are enabled. This is essentially the text field representation
        /// of the API enabled feature CustomValue.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableCustomValues")]
        public bool EnableCustomValues
        {
            get
            {
                return RunBot.GetValue(DropDownKey.EnableCustomValues, true);
            }
            set
            {
                RunBot.SetValue(DropDownKey.EnableCustomValues, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not matched text is highlighted in the drop down list when
        /// auto complete is enabled.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableMarkingMatchedText")]
        [DefaultValue(false)]
        public bool EnableMarkingMatchedText
        {
            get
            {
                return RunBot.GetValue(DropDownKey.MarkingMatchedText, false);
            }
            set
            {
                RunBot.SetValue(DropDownKey.MarkingMatchedText, (object)value);
            }
        }

        /// <summary>
        /// Enables caching for the values in the drop down list. Setting this property to true would force the client
        /// to keep the values populated in drop down to keep the ones that were previously looked up, rather than making callbacks
        /// to the server side again to request certain auto filter data that was already loaded.
        /// </summary>
        [DefaultValue(false)]
        [LocalizedDescription("LD_DD_P_EnableCachingOnClient")]
        public bool EnableCachingOnClient
        {
            get
            {
                return RunBot.GetValue(DropDownKey.EnableCachingOnClient, false);
            }
            set
            {
                RunBot.SetValue(DropDownKey.EnableCachingOnClient, (object)value);
            }
        }

        /// <summary>
        /// Determines the time interval for the auto complete filtering. By default this is 0.2 seconds.
        /// </summary>
        [DefaultValue(ContainerHeight)]
        [LocalizedDescription("LD_DD_P_AutoFilterTimeoutMs")]
        public int AutoFilterTimeoutMs
        {
            get
            {
                return RunBot.GetValue(DropDownKey.AutoFilterTimeoutMs, ContainerHeight);
            }
            set
            {
                RunBot.SetValue(DropDownKey.AutoFilterTimeoutMs, (object)value);
            }
        }

        /// <summary>
        /// Determines the sort order type for the auto complete filtering.
        /// </summary>
        [LocalizedDescription("LD_DD_P_AutoFilterSortOrder")]
        [DefaultValue(DropDownAutoFilterSortOrder.None)]
        public DropDownAutoFilterSortOrder AutoFilterSortOrder
        {
            get
            {
                return (DropDownAutoFilterSortOrder)RunBot.GetValue(
                    DropDownKey.AutoFilterSortOrder, DropDownAutoFilterSortOrder.None);
            }
            set
            {
                RunBot.SetValue(DropDownKey.AutoFilterSortOrder, (object)value);
            }
        }

        /// <summary>
        /// Determines if the first match of the text in the drop down list should be completed in the
        /// current value text box.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableAutoCompleteFirstMatch")]
        public bool EnableAutoCompleteFirstMatch 
        {
            get
            {
                return RunBot.GetValue(DropDownKey.EnableAutoCompleteFirstMatch, true);
            }
            set
            {
                RunBot.SetValue(DropDownKey.EnableAutoCompleteFirstMatch, (object)value);
            }
        }

        /// <summary>
        /// Determines if load on demand paging is enabled.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableLoadOnDemand")]
        [DefaultValue(false)]
        public bool EnableLoadOnDemand
        {
            get
            {
                return RunBot.GetValue(DropDownKey.LoadOnDemand, false);
            }
            set
            {
                RunBot.SetValue(DropDownKey.LoadOnDemand, (object)value);
            }
        }

        /// <summary>
        /// Determines the text displayed in the items area when the drop down is displaying items.
        /// </summary>
        [DefaultValue(DefaultValue)]
        [LocalizedDescription("LD_DD_P_LoadingItemsMessageText")]
        public string LoadingItemsMessageText
        {
            get
            {
                return RunBot.GetValue(DropDownKey.LoadingItemsMessageText, DefaultValue);
            }
            set
            {
                RunBot.SetValue(DropDownKey.LoadingItemsMessageText, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not the drop down list should close when it loses focus.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableClosingDropDownOnBlur")]
        [DefaultValue(true)]
        public bool EnableClosingDropDownOnBlur 
        {
            get
            {
                return RunBot.GetValue(DropDownKey.ClosingDropDownOnBlur, true);
            }
            set
            {
                RunBot.SetValue(DropDownKey.ClosingDropDownOnBlur, (object)value);
            }
        }

        /// <summary>
        /// Determines the field in the data set to use as the text field.
        /// </summary>
        [LocalizedDescription("LD_DD_P_TextField")]
        [DefaultValue("")]
        public new string TextField
        {
            get
            {
                // An explicitly stored text field takes precedence. When it is empty, the
                // binding's text field is used.
                if (RunBot.GetValue(_displayTextFieldKey, string.Empty) == string.Empty 
                    && DropDownItemBinding.TextField != string.Empty)
                {
                    return DropDownItemBinding.TextField;
                }

                return RunBot.GetValue(_displayTextFieldKey, string.Empty);
            }
            set
            {
                RunBot.SetValue(_displayTextFieldKey, (object)value);

                DropDownItemBinding.TextField = value;
            }
        }

        /// <summary>
        /// Determines the field in the data set to use as the value field.
        /// </summary>
        [LocalizedDescription("LD_DD_P_ValueField")]
        [DefaultValue("")]
        public new string ValueField 
        {
            get
            {

                if (RunBot.GetValue(_displayValueFieldKey, string.Empty) == string.Empty 
                    && DropDownItemBinding.ValueField != string.Empty)
                {
                    return DropDownItemBinding.ValueField;
                }

                return RunBot.GetValue(_displayValueFieldKey, string.Empty);
            }
            set
            {
                RunBot.SetValue(_displayValueFieldKey, (object)string.Empty);

                //the multiple select sql property is removed so we just 'forward' all these over to the default pair now.
                DropDownItemBinding.ValueField = value;
            }
        }

        /// <summary>
        /// Determines the current page of the drop down.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(0)]
        [Browsable(false)]
        [LocalizedDescription("LD_DD_P_CurrentPage")]
        public int CurrentPage
        {
            get
            {
                return RunBot.GetValue("DD0", 0);
            }
            set
            {
                RunBot.SetValue("DD0", (object)value);
            }
        }

        /// <summary>
        /// Determines the time in milliseconds that an animation should take to complete.
        /// </summary>        
        [DefaultValue(500)]
        [LocalizedDescription("LD_DD_P_DropDownAnimationsDuration")]
        public int DropDownAnimationDuration
        {
            get
            {
                return RunBot.GetValue(DropDownKey.AnimationDuration, 500);
            }
            set
            {
                RunBot.SetValue(DropDownKey.AnimationDuration, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not drop down animations are enabled.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableAnimations")]
        [DefaultValue(true)]
        public bool EnableAnimations
        {
            get
            {
                return RunBot.GetValue(DropDownKey.Animations, true);
            }
            set
            {
                RunBot.SetValue(DropDownKey.Animations, (object)value);
            }
        }

        /// <summary>
        /// Determines the animation type for any drop down animations.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownAnimationType")]
        [DefaultValue(DropDownAnimationTypes.Linear)]
        public DropDownAnimationTypes DropDownAnimationType
        {
            get
            {
                return (DropDownAnimationTypes)RunBot.GetValue(DropDownKey.AnimationType, DropDownAnimationTypes.Linear);
            }
            set
            {
                RunBot.SetValue(DropDownKey.AnimationType, (object)value);
            }
        }

        /// <summary>
        /// Determines where the drop down should be created in respect to the display area.
        /// </summary>
        [LocalizedDescription("LD_DD_P_DropDownOrientation")]
        [DefaultValue(Infragistics.Web.UI.ListControls.DropDownOrientation.BottomLeft)]
        public new DropDownOrientation DropDownOrientation 
        {
            get
            {
                return (DropDownOrientation)RunBot.GetValue(
                    DropDownKey.DropDownOrientation, Infragistics.Web.UI.ListControls.DropDownOrientation.BottomLeft);
            }
            set
            {
                RunBot.SetValue(DropDownKey.DropDownOrientation, (object)value);
            }
        }

        /// <summary>
        /// Determines if the drop down should be rendered IN the container (true) or AS the container (false).
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableDropDownAsChild")]
        public bool EnableDropDownAsChild
        {
            get
            {
                return RunBot.GetValue(DropDownKey.AsChild, true);
            }
            set
            {
                RunBot.SetValue(DropDownKey.AsChild, (object)value);
            }
        }

        /// <summary>
        /// Determines whether or not the drop down renders anchors.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_DD_P_EnableRenderingAnchors")]
        public bool EnableRenderingAnchors
        {
            get
            {
                return RunBot.GetValue("dd_renderAnchors", true);
            }
            set
            {
                RunBot.SetValue("dd_renderAnchors", (object)value);
            }
        }

        /// <summary>
        /// Determines the width of the drop down list.
        /// </summary>
        [DefaultValue(typeof(Unit), "0")]
        [LocalizedDescription("LD_DD_P_DropDownContainerWidth")]
        public Unit DropDownContainerWidth 
        {
            get
            {
                return (Unit)RunBot.GetValue(DropDownKey.DropDownContainerWidth, ContainerWidth);
            }
            set
            {
                // Only the numeric part is stored, as with DropDownContainerMaxHeight.
                RunBot.SetValue(DropDownKey.DropDownContainerWidth, (object)(int)value.Value);
            }
        }

        /// <summary>
        /// Determines the height of the drop down list.
        /// </summary>
        [DefaultValue(typeof(Unit), "200")]
        [LocalizedDescription("LD_DD_P_DropDownContainerHeight")]
        public Unit DropDownContainerHeight
        {
            get
            {
                return (Unit)RunBot.GetValue(DropDownKey.DropDownContainerHeight, ContainerHeight);
            }
            set
            {
                // Only the numeric part is stored, as with DropDownContainerMaxHeight.
                RunBot.SetValue(DropDownKey.DropDownContainerHeight, (object)(int)value.Value);
            }
        }

        /// <summary>
        /// Determines whether or not auto complete filtering should be case sensitive.
        /// </summary>
        [LocalizedDescription("LD_DD_P_EnableCaseSensitivity")]
        [DefaultValue(false)]
        public bool EnableCaseSensitivity
        {
            get
            {
                return RunBot.GetValue(DropDownKey.CaseSensitivity, false);
            }
            set
            {
                RunBot.SetValue(DropDownKey.CaseSensitivity, (object)value);
            }
        }

        /// <summary>
        /// Sets the state of the drop down to enabled or disabled.
        /// </summary>
        [Themeable(false)]
        [LocalizedDescription("LD_DD_P_Enabled")]
        [Bindable(true)]
        [DefaultValue(true)]
        public override bool Enabled
        {
            get
            {
                return RunBot.GetValue(DropDownKey.Enabled, true);                
            }
            set
            {
                // The value is written to both the base control and RunBot. The getter reads only
                // the RunBot copy.
                base.Enabled = value;
                RunBot.SetValue(DropDownKey.Enabled, value);
            }
        }


        /// <summary>
        /// When the control does a callback, gets or sets the properties of the loading indicator displayed for 
        /// content that loads asynchronously.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_DD_P_AjaxIndicator")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AjaxIndicator AjaxIndicator 
        {
            get
            {
                return RunBot.AjaxIndicator;
            }
        }

        /// <summary>
        /// Determines whether the AjaxIndicator property should be persisted.
        /// </summary>
        /// <returns>
        /// True if the AjaxIndicator should be persisted; false otherwise.
        /// </returns>
        protected bool ShouldSerializeAjaxIndicator() 
        {            
            return !this.AjaxIndicator.IsEmpty;
        }
        
        /// <summary>
        /// Resets the ajax indicator properties.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetAjaxIndicator() 
        {
            this.AjaxIndicator.Reset();
        }
        #endregion
        #region Templates
        
        /// <summary>
        /// The header template of the drop down.
        /// </summary>
        [LocalizedDescription("LD_DD_P_HeaderTemplate")]
        [TemplateContainer(typeof(TemplateContainer))]
        [BindableAttribute(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]        
        public virtual ITemplate HeaderTemplate
        {
            get
            {
                return _headerTemplate.Template;
            }
            set 
            {
                _headerTemplate.Template = value;
                // Assigning a template instantiates it at once into its caption area.
                RunBot.InstantiateTemplate(_headerTemplate, _headerTemplate.Template);
            }
        }

        /// <summary>
        /// The footer template of the drop down.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_DD_P_FooterTemplate")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(TemplateContainer))]
        [BindableAttribute(false)]
        [Browsable(false)]
        public virtual ITemplate FooterTemplate
        {
            get
            {
                return _footerTemplate.Template;
            }
            set 
            {
                _footerTemplate.Template = value;
                RunBot.InstantiateTemplate(_footerTemplate, _footerTemplate.Template);
            }
        }

        /// <summary>
        /// The load on demand paging message template of the drop down.
        /// </summary>
        [BindableAttribute(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_DD_P_LoadingItemsMessageTemplate")]
        [TemplateContainer(typeof(TemplateContainer))]
        [Browsable(false)]
        public virtual ITemplate LoadingItemsMessageTemplate
        {
            get
            {
                return _loadingMessageTemplate.Template;
            }
            set 
            {
                _loadingMessageTemplate.Template = value;
                RunBot.InstantiateTemplate(_loadingMessageTemplate, _loadingMessageTemplate.Template);
            }
        }

        /// <summary>
        /// Gets the header template object. This is marked as an internal property.        
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DropDownCaptionArea HeaderTemplateObject
        {
            get
            {
                return _headerTemplate;
            }
            set
            {
                _headerTemplate = value;
            }
        }

        /// <summary>
        /// Gets the footer template object. This is marked as an internal property.        
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DropDownCaptionArea FooterTemplateObject
        {
            get
            {
                return _footerTemplate;
            }
            set
            {
                _footerTemplate = value;
            }
        }

        /// <summary>
        /// Gets the load on demand paging message object. This is marked as an internal property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DropDownCaptionArea LoadingItemsMessageTemplateObject
        {
            get
            {
                return _loadingMessageTemplate;
            }
            set
            {
                _loadingMessageTemplate = value;
            }
        }
        #endregion
        
        #region Overridden Properties     
       
        /// <summary>
        /// Gets the binding for the items collection (used only when the items collection is bound declaratively).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_DD_P_DropDownItemBinding")]
        [LocalizedCategory("LC_Data")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public DropDownItemBinding DropDownItemBinding
        {
            get
            {
                return ItemBinding as DropDownItemBinding;
            }
        }

        /// <summary>
        /// Call the OnItemBound method to fire the item bound event.
        /// </summary>
        /// <param name="args"></param>
        internal void CallOnItemBound(DropDownItemBoundEventArgs args) 
        {
            this.OnItemBound(args);
        }

        #endregion

        #region Abstract Class Methods

        /// <summary>
        /// The client events of the drop down.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedDescription("LD_DD_P_ClientEvents")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("LC_Behavior")]        
        public DropDownClientEvents ClientEvents 
        {
            get
            {
                return (DropDownClientEvents)(GetClientEventsObject());
            }
        }

        /// <summary>
        /// Creates a new <see cref="ClientEventsBase"/> object for the control.
        /// </summary>
        protected override ClientEventsBase CreateClientEvents()
        {
            return new DropDownClientEvents(this, this.IsTrackingViewState);
        }

        /// <summary>
        /// Returns a <see cref="RendererBase"/> instance.
        /// </summary>
        /// <returns>A <see cref="DropDownRenderer"/> instance.</returns>
        protected override RendererBase CreateRenderer()
        {
            return new DropDownRenderer();
        }

        /// <summary>
        /// Returns a <see cref="EventHandlerList"/> instance.
        /// </summary>
        protected internal virtual EventHandlerList DropDownEvents 
        {
            get
            {
                return this.Events;
            }
        }

        #endregion
        #region EnsureChildControls override
        #region OnInit override
        /// <summary>
        /// Called when init is called.
        /// </summary>        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Without this registration ASP.NET never calls SaveControlState or LoadControlState,
            // so CurrentValue and CurrentPage would not survive a postback.
            this.Page.RegisterRequiresControlState(this);            
        }
        #endregion

        #region DataBind override
        /// <summary>
        /// Binds the items to the data source, applying the auto filtering, sorting and paging settings.
        /// </summary>        
        public override void DataBind()
        {
            // OnDataBinding fires even when there is no data source, and in that case the method
            // returns before the items are touched.
            this.OnDataBinding(EventArgs.Empty);

            if (this.DataSource == null && this.DataSourceID.Length == 0)
            {
                return;
            }

			// Clear out the Items collection so dups won't accrue
            Items.Clear();

            DataSourceObjectView datasource = this.GetDataView();

            if (datasource == null)
            {
                return;
            }

            // Every bind starts the row window at 0. The paging window is then applied relative to
            // that start.
            datasource.OwnerDataSource.StartRowIndex = 0;

            bool shouldRebind = false;

            // An "itemsRequested" callback in the queue means its handler will supply the
            // filtering, so the automatic row filter is left off.
            foreach(Pair p in RunBot.EventList)
            {
                if ((p.First is string) && ((string)p.First) == "itemsRequested")
                {
                    shouldRebind = true;
                    break;
                }
            }

            if (!shouldRebind && this.EnableAutoFiltering != AutoFiltering.Off)
    		{
                // The text-field row filter is built only when nothing else filters: no pending
                // items request, auto filtering on, and no ItemsRequested handler attached.
                if (DropDownEvents[ServerEvent_ItemsRequested] == null)
                {
                    string rowFilter = this.GetFilterRuleString(this.TextField, this.PreviousFilterValue);
                    base.GetDataView().OwnerDataSource.RowFilter = rowFilter;
                }
	        }	
            
            // If the control is paged, we need to adjust the Data Source 
			// StartRowIndex and MaximumRows properties to return the
            // correct records.
            if (this.EnablePaging  || this.EnableLoadOnDemand)
            {
                // MaximumRows is reset so that DataBinding recomputes the window from scratch for
                // the current page.
                datasource.OwnerDataSource.MaximumRows = 0;
                this.DataBinding(this, new EventArgs());
            }

            if (this.AutoFilterSortOrder != DropDownAutoFilterSortOrder.None)
            {
                // Sort is applied only when an order is chosen. With None the data source's own
                // order is kept.
                base.GetDataView().OwnerDataSource.Sort = this.Sort;
            }

            // Invoke base method -> called when the control is bound to data.
            base.DataBind();

            // Completing the first match runs only on postbacks and callbacks, and never for pager
            // navigation requests.
            if (this.EnableAutoCompleteFirstMatch && this.Page != null)
            {
                if (this.Page.IsPostBack || this.Page.IsCallback)
                {
                    if (!this._isPagingRequest)
                    {
                        AutoCompleteFirstMatch();
                        this._isPagingRequest = false;
                    }
                }
            }

            if (_isLoadOnDemand == false)
            {
                _isLoadOnDemand = false;

                ActiveItemIndex = -1;
                int selectedIndex = RunBot.GetValue(DropDownKey.SelectedIndex, -1);

                // A stored selected index is reapplied to the freshly bound items only if it was
                // set through the SelectedItemIndex setter. Otherwise it is reset to -1.
                if (selectedIndex != -1 && _isUserSet)
                {
                    SelectedItemIndex = selectedIndex;
                }
                else
                {
                    RunBot.SetValue(DropDownKey.SelectedIndex, -1);
                }
            }
        }
        #endregion

        #region CalculatePageCount
        /// <summary>
        /// Gets the total number of pages.
        /// </summary>
        [LocalizedDescription("LD_DD_P_PageCount")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int PageCount 
        {
            get
            {
                return CalculatePageCount();
            }
        }

        /// <summary>
        /// Determines the page index of the last page.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_DD_P_LastPageIndex")]
        public int LastPageIndex 
        {
            get
            {
                return RunBot.GetValue(DropDownKey.LastPageIndex, -1);
            }
            set
            {
                RunBot.SetValue(DropDownKey.LastPageIndex, (object)value);
            }
        }

        /// <summary>
        /// Gets or sets the previous filter value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal string PreviousFilterValue
        {
            get
            {
                return RunBot.GetValue("dd_pfv", "");
            }
            set
            {
                RunBot.SetValue("dd_pfv", (object)value);
            }
        }

        /// <summary>
        /// Gets or sets the previous filter expression.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        internal string OldFilterExpression
        {
            get
            {
                return RunBot.GetValue(OLDEXPRESSION, "");
            }
            set
            {
                RunBot.SetValue(OLDEXPRESSION, (object)value);
            }
        }

        /// <summary>
        /// Determines whether the multiple selection event should be fired.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [LocalizedDescription("LD_DD_P_ShouldFireMultipleSelect")]
        internal bool ShouldFireMultipleSelect
        {
            get
            {
                return RunBot.GetValue(DropDownKey.ShouldFireMultipleSelect, false);
            }
            set
            {
                RunBot.SetValue(DropDownKey.ShouldFireMultipleSelect, (object)value);
            }
        }

        /// <summary>
        /// Gets the total number of pages.
        /// </summary>
        /// <returns></returns>
        private int CalculatePageCount()
        {
            // The designer shows a fixed number of pages because no real data is available at
            // design time.
            if (RunBot.DesignMode)
            {
                
                return 5;
            }

            // A page size of 0 yields 0 pages, which also avoids dividing by zero below.
            if (PageSize == 0)
            {
                return 0;
            }

            DataSourceObjectView dataSourceView = GetDataView();
            if (dataSourceView == null || dataSourceView.DataAdapter == null)
            {
                return 0;
            }

            int recordCount = dataSourceView.DataAdapter.GetRecordCount();            

            if (recordCount < 0)
            {
                return 0;
            }

            // This rounds up. For example, 45 records at 20 per page gives 2 full pages plus a
            // remainder of 5, so 3 pages with LastPageIndex 2. Zero records still counts as 1
            // page.
            int pageCount = recordCount / PageSize;
            if (pageCount <= 0 || recordCount % PageSize > 0)
            {
                pageCount++;
            }

            // Reading PageCount therefore has a side effect: it updates LastPageIndex, which the
            // nextPage and lastPage callbacks rely on.
            LastPageIndex = pageCount-1;
            
            return pageCount;
        }
        
        #endregion        

        /// <summary>
        /// Creates the arguments for creating a select.
        /// </summary>
        /// <returns>The data source arguments for the select.</returns>
        /// <remarks>
        /// If the control is paged, this method will alter the arguments 
        /// needed to get the appropriate page.
        /// </remarks>
        protected override DataSourceSelectArguments CreateDataSourceSelectArguments()
        {
            DataSourceSelectArguments args = new DataSourceSelectArguments();

            // In the designer the total row count is requested instead of asking the data view for
            // its select arguments.
            if (this.DesignMode)
            {
                args.RetrieveTotalRowCount = true;                
            }
            else
            {
                DataSourceObjectView view = GetDataView();

                if (view != null)
                {
                    view.FillSelectArguments(args);
                }
            }
            
            return args;
        }

        /// <summary>
        /// See <see cref="CompositeDataBoundControl.CreateChildControls"/>.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Data is bound before the base builds the children, so the item controls exist when
            // the children are created.
            EnsureDataBound();
            base.CreateChildControls();
        }

        /// <summary>
        /// See <see cref="Control.EnsureChildControls"/>.
        /// </summary>
        protected override void EnsureChildControls() 
        {
            // Child controls are built only when there is a data source, or on a postback where
            // view state is enabled on this control and every parent.
            if (HasDataSource || (this.Page != null && this.Page.IsPostBack && EnableViewStateInternal))
            {
                base.EnsureChildControls();
            }
        }

        /// <summary>
        /// Determine whether the control has a data source.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HasDataSource 
        {
            get
            {
                return !String.IsNullOrEmpty(DataSourceID) || this.DataSource != null;
            }
        }

        private void DataBound(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This runs after DataBind has set StartRowIndex to 0 and MaximumRows to 0.
        /// </summary>
        private void DataBinding(object sender, EventArgs e)
        {
            DataSourceObject ds = base.GetDataView().OwnerDataSource;

            if (this.EnablePaging)
            {
                // With paging, the window starts at the current page. For example, page 2 at 20
                // per page starts at row 40.
                ds.StartRowIndex += this.CurrentPage * PageSize;
            }
            else
            {
                ds.StartRowIndex = 0;
            }

            int startRowIndex = ds.StartRowIndex;

            if (ds.MaximumRows > 0)
            {  
                if (CurrentPage * PageSize < (startRowIndex + ds.MaximumRows))
                    ds.MaximumRows = ((CurrentPage + 1) * PageSize) - ds.StartRowIndex;     
            }
            else if (this.EnableLoadOnDemand)
            {
                // Load on demand keeps every page loaded so far, starting from row 0. For example,
                // on page 2 at 20 per page it fetches 60 rows.
                ds.MaximumRows = (CurrentPage + 1) * PageSize;
            }
            else
            {
                // With paging, only one page of rows is fetched. For example, page 2 returns rows
                // 40 to 59.
                ds.MaximumRows = PageSize;
            }
            // This goes through PageCount, which recalculates and stores LastPageIndex itself.
            LastPageIndex = PageCount-1;
        }
        #endregion
        #region Events
        /// <summary>
        /// Fires when the value of the drop down changes.
        /// </summary>
        [LocalizedDescription("LD_DD_E_ValueChanged")]
        public event DropDownValueChangedEventHandler ValueChanged
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ValueChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ValueChanged, value);
            }
        }

        /// <summary>
        /// Fires when a selection is made in the multi-select window. This is only used when there
        /// is a multi-select custom selection (custom selection with a 'select all' type feature).
        /// </summary>
        [LocalizedDescription("LD_DD_E_SelectionChanged")]
        public event DropDownSelectionChangedEventHandler SelectionChanged
        {
            add
            {
                this.Events.AddHandler(ServerEvent_SelectionChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_SelectionChanged, value);
            }
        }

        /// <summary>
        /// Fires when an auto complete filtered item request is made.
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemsRequested")]
        public event DropDownItemsRequestedEventHandler ItemsRequested
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemsRequested, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemsRequested, value);
            }
        }

        /// <summary>
        /// Fires when an item is added client side (.Add()).
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemAdded")]
        public event DropDownItemAddedEventHandler ItemAdded
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemAdded, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemAdded, value);
            }
        }

        /// <summary>
        /// Fires when an item is removed client side (.Remove()).
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemRemoved")]
        public event DropDownItemRemovedEventHandler ItemRemoved
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemRemoved, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemRemoved, value);
            }
        }

        /// <summary>
        /// Fires when an item is inserted client side (.Insert()).
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemInserted")]
        public event DropDownItemInsertedEventHandler ItemInserted
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemInserted, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemInserted, value);
            }
        }

        /// <summary>
        /// Fires when an item is bound prior to data rendering.
        /// </summary>
        [LocalizedDescription("LD_DD_E_ItemBound")]
        public event DropDownItemBoundEventHandler ItemBound
        {
            add
            {
                this.Events.AddHandler(ServerEvent_ItemBound, value);
            }
            remove
            {
                this.Events.RemoveHandler(ServerEvent_ItemBound, value);
            }
        }

        #region Protected Event Methods

        /// <summary>
        /// The OnValueChanged event method.
        /// </summary>
        /// <param name="e">Type DropDownValueChangedEventArgs</param>
        protected internal virtual void OnValueChanged(DropDownValueChangedEventArgs e)
        {
            DropDownValueChangedEventHandler handler = 
                this.Events[ServerEvent_ValueChanged] as DropDownValueChangedEventHandler;

            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// The OnSelectionChanged event method.
        /// </summary>
        /// <param name="e">Type DropDownSelectionChangedEventArgs</param>
        protected internal virtual void OnSelectionChanged(DropDownSelectionChangedEventArgs e)
        {
            DropDownSelectionChangedEventHandler handler = 
                this.Events[ServerEvent_SelectionChanged] as DropDownSelectionChangedEventHandler;

            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// The OnItemsRequested event method.
        /// </summary>
        /// <param name="e">Type DropDownItemsRequestedEventArgs</param>
        protected internal virtual void OnItemsRequested(DropDownItemsRequestedEventArgs e)
        {
            DropDownItemsRequestedEventHandler handler = 
                this.Events[ServerEvent_ItemsRequested] as DropDownItemsRequestedEventHandler;

            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// The OnItemAdded event method.
        /// </summary>
        /// <param name="e">Type DropDownItemAddedEventArgs</param>
        protected internal virtual void OnItemAdded(DropDownItemAddedEventArgs e)
        {
            DropDownItemAddedEventHandler handler = 
                this.Events[ServerEvent_ItemAdded] as DropDownItemAddedEventHandler;

            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// The OnItemRemoved event method.
        /// </summary>
        /// <param name="e">Type DropDownItemRemovedEventArgs</param>
        protected internal virtual void OnItemRemoved(DropDownItemRemovedEventArgs e)
        {
            DropDownItemRemovedEventHandler handler = 
                this.Events[ServerEvent_ItemRemoved] as DropDownItemRemovedEventHandler;

            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// The OnItemInserted event method.
        /// </summary>
        /// <param name="e">Type DropDownItemInsertedEventArgs</param>
        protected internal virtual void OnItemInserted(DropDownItemInsertedEventArgs e)
        {
            DropDownItemInsertedEventHandler handler = 
                this.Events[ServerEvent_ItemInserted] as DropDownItemInsertedEventHandler;

            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// The OnItemBound event method.
        /// </summary>
        /// <param name="e">Type DropDownItemBoundEventArgs</param>
        protected internal virtual void OnItemBound(DropDownItemBoundEventArgs e)
        {
            DropDownItemBoundEventHandler handler = 
                this.Events[ServerEvent_ItemBound] as DropDownItemBoundEventHandler;

            if (handler != null) handler(this, e);
        }
        #endregion
        #endregion

        #region Creation Methods

        /// <summary>
        /// Creates a child items collection.
        /// </summary>
        /// <returns></returns>
        protected internal override ObjectCollection CreateItemsCollection(CollectionUIObject item)
        {
            return new DropDownItemCollection();
        }

        /// <summary>
        /// Creates a <see cref="CollectionUIObject"/> for the items.
        /// </summary>
		/// <returns>A DropDownItem instance.</returns>
        protected internal override CollectionUIObject CreateItem()
        {
            return new DropDownItem();
        }

        /// <summary>
        /// Creates a <see cref="CollectionUIObject"/> for the items.
        /// </summary>
        /// <returns></returns>
        internal CollectionUIObject CallCreateItem() 
        {
            return CreateItem();
        }

        /// <summary>
        /// Creates a <see cref="DataBindingManager"/>.
        /// </summary>
        /// <returns>A DataBindingManager instance.</returns>
        protected override DataBindingManager CreateDataBindingManager(WebControl control)
        {
            return new DropDownDataBindingManager(control);
        }

        /// <summary>
        /// Returns a data binding instance.
        /// </summary>
        protected override Infragistics.Web.UI.Framework.Data.DataBinding CreateDataBinding()
        {
            return new DropDownItemBinding(this);
        }
        #endregion
        #region Overridden callback methods

        /// <summary>
        /// Handles the change to an item's properties via callback.
        /// </summary>
        /// <param name="callbackObject">The CallbackObject.</param>
        protected override void CallbackCreated(CallbackObject callbackObject)
        {            
            // A callback without a type is treated as "autopostback". CallbackRender applies the
            // same default, so both methods take the same branch.
            if (!callbackObject.Context.ContainsKey("type")) 
            {
                callbackObject.Context["type"] = "autopostback";
            }

            string type = (string)callbackObject.Context["type"];

            List<DropDownItem> ddItemsToAdd = new List<DropDownItem>();

            if (type == "add")
            {
                DropDownItem ddItem = new DropDownItem();

                string propsStr = (string)callbackObject.Context["props"];
                
                Dictionary<string, object> dict = new JavaScriptSerializer().DeserializeObject(propsStr) as Dictionary<string, object>;

                if (dict != null && dict.Count > 0)
                {
                    ddItem.LoadCallbackProps(dict);

                    // Items are added only when the client sent a non-empty property dictionary.
                    // An empty or non-object payload adds nothing and queues no event.
                    Items.Add(ddItem);

                    ddItemsToAdd.Add(ddItem);

                    DropDownItemAddedEventArgs eventArgs = new DropDownItemAddedEventArgs(ddItem);
                    // Server events are not raised here. They are queued on RunBot.EventList as
                    // name and argument pairs to be fired later.
                    RunBot.EventList.Add(new Pair("added", eventArgs));
                }
            }
            else if (type == "remove")
            {
                int index = (int)callbackObject.Context["index"];

                // The item is read before removal so the queued event still carries a reference to
                // it.
                DropDownItem ddItem = Items[index];

                Items.RemoveAt(index);

                DropDownItemRemovedEventArgs eventArgs = new DropDownItemRemovedEventArgs(ddItem);
                RunBot.EventList.Add(new Pair("removed", eventArgs));
            }
            else if (type == "insert")
            {
                DropDownItem ddItem = new DropDownItem();

                int index = (int)callbackObject.Context["index"];                
                string propsStr = (string)callbackObject.Context["props"];

                Dictionary<string, object> dict = new JavaScriptSerializer().DeserializeObject(propsStr) as Dictionary<string, object>;

                if (dict != null && dict.Count > 0)
                {
                    ddItem.LoadCallbackProps(dict);

                    Items.Insert(index, ddItem);

                    ddItemsToAdd.Add(ddItem);

                    DropDownItemInsertedEventArgs eventArgs = new DropDownItemInsertedEventArgs(ddItem, index);
                    RunBot.EventList.Add(new Pair("inserted", eventArgs));
                }
            }
            else if (type == "itemsRequested")
            {
                // A backspace value stored by the client takes precedence over CurrentValue as the
                // filter text. It is cleared afterwards, so it is used for one request only.
                string bsValue = RunBot.GetValue(DropDown.BackspaceValue, (string)null);

                if (bsValue == null) 
                {
                    bsValue = CurrentValue;
                }

                DropDownItemsRequestedEventArgs eventArgs = new DropDownItemsRequestedEventArgs(bsValue);
                // DataBind looks for this "itemsRequested" entry and skips setting its own row
                // filter while it is queued.
                RunBot.EventList.Add(new Pair("itemsRequested", eventArgs));

                RunBot.SetValue(DropDown.BackspaceValue, (object)null);
            } 
            else if (type == "pagerMoreResults") 
            {
                // This tells DataBind not to reset the selection and active item. It also makes
                // SaveControlState skip defaulting CurrentValue during this request.
                _isLoadOnDemand = true;
                CurrentPage += 1;
                DataBind();
            }
            else if (type == "gotoPage") 
            {
                // Find the page index passed
                this._isPagingRequest = true;

                // The value is compared with the pager's first and last captions before being
                // parsed as a number. Any other text is taken as a one-based page number, so "1"
                // selects page 0.
                string nc = (string)callbackObject.Context["value"];
                if (nc == this.PagerSettings.FirstPageText) 
                {
                    // the user clicked the FirstPageTemplate
                    CurrentPage = 0;
                } 
                else if (nc == this.PagerSettings.LastPageText) 
                {
                    // LastPageIndex is the cached value from the last page count calculation, and
                    // it is -1 if the count has never been calculated.
                    CurrentPage = LastPageIndex;
                }
                else 
                {
                    // Drop down paging displays "current" indexes -- index 1 is actually "page 0"
                    int npi = int.Parse((string)callbackObject.Context["value"]);
                    CurrentPage = npi - 1;
                }
                DataBind();

            }
            else if (type == "prevPage") 
            {
                this._isPagingRequest = true;
                if (CurrentPage - 1 >= 0) 
                {
                    CurrentPage -= 1;
                }
                DataBind();
            }
            else if (type == "nextPage") 
            {
                this._isPagingRequest = true;
                // Moving past LastPageIndex does nothing and does not rebind. The previous-page
                // branch, by contrast, rebinds even when it is already on page 0.
                if (CurrentPage + 1 <= LastPageIndex) 
                {
                    CurrentPage += 1;
                    DataBind();
                }
            }
            else if (type == "firstPage") 
            {
                this._isPagingRequest = true;
                CurrentPage = 0;
                DataBind();
            }
            else if (type == "lastPage") 
            {
                this._isPagingRequest = true;
                CurrentPage = LastPageIndex;
                DataBind();
            }

            // This list is passed to CallbackRender through the callback context, so the client
            // can learn the addresses of the items just added or inserted.
            if (ddItemsToAdd.Count > 0)
            {
                callbackObject.Context.Add("newItems", ddItemsToAdd);
            }
        }

        /// <summary>
        /// Renders the response of a callback.
        /// </summary>
        /// <param name="callbackObject">The CallbackObject.</param>
        protected override void CallbackRender(CallbackObject callbackObject)
        {
            if (!callbackObject.Context.ContainsKey("type")) 
            {
                callbackObject.Context["type"] = "autopostback";
            }

            string type = (string)callbackObject.Context["type"];

            List<DropDownItem> ddItems = null;

            if (callbackObject.Context.ContainsKey("newItems"))
            {
                ddItems = callbackObject.Context["newItems"] as List<DropDownItem>;
            }

            StringBuilder returnSb = new StringBuilder();            
            ((IClientState)RunBot).WriteClientState(returnSb);            
            // Entry 0 of the callback response is always the serialized client state. Entry 1 is
            // the rendered items markup, which is empty for types that render nothing.
            callbackObject.ReturnList.Add(returnSb.ToString());

            StringWriter itemStringWriter = new StringWriter();
            HtmlTextWriter itemsHtw = new HtmlTextWriter(itemStringWriter);            

			if (type.Equals("itemsRequested") ||
				type.Equals("remove")  ||
				type.Equals("insert")  ||
				type.Equals("autopostback"))
			{
                RunBot.InitializeXAttributes();

				if (type.Equals("itemsRequested") || type.Equals("autopostback"))
				{
					// This call requires an autofiltering (i.e. combobox) drop, so pass
					// in false for the 'forLoadOnDemand' parameter
					((DropDownRenderer)Renderer).RenderItems(itemsHtw, false);
				}
                else
                {
                	((DropDownRenderer)Renderer).RenderItems(itemsHtw, false);
                }
			}
			else if (type.Equals("pagerMoreResults") || type.Equals("prevPage") || type.Equals("nextPage") || type.Equals("gotoPage") || type.Equals("firstPage") || type.Equals("lastPage"))
			{
                RunBot.InitializeXAttributes();

                if (type.Equals("pagerMoreResults")) 
                {                    
                    ((DropDownRenderer)Renderer).RenderLoadOnDemandItems(itemsHtw);
                } 
                else 
                {                    
                    ((DropDownRenderer)Renderer).RenderItems(itemsHtw, false);
                }
            }
            else if (type.Equals("add")) 
            {
                RunBot.InitializeXAttributes();                

                ((DropDownRenderer)Renderer).RenderItems(itemsHtw, ddItems);
            }

            callbackObject.ReturnList.Add(itemStringWriter.ToString());

            // The pager markup is added only when paging is on, so any later entry sits one
            // position further along when EnablePaging is true.
            if (this.EnablePaging)
            {
                StringWriter pagerStringWriter = new StringWriter();
                HtmlTextWriter pagerHtw = new HtmlTextWriter(pagerStringWriter);
                ((DropDownRenderer)Renderer).RenderPager(pagerHtw);
                callbackObject.ReturnList.Add(pagerStringWriter.ToString());
            }

            // The full addresses of items created by "add" or "insert" come last. CallbackCreated
            // hands those items over under the "newItems" key.
            if (ddItems != null)
            {
                string[] ids = new string[ddItems.Count];

                for (int i = 0; i < ddItems.Count; i++)
                {
                    ids[i] = ddItems[i].FullAddress;
                }

                callbackObject.ReturnList.Add(ids);
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Clears the selection of the client side drop down box. This will clear the selected item
        /// index and the value field on the client side.
        /// </summary>
        public void ClearSelection()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                // Null entries in Items are skipped.
                if (Items[i] != null)
                {
                    Items[i].Selected = false;
                }
            }

        }
        /// <summary>
        /// Auto completes the first match of the text field.
        /// </summary>
        internal void AutoCompleteFirstMatch() 
        {
            if (CurrentValue == null || CurrentValue == string.Empty) 
            {
                return;
            }

            // The first item, in collection order, whose text starts with CurrentValue wins. The
            // case-insensitive branch compares invariant lower-case forms.
            if (EnableCaseSensitivity) 
            {
                for (int i = 0; i < Items.Count; i++) 
                {
                    if (Items[i].Text.StartsWith(this.CurrentValue)) 
                    {
                        CurrentValue = Items[i].Text;

                        // Selecting the match does not clear other selected items.
                        if (AutoSelectOnMatch)
                        {
                            Items[i].Selected = true;
                        }
                        break;
                    }
                }
            } 
            else 
            {
                for (int i = 0; i < Items.Count; i++) 
                {
                    if (Items[i].Text.ToLowerInvariant().StartsWith(this.CurrentValue.ToLowerInvariant()))
                    {
                        CurrentValue = Items[i].Text;

                        if (AutoSelectOnMatch)
                        {
                            Items[i].Selected = true;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the row filter string used for the auto filtering.
        /// </summary>
        /// <param name="columnKey">The column key.</param>
        /// <param name="prev">The value to filter on; the current value is used when this is null.</param>
        /// <returns>The filter string, or an empty string if there is no value to filter on.</returns>
        internal string GetFilterRuleString(string columnKey, string prev) 
        {
            // A null prev falls back to CurrentValue, while an empty prev does not fall back. An
            // empty or null result returns "", which leaves the data unfiltered.
            string val = prev == null ? this.CurrentValue : prev;

            if (String.IsNullOrEmpty(val)) 
            {
                return "";
            }
            columnKey = SQLEncodeColumnName(columnKey);
            
            switch (AutoFilterQueryType)
            {
                case AutoFilterQueryTypes.StartsWith:
                    // Example: column "Name" with value "ab" gives "[Name] LIKE 'ab%'".
                    return columnKey + " LIKE '" + SQLEncode(val) + "%'";

                case AutoFilterQueryTypes.Contains:
                    return columnKey + " LIKE '%" + SQLEncode(val) + "%'";

                case AutoFilterQueryTypes.DoesNotContain:
                    return columnKey + " NOT LIKE '%" + SQLEncode(val) + "%'";

                case AutoFilterQueryTypes.DoesNotEqual:
                    // Equality comparisons skip SQLEncode. Only quotes are doubled, so '%' and '['
                    // are kept as written.
                    return columnKey + "<>'" + HttpUtility.HtmlDecode(val).Replace("'", "''") + "'";

                case AutoFilterQueryTypes.EndsWith:
                    return columnKey + " LIKE '%" + SQLEncode(val) + "'";

                case AutoFilterQueryTypes.Equals:
                    return columnKey + "='" + HttpUtility.HtmlDecode(val).Replace("'", "''") + "'";

                default:
                    return "";
            }
        }

        /// <summary>
        /// The column name is wrapped in brackets so that names with spaces can be used in the
        /// filter expression.
        /// </summary>
        internal string SQLEncodeColumnName(string column)
        {
            //bracket column string           
            column = column.Replace("]", "\\]"); 
            return "[" + column + "]";
        }

        /// <summary>
        /// Encodes a string sql gets nasty sometimes.
        /// </summary>
        /// <param name="text">The text to encode.</param>
        /// <returns>The encoded text.</returns>
        private string SQLEncode(string text)
        {
            //Strip out html encoding, e.g. a & may be encoded as "&amp;" 
            //This is done prior to any bracket processing to remove [us] from any encoding performed
            text = HttpUtility.HtmlDecode(text);

            //wrap any [] based strings with []]] and [[]
            if ((text.Contains("[")) || (text.Contains("]")))
            {
                string temptext = String.Empty;
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == '[')
                        temptext = temptext + "[[]";
                    else if (text[i] == ']')
                        temptext = temptext + "[]]";
                    else
                        temptext += text[i];
                }
                text = temptext;
            }

            // Each ' is used to end a sentence in SQL. We need to replace each ' with a double '' so that
            // a sentence does not end here
            text = text.Replace("'", "''");

            // % and * are wildcard characters, so they are bracketed to be matched literally
            text = text.Replace("%", "[%]");
            text = text.Replace("*", "[*]");

            return text;
        }
        #endregion
        #region SQL Encoder Methods

        /// <summary>
        /// Determines what to sort the auto complete filtered columns on.
        /// </summary>        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue("")]
        [Browsable(false)]
        public string Sort
        {
            get
            {
                // Example: text field "Name" with Descending gives "Name DESC". With None it is
                // just the field name, but DataBind applies it only when an order is set.
                StringBuilder sb = new StringBuilder(128);

                sb.Append(this.TextField);

                if (this.AutoFilterSortOrder == DropDownAutoFilterSortOrder.Descending)
                {
                    sb.Append(" DESC");
                }
                else if (this.AutoFilterSortOrder == DropDownAutoFilterSortOrder.Ascending)
                {
                    sb.Append(" ASC");
                }

                return sb.ToString();
            }
            set
            {
                //do nothing here
            }
        }

        #endregion

        #region Control State Properties

        /// <summary>
        /// Gets the control state of the drop down.
        /// </summary>
        protected internal object ControlState 
        {
            get
            {
                return _controlState;
            }
        }        

        #endregion

        #region Save and load control state overrides
        /// <summary>
        /// Loads control state when it needs to be loaded.
        /// </summary>
        /// <param name="savedState">The saved state.</param>
        protected override void LoadControlState(object savedState)
        {
            if (savedState != null)
            {
                // The casts expect the two-slot array written by SaveControlState. Changing the
                // order or types there breaks loading here.
                _controlState = (object[])savedState;
                CurrentValue = (string)_controlState[0];
                CurrentPage = (int)_controlState[1];
            }

        }

        /// <summary>
        /// Saves control state.
        /// </summary>
        /// <returns></returns>
        protected override object SaveControlState()
        {
            // Unless a load-on-demand callback is running, a null CurrentValue is replaced by the
            // first item's text before saving. After a postback, the control therefore shows the
            // first item instead of nothing.
            if (!_isLoadOnDemand)
            {
                if (CurrentValue == null && Items.Count > 0)
                {
                    CurrentValue = Items[0].Text;
                }
            }

            // The slot order (CurrentValue at 0, CurrentPage at 1) must stay in step with
            // LoadControlState, which reads the array back by position.
            _controlState = new object[]{ CurrentValue, CurrentPage };
            return _controlState;
        }
        #endregion
        #region Internal Helper Methods

        /// <summary>
        /// A convenience property that checks if view state is enabled on the whole control tree.
        /// </summary>
        /// <returns>
        /// True if the viewstate is enabled; false otherwise.
        /// </returns>
        internal bool EnableViewStateInternal 
        {
            get
            {
                // This walks up the parent chain. A single ancestor with view state disabled makes
                // the whole result false.
                for (Control current = this; current != null; current = current.Parent)
                {
                    if (!current.EnableViewState)
                    {
                        return false;
                    }
                }

                return true;

            }
        }

        #endregion
    }  

}
