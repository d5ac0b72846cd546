/*
 * Server-side helper for the WebDataMenu control that prepares what the browser needs to rebuild
 * the menu and turns posted client changes back into server events. Rendering starts with the
 * script descriptor and script references, then saves the client properties, collections and
 * objects. On postback, LoadClientCollections pushes posted values into the resolved items.
 * FormatCollectionEvent then queues click and selection pairs in EventList, and
 * RaisePostDataChangedEvent replays that list in order against the menu. ApplyControlState
 * restores the selected item from control state, and AppStyleInfo lists the styling roles for both
 * orientations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using Infragistics.Web.UI.NavigationControls;


namespace Infragistics.Web.UI.Framework
{
    /// <summary>
    /// Specialises NavBot for WebDataMenu, so every override here calls into or extends the NavBot
    /// pipeline rather than replacing it.
    /// </summary>
    internal class DataMenuBot : NavBot
    {
        /// <summary>
        /// Typed reference to the owning menu, set once in the constructor and shared by every
        /// override below.
        /// </summary>
        private WebDataMenu _dataMenu;


        public DataMenuBot(IControlMain iControlMain) : base (iControlMain) 
        {
            // The owner is expected to be a WebDataMenu: with any other IControlMain the `as` cast
            // leaves _dataMenu null, and every member that uses it throws NullReferenceException.
            _dataMenu = iControlMain as WebDataMenu;
        }

        private WebDataMenu DataMenu
        {
            get
            {
                return _dataMenu;
            }
        }

        /// <summary>
        /// Runs after the base fills the descriptor, then names the client component after the
        /// control ID and sets the client class to instantiate.
        /// </summary>
        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);

            descriptor.Name = Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebDataMenu";

        }

        /// <summary>
        /// Appends three references after those the base adds: the shared animation script from the
        /// framework assembly, then the menu script and the item script from the assembly that
        /// holds WebDataMenu.
        /// </summary>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            base.RegisterScripts(scriptReferences);

            string myAsm = typeof(WebDataMenu).Assembly.FullName;

            ScriptReference reference;

            reference = new ScriptReference();
            reference.Assembly = typeof(FrameworkAssemblyRef).Assembly.FullName;
            // FrameworkAssemblyRef.IsDebug picks which of the two embedded resource names is
            // referenced, and the same switch is repeated for each script below.
            reference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.SharedScripts.igAnimation.js" : "Infragistics.Web.UI.SharedScripts_obf.igAnimation.js";
            scriptReferences.Add(reference);

            reference = new ScriptReference();
            reference.Assembly = myAsm;
            reference.Name = "Infragistics.Web.UI.NavigationControls.WebDataMenu.js.igWebDataMenu.js";
            reference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.NavigationControls.WebDataMenu.js.igWebDataMenu.js" : "Infragistics.Web.UI.NavigationControls.WebDataMenu.js_obf.igWebDataMenu.js";
            scriptReferences.Add(reference);

            reference = new ScriptReference();
            reference.Assembly = myAsm;
            reference.Name = "Infragistics.Web.UI.NavigationControls.WebDataMenu.js.igDataMenuItem.js";
            reference.Name = FrameworkAssemblyRef.IsDebug ? "Infragistics.Web.UI.NavigationControls.WebDataMenu.js.igDataMenuItem.js" : "Infragistics.Web.UI.NavigationControls.WebDataMenu.js_obf.igDataMenuItem.js";
            scriptReferences.Add(reference);
        }

        /// <summary>
        /// Only forwards to the base, so the menu adds no client properties through this path.
        /// </summary>
        protected internal void WriteClientProperties(StringBuilder builder)
        {
            base.WriteClientProperties(builder);
        }

        /// <summary>
        /// Appends the menu's full item list, as held in Allitems, after whatever collections the
        /// base saved.
        /// </summary>
        protected override void SaveClientCollections(ArrayList collectionList)
        {
            base.SaveClientCollections(collectionList);

            ArrayList list = _dataMenu.Allitems;

            collectionList.Add(list);
        }

        /// <summary>
        /// Reads the first posted element as a map from item address to that item's posted property
        /// array. Each address is resolved to a DataMenuItem, and the array is handed to it. An
        /// address that resolves to null is skipped.
        /// </summary>
        protected override void LoadClientCollections(object[] data)
        {
            Dictionary<string, object> edit = data[0] as Dictionary<string, object>;

            DataMenuItem item;

            foreach (KeyValuePair<string, object> pair in edit)
            {
                item = (DataMenuItem)ResolveItem(pair.Key);

                if (item != null)
                {
                    item.CallLoadClientProperties(pair.Value as object[]);
                }
            }     
        }

        /// <summary>
        /// Order fixes each object's position in the list: menu-wide ItemSettings and GroupSettings
        /// first, then the base objects, then one GroupSettings per item.
        /// </summary>
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            propertyObjectList.Add(_dataMenu.ItemSettings);
            propertyObjectList.Add(_dataMenu.GroupSettings);

            base.SaveClientObjects(propertyObjectList);

            foreach (DataMenuItem item in DataMenu.Allitems)
            {
                // Before an item's group settings are saved, its FullAddress is copied into them
                // so the saved object carries the address of the item it belongs to.
                item.GroupSettings.ItemsFullAddress = item.FullAddress;
                propertyObjectList.Add(item.GroupSettings);
            }
        }


        /// <summary>
        /// Sends the menu's resolved CSS class strings to the client under short keys, one per
        /// vertical and horizontal style class, plus the item count and tab index. These are
        /// written before the base properties.
        /// </summary>
        protected override void SaveClientProperties()
        {
            WriteClientOnlyProperty("mvDisabled",           StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Disabled));           
            WriteClientOnlyProperty("mvActive",             StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Active));             
            WriteClientOnlyProperty("mgvRoot",              StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Group_Root));              
            WriteClientOnlyProperty("mivRoot",              StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Root));              
            WriteClientOnlyProperty("mivIcon",              StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Icon));              
            WriteClientOnlyProperty("mivRootLink",          StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Root_Link));          
            WriteClientOnlyProperty("mivRootHover",         StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Root_Hover));         
            WriteClientOnlyProperty("mivRootActive",        StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Root_Active));        
            WriteClientOnlyProperty("mivRootSelected",      StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Root_Selected));      
            WriteClientOnlyProperty("mivRootDisabled",      StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Root_Disabled));      
            WriteClientOnlyProperty("mgv",                  StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Group));                  
            WriteClientOnlyProperty("miv",                  StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item));                  
            WriteClientOnlyProperty("mivLink",              StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Link));              
            WriteClientOnlyProperty("mivParent",            StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Parent));            
            WriteClientOnlyProperty("mivParentLink",        StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Parent_Link));        
            WriteClientOnlyProperty("mivActive",            StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Active));            
            WriteClientOnlyProperty("mivHover",             StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Hover));             
            WriteClientOnlyProperty("mivDisabled",          StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Disabled));          
            WriteClientOnlyProperty("mivSelected",          StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Vertical_Item_Selected));          
            WriteClientOnlyProperty("mhDisabled",           StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Disabled));           
            WriteClientOnlyProperty("mhActive",             StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizonte_Active));              
            WriteClientOnlyProperty("mghRoot",              StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Group_Root));         
            WriteClientOnlyProperty("mihRoot",              StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Root));          
            WriteClientOnlyProperty("mihIcon",              StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Icon));          
            WriteClientOnlyProperty("mihRootLink",          StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Root_Link));     
            WriteClientOnlyProperty("mihRootHover",         StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Root_Hover));    
            WriteClientOnlyProperty("mihRootActive",        StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Root_Active));   
            WriteClientOnlyProperty("mihRootSelected",      StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Root_Selected)); 
            WriteClientOnlyProperty("mihRootDisabled",      StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Root_Disabled)); 
            WriteClientOnlyProperty("mgh",                  StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Group));              
            WriteClientOnlyProperty("mih",                  StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item));               
            WriteClientOnlyProperty("mihLink",              StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Link));          
            WriteClientOnlyProperty("mihParent",            StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Parent));        
            WriteClientOnlyProperty("mihParentLink",        StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Parent_Link));   
            WriteClientOnlyProperty("mihActive",            StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Active));        
            WriteClientOnlyProperty("mihHover",             StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Hover));         
            WriteClientOnlyProperty("mihDisabled",          StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Disabled));      
            WriteClientOnlyProperty("mihSelected",          StyleBot.GetStyleClassString((int)DataMenuStyleClasses.DataMenu_Horizontal_Item_Selected));       
            // "gsc" is the number of entries in Allitems at render time; for example a menu with 3
            // items gives 3.
            WriteClientOnlyProperty("gsc",                  DataMenu.Allitems.Count);
            WriteClientOnlyProperty("tabIndex",             DataMenu.TabIndex.ToString());

            base.SaveClientProperties();
        }

        /// <summary>
        /// Turns a posted item property change into a queued server event. A change to Clicked
        /// always queues a click. A change to UIFlagsE queues a selection only when the posted
        /// flags have the Selected bit set. In both cases it returns true so the base does not
        /// handle that change, and every other change goes to the base.
        /// </summary>
        protected override bool FormatCollectionEvent(NavItem item, int propIndex, object value)
        {
            if (propIndex == (int)DataMenuItemProps.Clicked)
            {
                DataMenuItemEventArgs args = new DataMenuItemEventArgs(item as DataMenuItem);

                // The pair stores the property index with the event args;
                // RaisePostDataChangedEvent switches on the index to pick the event to raise.
                EventList.Add(new Pair((int)DataMenuItemProps.Clicked, args));

                return true;
            }
            else
            {
                if (propIndex == (int)DataMenuItemProps.UIFlagsE && StateBot.CheckBoolFlag((int)value, ClientUIFlags.Selected))
                {
                    DataMenuItemEventArgs args = new DataMenuItemEventArgs(item as DataMenuItem);

                    EventList.Add(new Pair(propIndex, args));

                    return true;
                }
            }

            // A UIFlagsE change without the Selected bit, or any other property, reaches the base
            // here.
            return base.FormatCollectionEvent(item, propIndex, value);
        }

        /// <summary>
        /// Exposes the base EventList to other code in this assembly.
        /// </summary>
        internal List<Pair> EventListInternal
        {
            get
            {
                return base.EventList;
            }
        }

        /// <summary>
        /// Exposes the base TransactionLists to other code in this assembly.
        /// </summary>
        internal object[] TransactionListsInternal
        {
            get
            {
                return base.TransactionLists;
            }
        }

        /// <summary>
        /// Replays queued events in the order FormatCollectionEvent added them. Pairs with any
        /// other index are ignored, and the base is not called.
        /// </summary>
        protected override void RaisePostDataChangedEvent()
        {
            foreach (Pair item in EventList)
            {
                if ((int)item.First == (int)DataMenuItemProps.UIFlagsE)
                {
                    DataMenuItemEventArgs args = item.Second as DataMenuItemEventArgs;

                    // SelectedItem is updated before OnItemSelected fires, so handlers already see
                    // the new selection.
                    _dataMenu.SelectedItem = args.Item;

                    _dataMenu.OnItemSelected(args);
                }
                else if ((int)item.First == (int)DataMenuItemProps.Clicked)
                {
                    DataMenuItemEventArgs args = item.Second as DataMenuItemEventArgs;

                    _dataMenu.OnItemClick(args);
                }
            }
        }

        /// <summary>
        /// Postback processing is deferred only when the base reports that view state has not been
        /// loaded and the menu has no items yet, so posted item addresses would have nothing to
        /// resolve against. In all other cases it runs normally.
        /// </summary>
        protected override bool DeferLoadPostDataProcessing
        {
            get
            {
                if (base.LoadViewStateCalled == false && _dataMenu.Items.Count == 0)
                {
                    return true;
                }

                return false;
            }
        }

        protected internal override void HandleRaisePostDataChangedEvent()
        {
            base.HandleRaisePostDataChangedEvent();
        }

        
        /// <summary>
        /// Number of property slots the base allocates, taken from the DataMenuProps enumeration.
        /// </summary>
        protected override int PropCount
        {
            get
            {
                return (int)DataMenuProps.PropCount;
            }
        }

        /// <summary>
        /// After the base flags are set, dragging and dropping are switched off by default for the
        /// menu.
        /// </summary>
        protected override void EnsureFlags()
        {
            base.EnsureFlags();

            EnsureFlag(ClientUIFlags.Draggable, DefaultableBoolean.False);
            EnsureFlag(ClientUIFlags.Droppable, DefaultableBoolean.False);
        }


        /// <summary>
        /// Control state is a Pair whose Second holds the selected item's address. A null state or
        /// an empty address leaves the current selection unchanged. Otherwise the address is
        /// resolved through ResolveItem and the result becomes the selected item.
        /// </summary>
        protected override void ApplyControlState()
        {
            Pair controlState = (Pair)_dataMenu.ControlState;
            
            if (controlState != null)
            {
                List<Pair> transactionList = (List<Pair>)controlState.First;
                    
                string selectedItemAddress = (string)controlState.Second;

                if (string.IsNullOrEmpty(selectedItemAddress) == false)
                {
                    DataMenuItem selectedItem = (DataMenuItem)ResolveItem(selectedItemAddress);

                    _dataMenu.SelectedItem = selectedItem;
                }
            }
        }


        /// <summary>
        /// Describes the menu to the app-styling system: the control ID, the stylesheet
        /// "ig_datamenu.css", the "igdm_" class prefix and one role per styled part. Roles for both
        /// vertical and horizontal layouts are listed, so a style set can cover either orientation.
        /// </summary>
        protected override AppStyleInfo AppStyleInfo()
        {
            string tempSelector = ".igdm_" + StyleInfoCatalog.SelectorStyleSetNamePlaceHolder;

            RoleInfo[] roles = new RoleInfo[] { 
                //VERTICAL
                new RoleInfo("ControlVertical",                 0, null, RoleConsts.State_None),
                new RoleInfo("ControlVerticalActive",           -1, null, RoleConsts.State_None),
                new RoleInfo("ControlVerticalDisabled",         -1, null, RoleConsts.State_None),
                new RoleInfo("MenuGroupVerticalRoot",           -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalRoot",            -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalIcon",            -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalRootLink",        -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalRootSelected",    -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalRootActive",      -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalRootHover",       -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalRootDisabled",    -1, null, RoleConsts.State_None),
                new RoleInfo("MenuGroupVertical",               -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVertical",                -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalLink",            -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalParent",          -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalParentLink",      -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalSelected",        -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalActive",          -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalHover",           -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalDisabled",        -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemVerticalSeparator",       -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollContainerVertical",     -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollerRootTop",             -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollerRootBottom",          -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollerTop",                 -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollerBottom",              -1, null, RoleConsts.State_None),

                //HORIZONTAL
                new RoleInfo("ControlHorizontal",                 0, null, RoleConsts.State_None),
                new RoleInfo("ControlHorizontalActive",           -1, null, RoleConsts.State_None),
                new RoleInfo("ControlHorizontalDisabled",         -1, null, RoleConsts.State_None),
                new RoleInfo("MenuGroupHorizontalRoot",           -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalRoot",            -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalIcon",            -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalRootLink",        -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalRootSelected",    -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalRootActive",      -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalRootHover",       -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalRootDisabled",    -1, null, RoleConsts.State_None),
                new RoleInfo("MenuGroupHorizontal",               -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontal",                -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalLink",            -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalParent",          -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalParentLink",      -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalSelected",        -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalActive",          -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalHover",           -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalDisabled",        -1, null, RoleConsts.State_None),
                new RoleInfo("MenuItemHorizontalSeparator",       -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollContainerHorizontal",     -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollerRootLeft",              -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollerRootRight",             -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollerLeft",                  -1, null, RoleConsts.State_None),
                new RoleInfo("MenuScrollerRight",                 -1, null, RoleConsts.State_None) };

            return new AppStyleInfo(ControlIDs.WebDataMenu, "ig_datamenu.css", "igdm_", roles);
        }
    }
}
