using System.ComponentModel;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Infragistics.Web.UI.GridControls;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.GridControls
{
    #region RowEditingClientBinding Class

    /// <summary>
    /// Maps a column in the <see cref="RowEditingTemplate"/> to an editor control in the Editor area of the grid<p></p>
    /// </summary>
    public class RowEditingClientBinding : Infragistics.Web.UI.Framework.ObjectBase, ICollectionObject
    {
        /// <summary>
        /// The parent is set by OnAddedToCollection and cleared on removal. SaveClientProperties
        /// reads it without a null check, so a binding must be in a collection with a RowEditing
        /// owner before its client state is saved.
        /// </summary>
        private RowEditingClientBindingCollection _parentCollection;
        /// <summary>
        /// Represents the name of the column in the grid
        /// </summary>
        [DefaultValue("")]
		[LocalizedDescription("LD_WDG_B_ERT_P_ColumnKey")]
		[NotifyParentProperty(true)]
        public string ColumnKey {
            // Property slots 0 to 3 must stay within PropCount, which is 4.
            get { return GetValue(0, string.Empty); }
            set { SetValue(0, value); }
        }
        /// <summary>
        /// Represents the ID of the control within the template ContentTemplate
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
		[LocalizedDescription("LD_WDG_B_ERT_P_ControlID")]
		public string ControlID {
            get { return GetValue(1, string.Empty); }
            set { SetValue(1, value); }
        }
        /// <summary>
        /// Property used to associate a client side operation to perform when getting the value of the control tied to the grid
        /// column
        /// </summary>
        [LocalizedDescription("LD_WDG_B_ERT_P_GetValueJavaScript")]
        [DefaultValue("")]
		[NotifyParentProperty(true)]
		public string GetValueJavaScript {
            get { return GetValue(2, string.Empty); }
            set { SetValue(2, value); }
        }
        /// <summary>
        /// Property used to associate a client side operation to perform when setting the value of the control tied to the grid
        /// column
        /// </summary>
        [LocalizedDescription("LD_WDG_B_ERT_P_SetValueJavaScript")]
		[NotifyParentProperty(true)]
        [DefaultValue("")]
		public string SetValueJavaScript {
            get { return GetValue(3, string.Empty); }
            set { SetValue(3, value); }
        }
        /// <summary>
        /// This must be overridden
        /// </summary>
        protected override int PropCount { get { return 4; } }
        /// <summary>
        /// This should be overridden
        /// </summary>
        protected internal override string FullAddress { get { return ColumnKey; } }
        
        /// <summary>
        /// Provides an opportunity to add the client-side properties associated with this instance
        /// </summary>
        protected override void SaveClientProperties() {
            // FindControl searches within the template container's naming container. If no control
            // has this ID, nothing is written for cid or uid, and the client side gets the binding
            // without control IDs.
            Control ctrl = _parentCollection.RowEditing.TemplateContainer.FindControl(ControlID);
            if( ctrl != null ) {
                // ClientID is used by $get and $find lookups. UniqueID is the name attribute that
                // RadioButtonList items share, which the radio getter and setter pass to
                // getElementsByName.
                WriteClientOnlyProperty( "cid", ctrl.ClientID );
                WriteClientOnlyProperty( "uid", ctrl.UniqueID );
            }
            base.SaveClientProperties();
        }

		#region ICollectionObject Members

		/// <summary>
		/// This string has to match the type name checked in
		/// RowEditingClientBindingCollection.CreateCollectionObject.
		/// </summary>
		string ICollectionObject.GetObjectType() {
            return "RowEditingClientBinding";
        }

        void ICollectionObject.OnRemovedFromCollection(Infragistics.Web.UI.Framework.ObjectCollection owner) {
            _parentCollection = null;
        }

        void ICollectionObject.OnAddedToCollection(Infragistics.Web.UI.Framework.ObjectCollection owner) {
            _parentCollection = owner as RowEditingClientBindingCollection;
        }

        void ICollectionObject.SetDirty() {       
        }

        int ICollectionObject.Index {

            get {
                if (_parentCollection != null) {
                    return _parentCollection.IndexOf(this);
                }
                // The index is -1 while the binding is not in any collection.
                return -1;
            }
        }

		#endregion
	}

    #endregion

    #region RowEditingClientBindingCollection Class

    /// <summary>
    /// A collection of <see cref="RowEditingClientBinding"/> instances associated with a <see cref="RowEditingTemplate"/>
    /// </summary>
    public class RowEditingClientBindingCollection : Infragistics.Web.UI.Framework.ObjectCollection
    {
        #region Members

        /// <summary>
        /// Each row is {control type full name, getter script, setter script}; column 0 is the
        /// lookup key, and JavaScriptGetter/JavaScriptSetter read columns 1 and 2. The {ClientID},
        /// {UniqueID} and {value} tokens are placeholders in the script text.
        /// </summary>
        private static string[][] _supportedControls = new string[][] {
            new string[]{"System.Web.UI.WebControls.TextBox","$get({ClientID}).value","$get({ClientID}).value={value}"},
            new string[]{"System.Web.UI.WebControls.CheckBox","$get({ClientID}).checked","$get({ClientID}).checked={value}"},
            new string[]{"System.Web.UI.WebControls.Calendar","$get({ClientID}).value","$get({ClientID}).value={value}"},
            new string[]{"System.Web.UI.WebControls.DropDownList","$get({ClientID}).value","$get({ClientID}).value={value}"},
            new string[]{"System.Web.UI.WebControls.ListBox","$get({ClientID}).value","$get({ClientID}).value={value}"},
            new string[]{"System.Web.UI.WebControls.RadioButtonList",
"(function(){\r\n\tvar r_b_elems=document.getElementsByName({UniqueID});\r\n\tfor(var i=0;i<r_b_elems.length;i++)\r\n\t\tif(r_b_elems[i].checked)\r\n\t\t\treturn r_b_elems[i].value;\r\n\treturn null;\r\n})()",
"{\r\n\tvar $rbl$=document.getElementsByName({UniqueID});\r\n\tfor(var $i$=0;$i$<$rbl$.length;$i$++)\r\n\t\tif($rbl$[$i$].checked=($rbl$[$i$].value=={value} ? true : false))\r\n\t\t\tbreak;\r\n}"},
            new string[]{"Infragistics.WebUI.WebCombo.WebCombo","igcmbo_getComboById({ClientID}).getValue()","igcmbo_getComboById({ClientID}).setValue({value})"},
            new string[]{"Infragistics.WebUI.WebDataInput.WebTextEdit","igedit_getById({ClientID}).getValue()","igedit_getById({ClientID}).setValue({value})"},
            new string[]{"Infragistics.WebUI.WebDataInput.WebNumericEdit","igedit_getById({ClientID}).getValue()","igedit_getById({ClientID}).setValue({value})"},
            new string[]{"Infragistics.WebUI.WebDataInput.WebCurrencyEdit","igedit_getById({ClientID}).getValue()","igedit_getById({ClientID}).setValue({value})"},
            new string[]{"Infragistics.WebUI.WebDataInput.WebDateTimeEdit","igedit_getById({ClientID}).getValue()","igedit_getById({ClientID}).setValue({value})"},
            new string[]{"Infragistics.WebUI.WebDataInput.WebMaskEdit","igedit_getById({ClientID}).getValue()","igedit_getById({ClientID}).setValue({value})"},
            new string[]{"Infragistics.WebUI.WebDataInput.WebPercentEdit","igedit_getById({ClientID}).getValue()","igedit_getById({ClientID}).setValue({value})"},
            new string[]{"Infragistics.WebUI.WebSchedule.WebDateChooser","igdrp_getComboById({ClientID}).getValue()","igdrp_getComboById({ClientID}).setValue({value})"},
            new string[]{"Infragistics.Web.UI.EditorControls.WebTextEditor","$find({ClientID}).get_value()","$find({ClientID}).set_value({value})"},
            new string[]{"Infragistics.Web.UI.EditorControls.WebMaskEditor","$find({ClientID}).get_value()","$find({ClientID}).set_value({value})"},
            new string[]{"Infragistics.Web.UI.EditorControls.WebNumericEditor","$find({ClientID}).get_value()","$find({ClientID}).set_value({value})"},
            new string[]{"Infragistics.Web.UI.EditorControls.WebPercentEditor","$find({ClientID}).get_value()","$find({ClientID}).set_value({value})"},
            new string[]{"Infragistics.Web.UI.EditorControls.WebCurrencyEditor","$find({ClientID}).get_value()","$find({ClientID}).set_value({value})"},
            new string[]{"Infragistics.Web.UI.EditorControls.WebDateTimeEditor","$find({ClientID}).get_value()","$find({ClientID}).set_value({value})"},
            new string[]{"Infragistics.Web.UI.EditorControls.WebDatePicker","$find({ClientID}).get_value()","$find({ClientID}).set_value({value})"},
            new string[]{"Infragistics.Web.UI.EditorControls.WebMonthCalendar","$find({ClientID}).get_value()","$find({ClientID}).set_value({value})"}
        };
        /// <summary>
        /// Types listed here get no getter or setter even if they also appear in
        /// _supportedControls, and StraightenControlCollection leaves them out, though it still
        /// walks their children.
        /// </summary>
        private static string[] _excludedControls = new string[] {
            "System.Web.UI.WebControls.Label","System.Web.UI.WebControls.BaseDataList","System.Web.UI.WebControls.Button",
            "System.Web.UI.WebControls.TableRow","System.Web.UI.WebControls.Table","System.Web.UI.WebControls.TableCell",
            "System.Web.UI.WebControls.Image","System.Web.UI.WebControls.LinkButton","System.Web.UI.WebControls.DataListItem",
            "System.Web.UI.WebControls.FileUpload","System.Web.UI.WebControls.HyperLink","System.Web.UI.WebControls.LoginName",
            "System.Web.UI.WebControls.Panel","System.Web.UI.WebControls.SiteMapNodeItem","System.Web.UI.WebControls.ValidationSummary"
        };

        /// <summary>
        /// Both maps are shared by every collection instance and built lazily by InitStaticFields.
        /// They map a type full name to its index in the matching array, so a null lookup means
        /// "not listed".
        /// </summary>
        private static System.Collections.Hashtable _supportedControlMap;
        private static System.Collections.Hashtable _excludedControlMap;

        private RowEditingTemplate _editRow;
        #endregion // Members

        #region Constructors
        /// <summary>
        /// This should not be used
        /// </summary>
        public RowEditingClientBindingCollection() {
            InitStaticFields();
        }
        /// <summary>
        /// Initializes a new instance of the RowEditingClientBindingCollection class.
        /// </summary>
        public RowEditingClientBindingCollection(RowEditingTemplate editRow) {
            _editRow = editRow;
            InitStaticFields();
        }
        #endregion // Constructors
        #region Properties
        /// <summary>
        /// Returns the RowEditingTemplate instance that this collection is associated with
        /// </summary>
        public RowEditingTemplate RowEditing { get { return _editRow; } }
        
        #endregion // Properties
        #region Methods

        /// <summary>
        /// This runs from both constructors, so the static maps exist once any collection has been
        /// created. The null checks are not synchronized, so two threads can both build a map; each
        /// thread builds an identical table, so this is harmless.
        /// </summary>
        private void InitStaticFields() {
            if( _supportedControlMap == null ) {
                _supportedControlMap = new System.Collections.Hashtable( 10 );
                for( int i = 0; i < _supportedControls.Length; i++ ) {
                    _supportedControlMap[_supportedControls[i][0]] = i;
                }
            }
            if( _excludedControlMap == null ) {
                _excludedControlMap = new System.Collections.Hashtable( 10 );
                for( int i = 0; i < _excludedControls.Length; i++ ) {
                    _excludedControlMap[_excludedControls[i]] = i;
                }
            }
        }

        /// <summary>
        /// Returns a javascript string getter function associated with a given type name
        /// </summary>
        public static string JavaScriptGetter( Type controlType ) {
            // This relies on the static maps being built, which happens only after some
            // RowEditingClientBindingCollection has been constructed.
            string name = controlType.FullName;
            // The exclusion check comes first, so a type in both lists yields an empty string.
            // Matching is on the exact FullName, so a subclass of a supported control (for
            // example, a class derived from TextBox) gets an empty string.
            if( _excludedControlMap[name] == null && _supportedControlMap[name] != null ) {
                int i = (int)_supportedControlMap[name];
                return _supportedControls[i][1];
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns a javascript string setter function associated with a given type name
        /// </summary>
        public static string JavaScriptSetter( Type controlType ) {
            // The lookup works the same way as in JavaScriptGetter; it returns column 2 of the
            // matching row, or an empty string.
            string name = controlType.FullName;
            if( _excludedControlMap[name] == null && _supportedControlMap[name] != null ) {
                int i = (int)_supportedControlMap[name];
                return _supportedControls[i][2];
            }
            return string.Empty;
        }

        /// <summary>
        /// Analyzes the controls associated with a RowEditingTemplate
        /// </summary>
        public void SyncWithControls( ControlCollection controls ) {
        }

        /// <summary>
        /// This flattens the control tree depth-first into the list, in document order. Each
        /// control is checked before its children, and excluded or non-WebControl parents still
        /// have their children visited.
        /// </summary>
        private void StraightenControlCollection( ControlCollection controls, List<WebControl> list ) {
            foreach( Control control in controls ) {
                if( control is WebControl && _excludedControlMap[control.GetType().FullName] == null ) {
                    list.Add( control as WebControl );
                }
                StraightenControlCollection( control.Controls, list );
            }
        }

        /// <summary>
        /// Gets the index into the RowEditingClientBinding collection that represents the WebControl with the given ControlID
        /// </summary>
        protected internal int GetControlPosition( WebControl control ) {
            // The lookup compares against the control's own ID, not its ClientID. A control with a
            // null ID matches only a binding whose ControlID is null, and since ControlID defaults
            // to an empty string, that is not the usual case. The first match wins when there are
            // duplicates.
            for( int i = 0; i < this.Count; i++ ) {
                if( this[i].ControlID == control.ID )
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Used internally by the framework State Manangement
        /// </summary>
        protected internal override ICollectionObject CreateCollectionObject( string objectType ) {
            // The state manager rebuilds items by this type name; it must equal the string
            // returned by RowEditingClientBinding.GetObjectType, or restored items come back as
            // null.
            if( objectType == "RowEditingClientBinding" ) {
                return new RowEditingClientBinding();
            }
            return null;
        }

        /// <summary>
        /// Adds a new instance of the RowEditingClientBinding class to the collection
        /// </summary>
        public virtual int Add( RowEditingClientBinding item ) {
            // View-state tracking starts after the item is added, so changes made from here on are
            // recorded. OnAddedToCollection then sets the item's parent so that
            // SaveClientProperties can reach the template container.
            int num = base.InternalAdd( item );
            if( ( (IStateManager)this ).IsTrackingViewState ) {
                ( (IStateManager)item ).TrackViewState();
            }
            ( (ICollectionObject)item ).OnAddedToCollection( this );
            return num;
        }
        #endregion
        #region Indexer

        /// <summary>
        /// Gets or sets the RowEditingClientBinding at the specified array index.
        /// </summary>
        /// <param name="index">A zero-based integer index of the RowEditingClientBinding instance.</param>
        public new RowEditingClientBinding this[ int index ] {
            get { return (RowEditingClientBinding)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="RowEditingClientBinding"/> object in the collection
        ///  by column key.
        /// </summary>
        /// <param name="columnKey">The value of
        /// <see cref="RowEditingClientBinding.ColumnKey"/> property of the object.</param>
        public RowEditingClientBinding this[ string columnKey ] {
            // This is a linear, case-sensitive search that returns the first binding with the key,
            // or null if there is none. LoadClientCollections depends on the null result to skip
            // keys that are unknown.
            get {
                int count = this.Count;
                for( int i = 0; i < count; i++ ) {
                    if( this[i].ColumnKey == columnKey )
                        return this[i];
                }
                return null;
            }
        }
        #endregion // Indexer
    }

    #endregion

    #region RowEditingClientEvents Class
    /// <summary>
    /// Exposes the client-side events associated with the <see cref="RowEditingTemplate"/>
    /// </summary>
    public class RowEditingClientEvents : Infragistics.Web.UI.Framework.ClientEventsBase
    {
        #region Members
        /// <summary>
        /// These names are added to the base class names, so their slot IDs start at 1, after the
        /// base entry; TemplateOpeningID through TemplateClosedID must follow the order of this
        /// array.
        /// </summary>
        private string[] _namesLocal = new string[]{
            "TemplateOpening", "TemplateOpened", "TemplateClosing", "TemplateClosed"
        };
        private const int NumberOfPropertiesLocal = 4;
        /// <summary>
        /// This is the base entry plus the four local events: 1 + 4 = 5.
        /// </summary>
        protected const int NumberOfProperties = 5;

        //local properties
        private const int TemplateOpeningID = 1;
        private const int TemplateOpenedID = 2;
        private const int TemplateClosingID = 3;
        private const int TemplateClosedID = 4;
        private RowEditingTemplate _editRow;

        #endregion // Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the RowEditingClientEvents class.
        /// </summary>
        public RowEditingClientEvents( WebDataGrid owner, RowEditingTemplate editRow, bool trackViewState )
            : base( owner, trackViewState ) {
            AddNames( _namesLocal );
            _editRow = editRow;
        }

        #endregion // Constructors

        #region Properties
        RowEditingTemplate EditRow { get { return _editRow; } }

        /// <summary>
        /// Client-Side event fired after the TemplateContainer\RowEditingTemplate is opened but before opening animation
        /// begins.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LE_RowEditTemplate_TemplateOpening")]
        [NotifyParentProperty(true)]
        public string TemplateOpening {
            get { return GetProperty( TemplateOpeningID ); }
            set { SetProperty( TemplateOpeningID, value ); }
        }

        /// <summary>
        /// Client-Side event fired when the TemplateContainer\RowEditingTemplate is finished opening after the opening animation.
        /// </summary>
        [LocalizedDescription("LE_RowEditTemplate_TemplateOpened")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string TemplateOpened {
            get { return GetProperty( TemplateOpenedID ); }
            set { SetProperty( TemplateOpenedID, value ); }
        }

        /// <summary>
        /// Client-Side event fired after the TemplateContainer\RowEditingTemplate is closed but before closing animation
        /// begins.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LE_RowEditTemplate_TemplateClosing")]
        [NotifyParentProperty(true)]
        public string TemplateClosing {
            get { return GetProperty( TemplateClosingID ); }
            set { SetProperty( TemplateClosingID, value ); }
        }

        /// <summary>
        /// Client-Side event fired when the TemplateContainer\RowEditingTemplate is finished closing after the closing animation.
        /// </summary>
        [LocalizedDescription("LE_RowEditTemplate_TemplateClosed")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string TemplateClosed {
            get { return GetProperty( TemplateClosedID ); }
            set { SetProperty( TemplateClosedID, value ); }
        }
        #endregion // Properties

    }
        #endregion // RowEditingClientEvents Class

#if OTHER_COPY // built from Infragistics/Web.UI.v11.1/GridControls/RowEditingTemplate.cs
    #region RowEditingTemplate Class
    /// <summary>
    /// Represents the editing UI that appears over the top of a row
    /// when editing a Grid Row. This UI
    /// gets visible when the user enters the row editing mode
    /// <br />
    /// <div class="note"><p class="note"><b>Note:</b> When hosted inside an UpdatePanel the typed properties of this behavior are not initialized automatically during an asynchronous postback. To set these properties, handle the <control id="DataGrid">Databinding</control> event and set the typed behavior properties from there.</p></div>
    /// </summary>
	[GridBehaviorDesigner("Infragistics.Web.UI.Design.RowEditingTemplateDesigner,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[Infragistics.Web.UI.Framework.LocalizedDisplayName("BHVR_RowEditingTemplate")]
	[ParentObjectType(typeof(EditingCore))]
	[LocalizedDescription("BHVRD_RowEditingTemplate")]
    public class RowEditingTemplate : GridBehavior, ITemplateBehavior, IClearBehaviorColumnInfo
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the RowEditingTemplate class.
        /// <br />
        /// <br />
        /// <div class="note"><p class="note"><b>Note:</b> When hosted inside an UpdatePanel the typed properties of this behavior are not initialized automatically during an asynchronous postback. To set these properties, handle the <control id="DataGrid">Databinding</control> event and set the typed behavior properties from there.</p></div>
        /// <br />
        /// </summary>
        public RowEditingTemplate() {
        }
        #endregion // Constructor

        #region Private Members
        private RowEditModeActions _editModeActions;
        private RowEditingClientBindingCollection _clientBindings;
        /// <summary>
        /// These strings serve as the state keys for the OKButton and CancelButton values passed to
        /// GetValue and SetValue.
        /// </summary>
        private const string OKButtonID = "ERP0";
        private const string CancelButtonID = "ERP1";
        internal const string BehaviorName = "RowEditingTemplate";
        private GridBehaviorEvents.AfterGridRenderHandler _afterGridRender;
        private ITemplate _editRowTemplate;
        private TemplateContainer _editRowTemplateContainer;
        #endregion // Private Members

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
        [TypeConverter( typeof( System.ComponentModel.ExpandableObjectConverter ) )]
        [NotifyParentProperty( true )]
		[LocalizedDescription("LD_P_EditModeActions")]
        [PersistenceMode( PersistenceMode.InnerProperty )]
        public virtual RowEditModeActions EditModeActions {
            get {
                if( _editModeActions == null ) {
                    _editModeActions = new RowEditModeActions( );
                }
                return _editModeActions;
            }
        }
        /// <summary>
        /// The collection of <see cref="RowEditingClientBinding"/> instances
        /// </summary>
        [MergableProperty( false )]
        [DefaultValue( null )]
        [NotifyParentProperty( true )]
        [Editor( "Infragistics.Web.UI.Design.ClientBindingsUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
        [PersistenceMode( PersistenceMode.InnerProperty )]
		[LocalizedDescription("LD_P_ERT_CLIENTBINDINGS")]
		public virtual RowEditingClientBindingCollection ClientBindings {
            get {
                if( _clientBindings == null ) {
                    _clientBindings = CreateClientBindings();
                }
                return _clientBindings;
            }
        }

        /// <summary>
		/// Specifies the ID of the control inside the template that acts as the OK button.
		/// </summary>
		[Editor( "Infragistics.Web.UI.Design.TemplateButtonIDsUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]        
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        [LocalizedDescription( "LD_P_ERT_OKButton" )]
        public virtual string OKButton {
            get { return GetValue( OKButtonID, string.Empty ); }
            set { SetValue( OKButtonID, value ); }
        }
        /// <summary>
		/// Specifies the ID of the control inside the template that acts as the Cancel button.
		/// </summary>
		[Editor( "Infragistics.Web.UI.Design.TemplateButtonIDsUITypeEditor,Midenix.Web.Design.v9.2, Version=9.2.20092.2014, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[NotifyParentProperty( true )]
        [DefaultValue( "" )]
		[LocalizedDescription("LD_P_ERT_CancelButton")]
		public virtual string CancelButton {
            get { return GetValue( CancelButtonID, string.Empty ); }
            set { SetValue( CancelButtonID, value ); }
        }

        /// <summary>
        /// Specifies the z-index value of the dropdowns used in the editor...
        /// </summary>
        [LocalizedDescription("LD_P_ERT_DropDownZIndex")]
		[NotifyParentProperty( true )]
        [DefaultValue( 10000 )]
        public virtual int DropDownZIndex {
            get { return dropDownZIndex; }
            set { dropDownZIndex = value; }
        }
        /// <summary>
        /// Unlike the other properties, this value is a plain field and is not kept in the property
        /// state, so it does not persist across postbacks unless it is set again each time.
        /// </summary>
        private int dropDownZIndex = 10000;

        #region ClientEvents
       

        /// <summary>
        /// Client events for the row editing template
        /// </summary>
        [LocalizedCategory( "LC_Behavior" )]
        [TypeConverter( typeof( ExpandableObjectConverter ) )]
        [PersistenceMode( PersistenceMode.InnerProperty )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[LocalizedDescription("LD_P_ClientEvents")]
		[NotifyParentProperty(true)]
        public RowEditingClientEvents RowEditingClientEvents {
            get {
                return base.ClientEvents as RowEditingClientEvents;
            }
        }

        /// <summary>
        /// Returns a new instance of the RowEditingClientEvents class
        /// </summary>
        protected override Infragistics.Web.UI.Framework.ClientEventsBase CreateClientEvents() {
            return new RowEditingClientEvents( Grid, this, IsTrackingViewState );
        }

        /// <summary>
        /// Returns a new instance of the ClientBindings collection property. Overriding this
        /// property allows a derived class to return a collection of <see cref="RowEditingClientBinding"/>
        /// derived instances, or a derived collection class
        /// </summary>
        protected virtual RowEditingClientBindingCollection CreateClientBindings() {
            return new RowEditingClientBindingCollection( this );
        }

        #endregion // ClientEvents

        #region Overrides

		protected override int PropCount { get { return 1; } }
        public override string Name {
            get { return RowEditingTemplate.BehaviorName; }
        }

        /// <summary>
        /// Any previous handler is removed before a new one is added, so loading more than once
        /// does not render the template container twice.
        /// </summary>
        protected override void OnLoad() {
            if( _afterGridRender != null ) {
                Grid.BehaviorEvents.AfterGridRender -= _afterGridRender;
            }
            _afterGridRender = new GridBehaviorEvents.AfterGridRenderHandler( BehaviorEvents_AfterGridRender );
            Grid.BehaviorEvents.AfterGridRender += _afterGridRender;
        }

        /// <summary>
        /// The container is written after the grid markup as a hidden, absolutely positioned div.
        /// Its id matches the "tid" value written by SaveClientProperties so that the client script
        /// can find and show it.
        /// </summary>
        private void BehaviorEvents_AfterGridRender( object sender, RenderEventArgs e ) {
            if( HasRowEditingTemplate ) {
                e.Writer.AddAttribute( HtmlTextWriterAttribute.Id, TemplateContainer.ClientID );
                e.Writer.AddStyleAttribute( HtmlTextWriterStyle.Position, "absolute" );
                e.Writer.AddStyleAttribute( HtmlTextWriterStyle.Display, "none" );
                e.Writer.RenderBeginTag( HtmlTextWriterTag.Div );
                TemplateContainer.RenderControl( e.Writer );
                e.Writer.RenderEndTag();
            }
        }

        /// <summary>
        /// OnUnload does no null check here, so it relies on OnLoad having run first.
        /// </summary>
        protected override void OnUnload() {
            Grid.BehaviorEvents.AfterGridRender -= _afterGridRender;
        }

		protected override void RegisterScripts( List<ScriptReference> scriptReferences ) {
            base.RegisterScripts( scriptReferences );
            ScriptReference script = new ScriptReference();
            script.Assembly = this.GetType().Assembly.FullName;
            // The debug and release builds load different embedded resource names, so both
            // resources must exist in the assembly.
            script.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.GridControls.WebDataGrid.js.igWebDataGridRowEditingTemplate.js" : "Infragistics.Web.UI.GridControls.WebDataGrid.js_obf.igWebDataGridRowEditingTemplate.js";
            scriptReferences.Add( script );
            ScriptReference script2 = new ScriptReference();
            script2.Assembly = this.GetType().Assembly.FullName;
            script2.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.SharedScripts.igAnimation.js" : "Infragistics.Web.UI.SharedScripts_obf.igAnimation.js";
            scriptReferences.Add( script2 );
            ScriptReference script3 = new ScriptReference();
            script3.Assembly = this.GetType().Assembly.FullName;
            script3.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.SharedScripts.igDropDown.js" : "Infragistics.Web.UI.SharedScripts_obf.igDropDown.js";
            scriptReferences.Add( script3 );
        }

        /// <summary>
        /// Serializes client objects into a list
        /// </summary>
        protected override void SaveClientObjects( System.Collections.ArrayList propertyObjectList ) {
            // The editing actions are added before the base objects, so they sit at objects[0].
            // LoadClientObjects reads objects[0] and must keep the same order.
            propertyObjectList.Add( EditModeActions );
            base.SaveClientObjects( propertyObjectList );
        }

        /// <summary>
        /// Serializes client collections into a list
        /// </summary>
        protected override void SaveClientCollections( System.Collections.ArrayList collectionList ) {
            base.SaveClientCollections( collectionList );
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            // Bindings are serialized in the order they appear in the collection.
            // LoadClientCollections matches them again by column key, not by position.
            foreach( RowEditingClientBinding binding in ClientBindings ) {
                list.Add( binding );
            }
            collectionList.Add( list );
        }

        /// <summary>
        /// Loads client collections
        /// </summary>
        protected override void LoadClientCollections( object[] collections ) {
            // Only collections[0] is read, as a dictionary keyed by column key. A missing or null
            // entry loads nothing.
            Dictionary<string, object> dic = ( collections != null && collections.Length > 0 ) ? collections[0] as Dictionary<string, object> : null;
            RowEditingClientBinding binding;
            if( dic != null )
            foreach( KeyValuePair<string, object> pair in dic ) {
                binding = this.ClientBindings[pair.Key];
                if( binding != null ) {
                    ( (IClientState)binding ).LoadClientProperties( pair.Value as object[] );
                }
            }
        }

        /// <summary>
        /// Loads client objects
        /// </summary>
        protected override int LoadClientObjects( object[] objects ) {
            ( (IClientState)this.EditModeActions ).LoadClientState( objects[0] as object[] );
            return base.LoadClientObjects( objects );
        }
        protected override void LoadClientObjectsTransactionList() {
            ( (IClientState)this.EditModeActions ).LoadTransationList( false );
        }

        /// <summary>
		/// Provides an opportunity to alter the properties that will be written to the client
		/// </summary>
		protected override void SaveClientProperties() {          
            // Client properties are written only when a template container exists. Button IDs that
            // match no WebControl in the template are left out, so the client gets no OK or Cancel
            // wiring for them.
            if( HasRowEditingTemplate ) {
                WriteClientOnlyProperty( "tid", TemplateContainer.ClientID );
                WriteClientOnlyProperty( "ddzi", DropDownZIndex );
                WebControl ctrl;
                if( !string.IsNullOrEmpty( OKButton ) ) {
                    ctrl = TemplateContainer.FindControl( OKButton ) as WebControl;
                    if( ctrl != null ) {
                        WriteClientOnlyProperty( "okbtn", ctrl.ClientID );
                    }
                }
                if( !string.IsNullOrEmpty( CancelButton ) ) {
                    ctrl = TemplateContainer.FindControl( CancelButton ) as WebControl;
                    if( ctrl != null ) {
                        WriteClientOnlyProperty( "cbtn", ctrl.ClientID );
                    }
                }
            }
            base.SaveClientProperties();
		}
        /// <summary>
        /// A shallow copy takes only the base state. A deep copy shares the same ITemplate instance
        /// and clones each binding into the target's bindings.
        /// </summary>
        public override void CopyTo( Infragistics.Web.UI.Framework.ObjectBase obj, bool deep ) {
            base.CopyTo( obj, deep );
            RowEditingTemplate tmpl = (RowEditingTemplate)obj;
            if( deep ) {
                tmpl.Template = Template;
                RowEditingClientBinding binding;
                foreach( RowEditingClientBinding bind in ClientBindings ) {
                    binding = bind.Clone() as RowEditingClientBinding;
                    tmpl.ClientBindings.Add( binding );
                }
            }
        }
        #endregion // Overrides

        #region New Members
        /// <summary>
        /// Returns the instance of TemplateContainer that is set as the ContentTemplate propertied RowEditingTemplate tag
        /// </summary>
        [Browsable( false )]
        [PersistenceMode( PersistenceMode.InnerProperty )]
        public ITemplate Template {
            get { return _editRowTemplate; }
            set {
                _editRowTemplate = value;
            }
        }

        /// <summary>
        /// Gets the instance of TemplateContainer that is set as the ContentTemplate propertied RowEditingTemplate tag
        /// </summary>
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public TemplateContainer TemplateContainer {
            get {
                if( _editRowTemplateContainer == null ) {
                    _editRowTemplateContainer = new TemplateContainer( this );
                }
                return _editRowTemplateContainer;
            }
        }

        /// <summary>
        /// Will return true if the ContentTemplate property of the RowEditingTemplate tag is set
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public bool HasRowEditingTemplate {
            get {
                // In design mode this always reports false, so rendering and client property
                // output are skipped in the designer.
                if( Grid != null && Grid.RunBot.DesignMode ) {
                    return false;
                }
                // This is true once the TemplateContainer getter has been read, because the getter
                // creates the container. Reading TemplateContainer can therefore turn this flag
                // on, even when no template is set.
                return ( _editRowTemplateContainer != null );
            }
        }
        #endregion


        #region ITemplateBehavior implementation

        /// <summary>
        /// Implements <see cref="Infragistics.Web.UI.GridControls.ITemplateBehavior.GetTemplateNames"/>
        /// </summary>
        /// <returns>A string array of the template property names.</returns>
        public string[] GetTemplateNames() {
            return _templateNames;
        }

        private string[] _templateNames = new string[] 
            { 
                "Template", 
                SR.GetString("LD_RowEditingTemplate_TN_RowEditTemplate")
            };


        public void InstantiateTemplates() {
            // In debug builds only, the template is instantiated into a scratch container and the
            // bindings are checked for duplicate column keys or control IDs, which throws
            // InvalidOperationException. The scratch container is then dropped.
            if( !Grid.RunBot.DesignMode && HasRowEditingTemplate && FrameworkAssemblyRef.IsDebug ) {
                // Checks that the client bindings are valid; this is not possible from within the render phase.
                TemplateContainer cont = new TemplateContainer();
                Template.InstantiateIn( cont );
                System.Collections.Hashtable htable = new System.Collections.Hashtable();
                System.Collections.Hashtable htableIds = new System.Collections.Hashtable();
                foreach( RowEditingClientBinding bnd in ClientBindings ) {
                    // If a binding repeats both the key and the control ID, the error reports the
                    // key.
                    if( htable.ContainsKey( bnd.ColumnKey ) || htableIds.ContainsKey( bnd.ControlID ) ) {
                        if( htable.ContainsKey( bnd.ColumnKey ) ) {
                            throw new InvalidOperationException( string.Format( SR.GetString( "LE_EditRowClientBinding_DuplicateKey" ), bnd.ColumnKey ) );
                        } else {
                            throw new InvalidOperationException( string.Format( SR.GetString( "LE_EditRowClientBinding_DuplicateControlID" ), bnd.ControlID ) );
                        }
                    } else {
                        htable.Add( bnd.ColumnKey, null );
                        htableIds.Add( bnd.ControlID, null );
                    }
                }
                cont.Controls.Clear();
                cont = null;
            }
            // When disabled, the template is not instantiated or attached to the grid, but the
            // debug check above has already run.
            if( !Enabled ){ return;}

            // HasRowEditingTemplate is checked before TemplateContainer is read, because reading
            // TemplateContainer creates the container and would make the check true. The container
            // is added to the grid's template host before DataBind so that data-binding
            // expressions can resolve against it.
            if( !HasRowEditingTemplate && Template != null ) {
                TemplateContainer.Controls.Clear(); // just to be on the safe side.
                Template.InstantiateIn( TemplateContainer );
                Grid.TemplateContainerControl.Controls.Add( TemplateContainer );
                TemplateContainer.DataBind();
            } else {
                if( HasRowEditingTemplate && Template == null ) {
                    TemplateContainer.Controls.Clear();
                }
            }

            if( HasRowEditingTemplate ) {
                // SyncWithControls has an empty body here, so this call has no effect unless a
                // derived collection provides one.
                ClientBindings.SyncWithControls( TemplateContainer.Controls );
            }
        }

        #endregion // ITemplateBehavior implementation

        #region IClearBehaviorColumnInfo implementation

        /// <summary>
        /// Implementaion of the <see cref="IClearBehaviorColumnInfo.ClearBehaviorColumnInfo()"/>  method
        /// </summary>
        public void ClearBehaviorColumnInfo()
        {
            // Clearing the bindings removes every column-to-control mapping; the template itself
            // stays as it is.
            this.ClientBindings.Clear();
        }

        #endregion IClearBehaviorColumnInfo implementation
	}
    #endregion // RowEditingTemplate Class
#endif



    #region EditModeActions class -- object --
    [PersistenceMode( PersistenceMode.InnerProperty )]
    [TypeConverter( typeof( System.ComponentModel.ExpandableObjectConverter ) )]
    public class EditModeActions : Infragistics.Web.UI.Framework.ObjectBase
    {
        /// <summary>
        /// Gets or sets the mouse click action to bring the current cell into edit mode.
        /// </summary>
        /// <value>
        /// Specifies the conditions upon which a cell will become editable.</value>
		[DefaultValue( EditMouseClickAction.Double )]
        [LocalizedDescription("LD_P_MouseClickAction")]
        [NotifyParentProperty(true)]
        public virtual EditMouseClickAction MouseClick {
            get { 
                // Slot 0 defaults to Double here. RowEditModeActions overrides it with a default
                // of None.
                return (EditMouseClickAction)GetValue( 0, EditMouseClickAction.Double);
            }
            set { SetValue( 0, value ); }
        }

        [DefaultValue( true )]
        [NotifyParentProperty( true )]
        [LocalizedDescription("LD_P_EnableF2")]
        public virtual bool EnableF2 {
            get { return GetValue( 1, true ); }
            set { SetValue( 1, value ); }
        }

	    /// <summary>
        /// Gets or sets a value indicating whether a cell moved to via a click, or arrow key, should automatically get put into edit mode if the cell is capable of editing.<p></p>
        /// 
        /// </summary>
        [LocalizedDescription("LD_P_EnableOnActive")]
        [DefaultValue( false )]
        [NotifyParentProperty(true)]
		public virtual bool EnableOnActive{
            get { return GetValue( 2, false ); }
            set { SetValue( 2, value ); }
        }

        [DefaultValue( false )]
        [NotifyParentProperty( true )]
        [LocalizedDescription("LD_P_EnableOnKeyPress")]
        public virtual bool EnableOnKeyPress {
            get { return GetValue( 3, false ); }
            set { SetValue( 3, value ); }
        }
      
        /// <summary>
        /// These four slots (0 to 3) belong to the base class. The derived class adds slot 4 and
        /// raises the count to 5.
        /// </summary>
        protected override int PropCount {
            get { return 4; }
        }
        /// <summary>
        /// returns ""
        /// </summary>
        public override string ToString() {
            return "";
        }

    }
    #endregion //-- EditModeActions object -- 

    #region RowEditModeActions class -- object --
    
    public class RowEditModeActions : EditModeActions
    {
        /// <summary>
        /// Slot 4 holds RowSelectorMouseClick; this count must cover it.
        /// </summary>
        protected override int PropCount {
            get { return 5; }
        }

        /// <summary>
        /// Gets or sets the mouse click action to bring the current cell into edit mode.
        /// </summary>
        /// <value>
        /// Specifies the conditions upon which a cell will become editable.</value>
		[DefaultValue( EditMouseClickAction.None )]
        [LocalizedDescription("LD_P_MouseClickAction")]
        [NotifyParentProperty(true)]
        public override EditMouseClickAction MouseClick {
            get { 
                return (EditMouseClickAction)GetValue( 0, EditMouseClickAction.None);
            }
            set { SetValue( 0, value ); }
        }

        [DefaultValue( false )]
        [NotifyParentProperty( true )]
        [LocalizedDescription("LD_P_EnableF2")]
        public override bool EnableF2 {
            // Row editing turns F2 off by default, while single-cell editing turns it on.
            get { return GetValue( 1, false ); }
            set { SetValue( 1, value ); }
        }

	    /// <summary>
        /// Gets or sets the mouse click action on the row selector that brings the row into edit mode.
        /// </summary>
        [LocalizedDescription("LD_P_RowSelectorMouseClickAction")]
        [DefaultValue( EditMouseClickAction.Double )]
        [NotifyParentProperty(true)]
		public EditMouseClickAction RowSelectorMouseClick {
            get { 
                return (EditMouseClickAction)GetValue( 4, EditMouseClickAction.Double);
            }
            set { SetValue( 4, value ); }
        }
    }
    #endregion //-- RowEditModeActions object -- 
}
