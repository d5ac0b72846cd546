/*
 * Connects a WebDropDown server control to its client script. On render it sends CSS class names,
 * button image URLs, the page count and every item to the client, and registers the script
 * resources it needs. On postback, LoadClientPropsTransactionList records the value and selected
 * index before the client changes are applied. LoadClientCollectionsTransactionList compares them
 * afterward and queues ValueChanged or SelectionChanged pairs in EventList.
 * RaisePostDataChangedEvent then dispatches the queued pairs to the control, runs built-in
 * auto-filtering for item requests, and raises the multiple-selection change from a snapshot taken
 * in LoadClientCollections.
 */
using System;
using System.Collections;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.ListControls
{
    public class DropDownBot : ListBot
    {
        /// <summary>
        /// The owning control, cast with as. It is null when the IControlMain passed in is not a
        /// WebDropDown, and the members that use it do not check for that.
        /// </summary>
        private WebDropDown _dropDown;
        /// <summary>
        /// The selected items as they stand right after LoadClientCollections applied the posted
        /// item properties. RaisePostDataChangedEvent compares against it for multiple selection
        /// and then sets it back to null.
        /// </summary>
        private object[] _oldSelectedItems;
        /// <summary>
        /// The selected index before (_currentIndex) and after (_newIndex) the posted changes are
        /// applied; the two are compared only for single selection.
        /// </summary>
        private int _currentIndex, _newIndex;
        /// <summary>
        /// CurrentValue before and after the posted client properties are applied; _newValue keeps
        /// its earlier content when the posted property list is empty.
        /// </summary>
        private string _currentValue, _newValue;

        /// <summary>
        /// Set when the client posted no property changes, so the next
        /// LoadClientCollectionsTransactionList queues no change events; that method clears it
        /// again.
        /// </summary>
        private bool _skipEvents;

        #region Constructor
        public DropDownBot(IControlMain iControlMain) : base(iControlMain) 
        {
            _dropDown = iControlMain as WebDropDown;
        }
        #endregion

        #region SaveClientCollections
        /// <summary>
        /// Appends one ArrayList holding every item after whatever base added, so the items travel
        /// to the client as one more collection entry.
        /// </summary>
        protected override void SaveClientCollections(ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);
            
            ArrayList item = new ArrayList();

            foreach (DropDownItem g in _dropDown.Items)
            {
                item.Add(g);
            }
            
            collectionList.Add(item);
        }
        #endregion

        #region SaveClientObjects
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            base.SaveClientObjects(propertyObjectList);
        }
        #endregion

        #region SaveClientProperties
        /// <summary>
        /// Each CSS role is turned into its class string and written as a client-only property. The
        /// button images follow, and base writes its own properties last.
        /// </summary>
        protected override void SaveClientProperties()
        {
            StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ItemSelected);
            
            WriteClientOnlyProperty("dropDownItemHover", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ItemHover));
            WriteClientOnlyProperty("dropDownItemSelected", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ItemSelected));
            WriteClientOnlyProperty("dropDownItemDisabled", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ItemDisabled));
            WriteClientOnlyProperty("dropDownItemClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ItemNormal));
            WriteClientOnlyProperty("dropDownItemActiveClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ItemActive));
            WriteClientOnlyProperty("dropDownInputClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ValueInputNormal));
            WriteClientOnlyProperty("dropDownInputFocusClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ValueInputFocus));
            WriteClientOnlyProperty("dropDownInputHoverClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ValueInputHover));
            WriteClientOnlyProperty("dropDownInputDisabledClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ValueInputDisabled));
            
            WriteClientOnlyProperty("controlDisabledClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ControlDisabled));
            WriteClientOnlyProperty("controlClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ControlNormal));
            WriteClientOnlyProperty("dropDownButtonClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.DropDownButton));
            WriteClientOnlyProperty("controlAreaFocusClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ControlFocus));
            WriteClientOnlyProperty("controlAreaClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ControlArea));
            WriteClientOnlyProperty("controlAreaHoverClass", StyleBot.GetStyleClassString((Int32)DropDownCssClassRole.ControlHover));

            WriteClientOnlyProperty("pageCount", _dropDown.PageCount);

            // A null or empty ImageUrl falls back to igdd_DropDownButton.png in the resolved image
            // directory, so the client receives a normal-state image URL in both cases.
            if(_dropDown.Button.ImageUrl != null && _dropDown.Button.ImageUrl != string.Empty)
            {
                WriteClientOnlyProperty("dropDownButtonNormalImageUrl", StyleBot.ResolveImageUrl(_dropDown.Button.ImageUrl));
            }
            else
            {
                WriteClientOnlyProperty("dropDownButtonNormalImageUrl", StyleBot.ImageDirectoryResolved() + "igdd_DropDownButton.png");   
            }

            // Hover and pressed images have no fallback; when they are unset, the property is not
            // written at all.
            if (_dropDown.Button.HoverImageUrl != null && _dropDown.Button.HoverImageUrl != string.Empty)
            {
                WriteClientOnlyProperty("dropDownButtonHoverImageUrl", StyleBot.ResolveImageUrl(_dropDown.Button.HoverImageUrl));
            }

            if (_dropDown.Button.PressedImageUrl != null && _dropDown.Button.PressedImageUrl != string.Empty)
            {
                WriteClientOnlyProperty("dropDownButtonPressedImageUrl", StyleBot.ResolveImageUrl(_dropDown.Button.PressedImageUrl));
            }
 
            base.SaveClientProperties();
        }
        #endregion

        #region SaveViewState
        /// <summary>
        /// Wraps the base state as element 0 of an array. LoadViewState reads back exactly that
        /// slot, so any new state must be added at matching indexes in both methods.
        /// </summary>
        protected override object SaveViewState() 
        {
            return new object[]{
                base.SaveViewState()
            };
        }
        #endregion

        #region LoadClientCollections
        /// <summary>
        /// Expects data[0] to be a dictionary keyed by strings passed to ResolveItem, with property
        /// arrays as values. Entries whose key ResolveItem cannot map to an item are skipped.
        /// </summary>
        protected override void LoadClientCollections(object[] data)
        {
            System.Collections.Generic.Dictionary<string, object> col =   
                data[0] as System.Collections.Generic.Dictionary<string, object>;

            DropDownItem item;

            foreach (System.Collections.Generic.KeyValuePair<string, object> pair in col)
            {
                item = (DropDownItem)this.ResolveItem(pair.Key);
                
                if (item != null)
                {   
                    ((IClientState)item).LoadClientProperties(pair.Value as object[]);
                }   
            }

            // The snapshot is taken after the loop, so it already reflects the posted item
            // properties; RaisePostDataChangedEvent uses it as the old selection.
            DropDownItem[] items = _dropDown.SelectedItems.ToArray();
            _oldSelectedItems = items;
            
        }
        #endregion

        #region LoadClientObjects
        protected override Int32 LoadClientObjects(Object[] objects)
        {
            return 0;
        }
        #endregion

        #region LoadClientObjectsTransactionList
        protected override void LoadClientObjectsTransactionList()
        {
            
        }
        #endregion

        #region LoadClientCollectionsTransactionList
        /// <summary>
        /// Depends on LoadClientPropsTransactionList having set _currentValue, _currentIndex and
        /// _newValue earlier in the same postback. Example: CurrentValue was "A" and the client
        /// posted "B", so a ValueChanged pair with new "B" and old "A" is queued. With single
        /// selection and the index moving from 2 to 5, a SelectionChanged pair with 5 and 2 is
        /// queued.
        /// </summary>
        protected override void LoadClientCollectionsTransactionList(Object[] collections)
        {
            base.LoadClientCollectionsTransactionList(collections);
            
            // Read after base has applied the posted collection transactions, so it is the index
            // the client ended with.
            _newIndex = _dropDown.SelectedItemIndex;

            if (_skipEvents)
            {
                _skipEvents = false;
                return;
            }

            // A null _newValue queues nothing. The comparison uses string Equals, so "a" and "A"
            // count as different values.
            if (_newValue != null && !(_newValue.Equals(_currentValue)))
            {
                DropDownValueChangedEventArgs eventArgs = new DropDownValueChangedEventArgs(
                    _newValue,
                    _currentValue);

                this.EventList.Add(new Pair("ValueChanged", eventArgs));
            }

            // Multiple selection is skipped here; RaisePostDataChangedEvent compares item arrays
            // for it instead.
            if (!_dropDown.EnableMultipleSelection && _newIndex != _currentIndex)
            {
                DropDownSelectionChangedEventArgs eventArgs = new DropDownSelectionChangedEventArgs(
                    _newIndex,
                    _currentIndex);

                this.EventList.Add(new Pair("SelectionChanged", eventArgs));
            }
        }
        #endregion

        #region LoadClientPropsTransactionList
        /// <summary>
        /// Captures CurrentValue and SelectedItemIndex before base applies the posted properties,
        /// then reads CurrentValue again afterward. A null or empty list sets _skipEvents and
        /// returns before base runs, so no client property is applied and _newValue keeps its
        /// earlier content.
        /// </summary>
        protected override void LoadClientPropsTransactionList(
            System.Collections.Generic.Dictionary<string, object> list)
        {
            _currentValue = _dropDown.CurrentValue;
            _currentIndex = _dropDown.SelectedItemIndex;

            if (list == null || list.Count == 0)
            {
                _skipEvents = true;
                return;
            }

            base.LoadClientPropsTransactionList(list);

            _newValue = _dropDown.CurrentValue;
        }
        #endregion

        #region LoadViewState
        /// <summary>
        /// Casts savedState to object[] and hands slot 0 to base, matching the layout written by
        /// SaveViewState.
        /// </summary>
        protected override void LoadViewState(Object savedState)
        {
            object[] state = (object[])savedState;

            base.LoadViewState(state[0]);
        }
        #endregion

        #region PopulateScriptDescriptor
        /// <summary>
        /// Base fills the descriptor first; Name and Type are then overwritten with the control ID
        /// and the client WebDropDown type name.
        /// </summary>
        protected internal override void PopulateScriptDescriptor(System.Web.UI.ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);

            descriptor.Name = this.Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebDropDown";
        }
        #endregion

        #region RegisterScripts
        /// <summary>
        /// Adds three embedded scripts after the base ones: the drop-down control script from this
        /// assembly, and the shared animation and drop-down scripts from the assembly holding
        /// ControlMain. FrameworkAssemblyRef.IsDebug picks between two resource names for each one.
        /// </summary>
        protected override void RegisterScripts(System.Collections.Generic.List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);

            ScriptReference igScriptReference = new ScriptReference();

            igScriptReference.Assembly = this.GetType().Assembly.FullName;
            igScriptReference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.ListControls.WebDropDown.js.igDropDown.js"
                : "Infragistics.Web.UI.ListControls.WebDropDown.js_obf.igDropDown.js";
            
            scriptReferences.Add(igScriptReference);

            ScriptReference igAnimationScriptReference = new ScriptReference();

            igAnimationScriptReference.Assembly = typeof(ControlMain).Assembly.FullName;
            igAnimationScriptReference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.SharedScripts.igAnimation.js"
                : "Infragistics.Web.UI.SharedScripts_obf.igAnimation.js";

            scriptReferences.Add(igAnimationScriptReference);

            ScriptReference igDropDownScriptReference = new ScriptReference();

            igDropDownScriptReference.Assembly = typeof(ControlMain).Assembly.FullName;
            igDropDownScriptReference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.SharedScripts.igDropDown.js"
                : "Infragistics.Web.UI.SharedScripts_obf.igDropDown.js";

            scriptReferences.Add(igDropDownScriptReference);            
        }
        #endregion       
        
        #region PropCount
        protected override Int32 PropCount
        {
            get
            {
                return 48;
            }
        }
        #endregion

        #region EnsureFlags
        /// <summary>
        /// Sets the client UI flag defaults after base: enabled, hoverable and selectable are on,
        /// while dragging and dropping are off.
        /// </summary>
        protected override void EnsureFlags()
        {
            base.EnsureFlags();
            
            EnsureFlag(ClientUIFlags.Enabled, DefaultableBoolean.True);
            EnsureFlag(ClientUIFlags.Hoverable, DefaultableBoolean.True);
            EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.False);
            EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.False);
            
            EnsureFlag(ClientUIFlags.Selectable, DefaultableBoolean.True);
        }
        #endregion

        #region DeferLoadPostDataProcessing
        /// <summary>
        /// True only when view state is disabled and Items is empty; in every other case post data
        /// processing is not deferred.
        /// </summary>
        protected override Boolean DeferLoadPostDataProcessing
        {
            get
            {
                if (!_dropDown.EnableViewState && _dropDown.Items.Count == 0)
                {
                    return true;
                }

                return false;
            }
        }
        #endregion        

        /// <summary>
        /// Walks EventList and acts only on pairs whose First is a string, matching it against the
        /// known event names. Added, removed, inserted, ValueChanged and SelectionChanged are
        /// raised only when a server handler is registered in DropDownEvents. After the loop it
        /// raises the multiple-selection change.
        /// </summary>
        protected override void RaisePostDataChangedEvent()
        {
            foreach(Pair p in EventList)
            {
                if(p.First is string)
                {
                    if((string)p.First == "itemsRequested")
                    {
                        // As data changes we need to get back the user to first page.
                        if (_dropDown.EnablePaging)
                        {
                            _dropDown.CurrentPage = 0;
                        }

                        // A registered ItemsRequested handler replaces the built-in filtering
                        // entirely; otherwise the data source is filtered on TextField and
                        // rebound.
                        if (_dropDown.DropDownEvents["ItemsRequested"] != null)
                        {                            
                            _dropDown.OnItemsRequested(p.Second as DropDownItemsRequestedEventArgs);
                        }
                        else
                        {
                            _dropDown.PreviousFilterValue = _dropDown.CurrentValue;

                            string currentRowFilterExpression = _dropDown.GetFilterRuleString(_dropDown.TextField, null);
                            string oldRowFilterExpression = _dropDown.OldFilterExpression;
                            
                            // The previously applied expression is removed from the adapter only
                            // when one exists and the adapter is a DataViewDataSourceAdapter.
                            if (!String.IsNullOrEmpty(oldRowFilterExpression))
                            {
                                DataViewDataSourceAdapter likeDataAdapter =
                                    _dropDown.GetDataView().DataAdapter as DataViewDataSourceAdapter;

                                if (likeDataAdapter is DataViewDataSourceAdapter)
                                {
                                    likeDataAdapter.ClearPartOfRowFilter(oldRowFilterExpression);
                                }
                            }
                            
                            _dropDown.GetDataView().OwnerDataSource.RowFilter = currentRowFilterExpression;
                            // Stored so the next items request can clear this same expression.
                            _dropDown.OldFilterExpression = currentRowFilterExpression;

                            // A non-empty filter caps the rows read at AutoFilterResultSize; an
                            // empty filter sets MaximumRows back to 0 before DataBind reloads the
                            // items.
                            if (currentRowFilterExpression != string.Empty)
                            {
                                _dropDown.GetDataView().OwnerDataSource.MaximumRows = _dropDown.AutoFilterResultSize;
                            }
                            else
                            {
                                _dropDown.GetDataView().OwnerDataSource.MaximumRows = 0;
                            }
                            _dropDown.DataBind();
                        }
                    }
                    else if((string)p.First == "added")
                    {
                        // We are checking if any event is being handled at server and if not then we will
                        // skip the postback event raising.
                        if(_dropDown.DropDownEvents["ItemAdded"] != null)
                        {
                            _dropDown.OnItemAdded(p.Second as DropDownItemAddedEventArgs);
                        }
                    }
                    else if((string)p.First == "removed")
                    {
                        if(_dropDown.DropDownEvents["ItemRemoved"] != null)
                        {
                            _dropDown.OnItemRemoved(p.Second as DropDownItemRemovedEventArgs);
                        }
                    }                
                    else if((string)p.First == "inserted")
                    {
                        if(_dropDown.DropDownEvents["ItemInserted"] != null)
                        {
                            _dropDown.OnItemInserted(p.Second as DropDownItemInsertedEventArgs);
                        }
                    }
                    else if ((string)p.First == "ValueChanged")
                    {
                        if (_dropDown.DropDownEvents["ValueChanged"] != null)
                        {
                            _dropDown.OnValueChanged(p.Second as DropDownValueChangedEventArgs);
                        }
                    }
                    else if ((string)p.First == "SelectionChanged")
                    {
                        if (_dropDown.DropDownEvents["SelectionChanged"] != null)
                        {
                            _dropDown.OnSelectionChanged(p.Second as DropDownSelectionChangedEventArgs);
                        }
                    }
                }
            }

            // Multiple selection raises SelectionChanged with the current and snapshot arrays only
            // when ShouldFireMultipleSelect is true and LoadClientCollections took a snapshot.
            // This call skips the DropDownEvents check used for queued events. The snapshot is
            // cleared either way, so it fires at most once per snapshot.
            bool retVal = _dropDown.ShouldFireMultipleSelect;

            if (_dropDown.EnableMultipleSelection && _oldSelectedItems != null)
            {                
                if (retVal)
                {
                    DropDownItem[] newSelectedItems = _dropDown.SelectedItems.ToArray();

                    DropDownSelectionChangedEventArgs eventArgs =
                       new DropDownSelectionChangedEventArgs(_dropDown.SelectedItems.ToArray(), _oldSelectedItems);

                    _dropDown.OnSelectionChanged(eventArgs);                    
                }

                _oldSelectedItems = null;                
            }

         }

        /// <summary>
        /// Handles property index 0 when the posted flags include Selected: it queues a
        /// DropDownItemEventArgs under the integer index and returns true. Any other property, for
        /// example propIndex 1, or index 0 without Selected, goes to base.
        /// </summary>
        protected override bool FormatCollectionEvent(ListItem item, Int32 propIndex, Object value)
        {
            if (propIndex == 0 && StateBot.CheckBoolFlag((Int32)value, ClientUIFlags.Selected))
            {
                DropDownItemEventArgs e = new DropDownItemEventArgs(item as DropDownItem);

                this.EventList.Add(new Pair(propIndex, e));

                return true;
            }
            else
            {
                return base.FormatCollectionEvent(item, propIndex, value);
            }
        }

        /// <summary>
        /// Declares the 26 style roles for app styling, together with the WebDropDown name, the
        /// ig_dropDown.css file name and the igdd_ string that also prefixes the default button
        /// image name.
        /// </summary>
        protected override AppStyleInfo AppStyleInfo()
        {
            RoleInfo[] roles = new RoleInfo[] {
                new RoleInfo("Control", 0, null, 0), 
                new RoleInfo("ControlDisabled", 8, null, 0),
                new RoleInfo("ControlHover", 6, null, 0),
                new RoleInfo("ControlFocus", -1, null, 0),
                new RoleInfo("ControlArea", -1, null, 0),
                new RoleInfo("ValueDisplay", -1, null, 0),
                new RoleInfo("ValueDisplayHover", 6, null, 0),
                new RoleInfo("ValueDisplayFocus", -1, null, 0),
                new RoleInfo("ValueDisplayDisabled", 8, null, 0),
                new RoleInfo("ValueDisplayReadOnly", -1, null, 0),
                new RoleInfo("DropDownList", -1, null, 0),
                new RoleInfo("DropDownListHover", 6, null, 0),
                new RoleInfo("DropDownListReadOnly", -1, null, 0),
                new RoleInfo("DropDownListContainer", -1, null, 0),
                new RoleInfo("DropDownListContainerHover", -1, null, 0),
                new RoleInfo("DropDownButton", -1, null, 0),
                new RoleInfo("DropDownButtonHover", 3, null, 0),
                new RoleInfo("ListItem", -1, null, 0),
                new RoleInfo("ListItemActive", -1, null, 0),
                new RoleInfo("ListItemHover", -1, null, 0),
                new RoleInfo("ListItemSelected", -1, null, 0),
                new RoleInfo("ListItemDisabled", -1, null, 0),
                new RoleInfo("Pager", -1, null, 0),
                new RoleInfo("LoadingItemsMessage", -1, null, 0),
                new RoleInfo("PageCurrent", -1, null, 0),
                new RoleInfo("PageLink", -1, null, 0)
                };

            return new AppStyleInfo("WebDropDown", "ig_dropDown.css", "igdd_", roles);
        }

        /// <summary>
        /// Returns false once either LoadingItemsMessageText or LoadingItemsMessageTemplate is set,
        /// and true only when both are null.
        /// </summary>
        protected override Boolean SupportsAjaxIndicator
        {
            get
            {
                if (_dropDown.LoadingItemsMessageText != null || _dropDown.LoadingItemsMessageTemplate != null)
                    return false;

                return true;
            }
        }
    }
}
