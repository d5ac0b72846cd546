using System;
using System.Linq;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.ListControls
{
    /// <summary>
    /// Holds JavaScript handler names or code for the drop-down's client events and decides which
    /// of them post back.
    /// </summary>
    public class DropDownClientEvents : ClientEventsBase
    {
        #region Member variables
        /// <summary>
        /// IDs are 1-based and match the position of the names in _namesLocal plus one, so the list
        /// and the IDs must change together.
        /// </summary>
        private const Int32 ItemMouseDownID = 1;
        private const Int32 ItemMouseOutID = 2;
        private const Int32 ItemMouseOverID = 3;
        private const Int32 ValueChangingID = 4;
        private const Int32 ValueChangedID = 5;
        private const Int32 FocusID = 6;
        private const Int32 BlurID = 7;
        private const Int32 SelectionChangingID = 8;
        private const Int32 SelectionChangedID = 9;
        private const Int32 DropDownClosingID = 10;
        private const Int32 DropDownOpeningID = 11;
        private const Int32 ItemsRequestedID = 12;
        private const Int32 AutoFilterStartedID = 13;
        private const Int32 AutoFilterStartingID = 14;
        private const Int32 DropDownClosedID = 15;
        private const Int32 DropDownOpenedID = 16;
        private const Int32 InputMouseDownID = 17;
        private const Int32 InputMouseOutID = 18;
        private const Int32 InputMouseOverID = 19;
        private const Int32 InputKeyDownID = 20;
        private const Int32 InputKeyUpID = 21;
        private const Int32 ItemAddedID = 22;
        private const Int32 ItemRemovedID = 23;
        private const Int32 ItemInsertedID = 24;
        private const Int32 ActivationChangingID = 25;
        private const Int32 ActivationChangedID = 26;
        /// <summary>
        /// Must equal the count of _namesLocal entries and of the IDs above, 26.
        /// </summary>
        private const Int32 NumberOfPropertiesLocal = 26;

        /// <summary>
        /// One more than the local count, for types that extend this list.
        /// </summary>
        protected const Int32 NumberOfProperties = 27;

        private WebDropDown _dropDown;
        private static String[] _namesLocal = new String[] 
            {
            "ItemMouseDown",
            "ItemMouseOut",
            "ItemMouseOver",
            "ValueChanging",
            "ValueChanged",
            "Focus",
            "Blur",
            "SelectionChanging",
            "SelectionChanged",
            "DropDownClosing",
            "DropDownOpening",
            "ItemsRequested",
            "AutoFilterStarted",
            "AutoFilterStarting",
            "DropDownClosed",
            "DropDownOpened",
            "InputMouseDown",
            "InputMouseOut",
            "InputMouseOver",
            "InputKeyDown",
            "InputKeyUp",
            "ItemAdded",
            "ItemRemoved",
            "ItemInserted",
            "ActivationChanging",
            "ActivationChanged"
            };



        #endregion

   
        #region Constructor
        protected internal DropDownClientEvents(WebDropDown owner, Boolean trackViewState) : base(owner, trackViewState)
        {
            // Names are registered in array order, which gives each ID its event name.
            AddNames(_namesLocal);
            _dropDown = owner;
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the item mouse down event occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the item mouse down event occurs. The item mouse down event occurs when the left mouse
        /// button is down on the dropdown list item. The function will be executed before the appearance is
        /// updated or the other Web Dropdown events fire.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the mouse down event.
        ///</p>
        ///<p class="body">
        ///<b>item</b> - a reference to the item in the WebDropDown's list that was clicked on.
        ///</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ItemMouseDown")]
        public String ItemMouseDown
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ItemMouseDownID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ItemMouseDownID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the item mouse out event occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the item mouse out event occurs. The item mouse out event occurs when the mouse pointer is moved away from the
        /// dropdown list item. The function will be executed before the appearance is
        /// updated or the other Web Dropdown events fire.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the mouse out event.
        ///</p>
        ///<p class="body">
        ///<b>item</b> - a reference to the item in the WebDropDown's list that the mouse was out of.
        ///</p>
        /// </remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ItemMouseOut")]
        public String ItemMouseOut
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ItemMouseOutID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ItemMouseOutID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the item mouse over event occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the item mouse over event occurs. The item mouse over event occurs when the mouse pointer is over
        /// dropdown list item. The function will be executed before the appearance is
        /// updated or the other Web Dropdown events fire.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the mouse over event.
        ///</p>
        ///<p class="body">
        ///<b>item</b> - a reference to the item in the WebDropDown's list that the mouse is over.
        ///</p>
        /// </remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ItemMouseOver")]
        public String ItemMouseOver
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ItemMouseOverID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ItemMouseOverID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the value is changing. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the value is changing . The value changing event occurs when the value of dropdown is changing.The function will be executed before the appearance is
        /// updated or the other DropDown events fire.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the change event.
        ///</p>
        ///<p class="body">
        ///<b>newValue</b> - a reference to the new value of WebDropDown.
        ///</p>
        ///<p class="body">
        ///<b>curValue</b> - a reference to the existing value of WebDropDown.
        ///</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ValueChanging")]
        public String ValueChanging
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ValueChangingID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ValueChangingID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the value changes. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the value changes . The value changing event occurs when the value of dropdown is changes.The function will be executed before the appearance is
        /// updated or the other DropDown events fire.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the change event.
        ///</p>
        ///<p class="body">
        ///<b>newValue</b> - a reference to the new value of WebDropDown.
        ///</p>
        ///<p class="body">
        ///<b>curValue</b> - a read/write reference to the existing value of WebDropDown.
        ///</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ValueChanged")]
        public String ValueChanged
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ValueChangedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ValueChangedID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the focus event(of the DropDown input) occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the DropDown input focus event occurs. The focus event occurs when the DropDown input is focused. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the one property:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the focus event.
        ///</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_Focus")]
        public String Focus
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.FocusID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.FocusID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the blur event (of the DropDown input)occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the DropDown input blur event occurs. The blur event occurs when the DropDown input is blurred. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the one property:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the blur event.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_Blur")]
        public String Blur
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.BlurID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.BlurID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the input key down event occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the input key down event occurs. The input key down event occurs when key is down on the DropDown input. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the key down event.
        ///</p>
        ///<p class="body">
        ///<b>fired</b> - a read/write value that allows the callback to indicate whether other events (the WebDropDown's PostBack that would result in ValueChanged events, etc.) should fire as a result of the WebDropDown input key down.
        ///</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_InputKeyDown")]
        public String InputKeyDown
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.InputKeyDownID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.InputKeyDownID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the input key up event occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the input key up event occurs. The input key up event occurs when the key is up on the DropDown input. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the key up event.
        ///</p>
        ///<p class="body">
        ///<b>fired</b> - a read/write value that allows the callback to indicate whether other events (the WebDropDown's PostBack that would result in ValueChanged events, etc.) should fire as a result of the WebDropDown input key up.
        ///</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_InputKeyUp")]
        public String InputKeyUp
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.InputKeyUpID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.InputKeyUpID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JS function or code to execute when the selection of the DropDown is changing. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the selection of DropDown is changing. The selection changes when user select an item of the DropDown list. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the change event.
        ///</p>
        ///<p class="body">
        ///<b>newIndex</b> - a reference to the new index of the WebDropDown. It will be -1 if no new index is present.
        ///</p>
        ///<p class="body">
        ///<b>curIndex</b> - a reference to the existing index of the WebDropDown. It will be -1 if no old index is present.
        ///</p>
        ///<p class="body">
        ///<b>oldSelectedItems</b> - a reference to the old selected items in the WebDropDown control. It will be null if no old item is present.
        ///</p>
        ///<p class="body">
        ///<b>newSelectedItems</b> - a read/write reference to the new selected items in the WebDropDown control. Items should be a comma separated
        ///value which are indices of items that should be selected. Make it null if no item is to be selected.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_SelectionChanging")]
        public String SelectionChanging
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.SelectionChangingID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.SelectionChangingID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the selection of the DropDown has changed. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the selection of DropDown has changed. The selection changes when user select an item of the DropDown list. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the change event.
        ///</p>
        ///<p class="body">
        ///<b>newIndex</b> - a read/write reference to the new index of the WebDropDown. It will be -1 if no new index is present.
        ///</p>
        ///<p class="body">
        ///<b>curIndex</b> - a reference to the existing index of the WebDropDown. It will be -1 if no old index is present.
        ///</p>
        ///<p class="body">
        ///<b>oldSelectedItems</b> - a reference to the old selected items in the WebDropDown control. It will be null if no old item is present.
        ///</p>
        ///<p class="body">
        ///<b>newSelectedItems</b> - a read/write reference to the new selected items in the WebDropDown control. Items should be a comma separated
        ///value which are indices of items that have been selected. Make it null if no item is selected.
        ///</p>
        ///</remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_SelectionChanged")]
        public String SelectionChanged
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.SelectionChangedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.SelectionChangedID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the dropdown list is closing. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the dropdown list is closing. The dropdown list closing event occurs when the user closes the DropDown list. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the close event.
        ///</p>
        ///<p class="body">
        ///<b>cancel</b> - a Boolean value that is readable and
        ///writeable. If set to true, the dropdown list will not be hidden as originally indicated.
        ///</p>
        /// </remarks>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_DropDownClosing")]
        public String DropDownClosing
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.DropDownClosingID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.DropDownClosingID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the dropdown list is opening. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the dropdown list is opening. The dropdown list opening event occurs when the user opens the DropDown list. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the open event.
        ///</p>
        ///<p class="body">
        ///<b>cancel</b> - a Boolean value that is readable and
        ///writeable. If set to true, the dropdown list will not be shown as originally indicated.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_DropDownOpening")]
        public String DropDownOpening
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.DropDownOpeningID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.DropDownOpeningID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the dropdown list has been closed 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the dropdown list has been closed. The dropdown list closed event occurs when the user closes the DropDown list. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the closed event.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_DropDownClosed")]
        public String DropDownClosed
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.DropDownClosedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.DropDownClosedID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the dropdowon list has been opened 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the dropdown list has been opened. The dropdown list opened event occurs when the user opens the DropDown list. The function will be executed before the appearance is
        /// updated.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the open event.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_DropDownOpened")]
        public String DropDownOpened
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.DropDownOpenedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.DropDownOpenedID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the client side returns a set of items to the server.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the client side returns a set of items to the server. This event only works when 
        /// the WebDropDown control as AutoFilter is enabled and binding is done at client side.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the ItemsRequested event.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ItemsRequested")]
        public String ItemsRequested
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ItemsRequestedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ItemsRequestedID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the Auto Filter has started to filter the data.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the client side returns a set of items to the client when AutoFilter is applied.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following property:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the AutoFilterStarted event event.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_AutoFilterStarted")]
        public String AutoFilterStarted
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.AutoFilterStartedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.AutoFilterStartedID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the Auto Filter has started to filter the data.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the Auto filter has started to filter the data. The event fires when auto filtering is started when value of drop down is changing.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the AutoFilterStarting event.
        ///</p>
        ///<p class="body">
        ///<b>minPrefixLength</b> - a read/write associated with the DropDownAutoFilter.MinPrefixLength property.
        ///</p>
        ///<p class="body">
        ///<b>newRowFilter</b> - a read/write value to set a custom row filter expression to be applied to the data source. This
        ///                    can be null to disable filtering.
        ///</p>
        ///<p class="body">
        ///<b>prevRowFilter</b> - a reference to the previously applied row filter. This is a string property that can be null or empty
        ///                    if no previous filter was applied.
        ///</p>
        ///</remarks>


        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_AutoFilterStarting")]
        public String AutoFilterStarting
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.AutoFilterStartingID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.AutoFilterStartingID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the input mouse down event occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the input mouse down event occurs. The input mouse down event occurs when the left mouse
        /// button is down on the dropdown DropDown. The function will be executed before the appearance is
        /// updated or the other Web Dropdown events fire.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the mouse down event.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_InputMouseDown")]
        public String InputMouseDown
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.InputMouseDownID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.InputMouseDownID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the input mouse out event occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the input mouse out event occurs. The input mouse out event occurs when the mouse pointer is moved away from the
        /// dropdown DropDown. The function will be executed before the appearance is
        /// updated or the other Web Dropdown events fire.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the mouse out event.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_InputMouseOut")]
        public String InputMouseOut
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.InputMouseOutID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.InputMouseOutID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the input mouse over event occurs. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the input mouse over event occurs. The input mouse over event occurs when the mouse pointer is over
        /// dropdown DropDown. The function will be executed before the appearance is
        /// updated or the other Web Dropdown events fire.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the mouse over event.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_InputMouseOver")]
        public String InputMouseOver
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.InputMouseOverID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.InputMouseOverID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the item gets added. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the item is added.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the add event of the item.
        ///</p>
        ///<p class="body">
        ///<b>item</b> - a reference to the newly added item.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ItemAdded")]
        public String ItemAdded
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ItemAddedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ItemAddedID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the item is removed. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the item is removed.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the remove event of the item.
        ///</p>
        ///<p class="body">
        ///<b>item</b> - a reference to the removed item.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ItemRemoved")]
        public String ItemRemoved
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ItemRemovedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ItemRemovedID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the item is inserted. 
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property returns/sets the name of a JavaScript function or the JavaScript that will be executed
        /// when the item is inserted.
        /// </p>
        /// <p class="body">
        /// When the function/code is executed, two arguments will be passed in. The first is a reference to
        /// the WebDropDown control. The second is an object that contains the following properties:
        /// </p>
        /// <p class="body">
        /// <b>domEvent</b> - a reference to the browser's event object for the insert event of the item.
        ///</p>
        ///<p class="body">
        ///<b>item</b> - a reference to the inserted item.
        ///</p>
        ///<p class="body">
        ///<b>index</b> - a reference to the index at which the item is inserted.
        ///</p>
        ///</remarks>

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ItemInserted")]
        public String ItemInserted
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ItemInsertedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ItemInsertedID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the activation is changing.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ActivationChanging")]
        public String ActivationChanging
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ActivationChangingID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ActivationChangingID, value);
            }
        }
        /// <summary>
        /// Returns/sets the JavaScript code to be executed when the activation is changed.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedDescription("LD_DD_CE_ActivationChanged")]
        public String ActivationChanged
        {
            get
            {
                return this.GetProperty(DropDownClientEvents.ActivationChangedID);
            }
            set
            {
                this.SetProperty(DropDownClientEvents.ActivationChangedID, value);
            }
        }
        #endregion

        /// <summary>
        /// Decides whether a client event causes a postback.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(Int32 indexOfClientEventName)
        {
            // AutoPostBack forces ValueChanged to post back, overriding the per-event flag.
            if (_dropDown.AutoPostBack && indexOfClientEventName == DropDownClientEvents.ValueChangedID)
                return AutoPostBackFlag.On;

            if (indexOfClientEventName == DropDownClientEvents.ValueChangedID)
                return _dropDown.AutoPostBackFlags.ValueChanged;

            if (indexOfClientEventName == DropDownClientEvents.SelectionChangedID)
                return _dropDown.AutoPostBackFlags.SelectionChanged;

            // Every event other than ValueChanged and SelectionChanged never posts back.
            return AutoPostBackFlag.Off;
        }
    }
}
