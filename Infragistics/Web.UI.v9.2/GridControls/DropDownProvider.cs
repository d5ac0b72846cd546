using System;
using System.Web;
using System.ComponentModel;
using Infragistics.Web.UI.ListControls;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.GridControls
{
    #region DropDownProvider class

    /// <summary>
    /// An Editor Provider for a WebDropDown control with custom inline editor logic.
    /// </summary>
    public class DropDownProvider : EditorProvider<WebDropDown>
    {
        #region Private Members

        /// <summary>
        /// These short keys name the provider's own state fields. They must stay distinct from each
        /// other and stable, since persisted state is looked up by them.
        /// </summary>
        private const string StretchHeightValueField = "DDP0";
        private const string VerticalAlignValueField = "DDP1";

        #endregion // Private Members

        #region Base class overrides

        /// <summary>
        /// Returns a value indicating whether the eidtor can edit the specified <see cref="System.Type"/>.
        /// </summary>
        /// <param name="t">The provided type that the want to know if the editor can edit.</param>
        /// <returns>True if the type given can be edited.</returns>
        protected override bool CanEditType(Type t)
        {
            // Every column type is accepted. The actual values come from the dropdown items.
            return true;
        }

        /// <summary>
        /// Returns a value indicating whether the editor can render the specified <see cref="System.Type"/>.
        /// </summary>
        /// <param name="t">The type of the value to be rendered.</param>
        /// <returns>True if the type given can be rendered.</returns>
        protected override bool CanRenderType(Type t)
        {
            return true;
        }

        /// <summary>
        /// Displays the value of the cell in read only mode.
        /// </summary>
        /// <param name="obj"><see cref="System.Object"/> with the value of the cell.</param>
        /// <returns>A string that will be displayed in the read only mode of the cell.</returns>
        protected override string RenderValue(object obj)
        {
            // ValueType always returns null, so this conversion is never attempted, and the
            // comparison below always goes by string.
            if (obj != null && ValueType != null)
            {
                try
                {
                    // Convert.ChangeType can also throw FormatException or OverflowException. Only
                    // InvalidCastException is caught here.
                    obj = Convert.ChangeType(obj, ValueType);
                }
                catch (InvalidCastException)
                {
                    // If the value could not be cast to the value type, then we have nothing to do,
                    // just fall through
                }
            }

            Type objectType = null;

            if (obj != null)
            {
                objectType = obj.GetType();
            }

            // The first matching item wins. A null value matches an item whose Value is null, and
            // it returns that item's text.
            foreach (DropDownItem item in EditorControl.Items)
            {
                if (obj == null && item.Value == null)
                {
                    return item.Text;
                }

                if (obj != null && item.Value != null)
                {
                    // Exact type equality allows Equals. Otherwise the string forms are compared,
                    // so 5 and "5" match.
                    if (objectType == ValueType)
                    {
                        if (obj.Equals(item.Value))
                        {
                            return item.Text;
                        }
                    }
                    else
                    {
                        if (obj.ToString() == item.Value.ToString())
                        {
                            return item.Text;
                        }
                    }
                }
            }

            // A value that matches no item renders as its own string form. A null value that
            // matches nothing renders as null.
            if (obj == null)
            {
                return null;
            }

            return obj.ToString();
        }

        /// <summary>
        /// Gets the type name of the client object which represents the editors client object on the browser.
        /// </summary>
        /// <value>
        /// A fully-qualified
        /// JS type name, e.g. "Infragistics.Web.UI.TextEditProvider".
        /// </value>
        protected override string ClientObjectClassName
        {
            get
            {
                return "Infragistics.Web.UI.DropDownProvider";
            }
        }

        /// <summary>
        /// Saves the client properties.
        /// </summary>
        protected override void SaveClientProperties()
        {
            // The base properties are written first. The extra properties are appended after them
            // under the client keys "sh" and "va", which the client script reads.
            base.SaveClientProperties();

            this.WriteClientOnlyProperty("sh", this.StretchHeight);
            // The enum is sent as its numeric value.
            this.WriteClientOnlyProperty("va", (int)VerticalAlign);
        }

        /// <summary>
        /// Initializes properties on the dropdown.
        /// </summary>
        protected override void InitializeEditor()
        {
            // Base initialization runs first, so the overrides below win over any settings it
            // applies.
            base.InitializeEditor();

            // The providers don't know how to handle the drop down items being moved into a child container. Since this is not 
            // the default behavior of the dropdown force it off.
            this.EditorControl.EnableDropDownAsChild = false;

            // Assign default max height for editor if not already set.
            // This is to avoid the scrolllist growing too tall if there are a lot of items.
            if (this.EditorControl.DropDownContainerMaxHeight.Value == 0)
                this.EditorControl.DropDownContainerMaxHeight = Unit.Pixel(200);
            // There is a problem with dismissing the scroll list while the fade/animation effect is occurring when the user scrolls.
            // Disabling the effect will stop the problem but the quick removal of the list might startle some.
            this.EditorControl.EnableAnimations = false;
        }

        #endregion // Base class overrides

        #region StretchHeight property

        /// <summary>
        /// Gets or sets the StretchHeight property value.
        /// </summary>
        [LocalizedDescription("WDG_EP_WDD_StretchHeight")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool StretchHeight
        {
            get
            {
                // If nothing is stored the value is false. A stored value that is not a bool would
                // throw on the cast.
                return (bool)this.GetValue(StretchHeightValueField, false);
            }
            set
            {
                this.SetValue(StretchHeightValueField, value);
            }
        }

        #endregion // StretchHeight property

        #region VerticalAlign property

        /// <summary>
        /// Gets or sets the VerticalAlign property value.
        /// </summary>
        [LocalizedDescription("WDG_EP_WDD_VerticalAlign")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(VerticalAlign), "Middle")]
        public VerticalAlign VerticalAlign
        {
            get
            {
                // The value is stored as an int and cast back. The default is Middle.
                return (VerticalAlign)this.GetValue(VerticalAlignValueField, (int)VerticalAlign.Middle);
            }
            set
            {
                this.SetValue(VerticalAlignValueField, (int)value);
            }
        }

        #endregion // VerticalAlign property

        #region Public implementation members

        #region Properties

        #region ValueType

        /// <summary>
        /// Gets the type that the column's value is being edited as.
        /// </summary>
        private Type ValueType
        {
            get
            {
                // This is always null, so RenderValue never converts and always compares by
                // string.
                return null;
            }
        }

        #endregion // ValueType

        #endregion // Properties

        #endregion // Public implementation members
    }

    #endregion // DropDownProvider class

}
