/*
 * Binds data to a WebDropDown. The default binding is the control's DropDownItemBinding, the
 * target collection is its Items, and each record gets an item made by CallCreateItem. OnItemBound
 * passes every bound item to CallOnItemBound, wrapped in DropDownItemBoundEventArgs.
 */
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlTypes;

using Infragistics.Shared;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.ListControls
{
    public class DropDownDataBindingManager : DataBindingManager
    {
        private WebDropDown _dropDown;
        public DropDownDataBindingManager(WebControl control) : base(control) 
        {
            _dropDown = control as WebDropDown;
        }

        public override Framework.Data.DataBinding GetDefaultBinding()
        {
            return _dropDown.DropDownItemBinding;
        }

        protected internal override IList CreateCollection(IDataObject parent)
        {
            return _dropDown.Items as IList;
        }

        protected internal override IDataObject CreateWebObject(IList collection)
        {
            DropDownItemCollection c = collection as DropDownItemCollection;

            // The new item is added to the passed collection before it is returned, so the caller
            // gets an item already in that collection.
            CollectionUIObject co = _dropDown.CallCreateItem() as CollectionUIObject;

            c.Add(co as DropDownItem);

            return (IDataObject)co;
        }

        protected internal override void OnItemBound(IDataObject dataObject)
        {
            _dropDown.CallOnItemBound(new DropDownItemBoundEventArgs(dataObject as DropDownItem));
        }
    }
}
