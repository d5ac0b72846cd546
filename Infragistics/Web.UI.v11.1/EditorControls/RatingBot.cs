/*
 * Connects a WebRating to its client-side script object. It registers the scripts, writes the
 * control's settings to the client as short-keyed client-only properties, and saves and restores
 * the RatingImage's client state. On postback, LoadAdditionalClientState parses the posted rating,
 * queues a "value" event holding the new and old values and applies the new Value.
 * RaisePostDataChangedEvent later walks that queue and calls OnRated. AppStyleInfo defines an
 * ordered list of style roles, and SaveClientProperties looks up style classes by their positions
 * in it.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using Infragistics.Shared;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;


#endregion

namespace Infragistics.Web.UI.EditorControls
{
    /// <exclude />
    public class RatingBot : RunBot
    {
        #region Members

        /// <summary>
        /// Assigned with "as", so it is null when the control is not a WebRating. The methods below
        /// dereference it without checking, so this class works only for a WebRating owner.
        /// </summary>
        WebRating _webRating;

        #endregion // Members

        #region Constructors

        public RatingBot(IControlMain iControlMain)
            : base(iControlMain)
        {
            _webRating = iControlMain as WebRating;
        }

        /// <summary>
        /// Passed to AppStyleInfo as the prefix for generated CSS class names.
        /// </summary>
        internal const string CSS_PREFIX = "igr_";



        #endregion // Constructors

        #region Public

        #region PopulateScriptDescriptor

        protected internal override void PopulateScriptDescriptor(ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);

            // The client object is named after the control's ID and created as the client type
            // Infragistics.Web.UI.WebRating.
            descriptor.Name = this.Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebRating";
        }

        #endregion // PopulateScriptDescriptor

        #endregion // Public

        #region Protected

        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            // The shared animation script comes first, then the base rating script. The extended
            // rating script is added after them, and only when HTML5 rendering is resolved on.
            scriptReferences.Add(this.ResolveScriptReference("Infragistics.Web.UI.SharedScripts", "Infragistics.Web.UI.SharedScripts_obf",
                "igAnimation.js"));

            scriptReferences.Add(this.ResolveScriptReference(WebRatingAssemblyRef.WebRatingFolder, WebRatingAssemblyRef.WebRatingFolder_release,
                WebRatingAssemblyRef.WebRating));

            if (_webRating.EnableHtml5RenderingResolved)
            {
                scriptReferences.Add(this.ResolveScriptReference(WebRatingAssemblyRef.WebRatingFolder, WebRatingAssemblyRef.WebRatingFolder_release,
                    WebRatingAssemblyRef.WebRatingEx));
            }
        }



        #region SaveClientProperties

        protected override void SaveClientProperties()
        {
            this.WriteClientOnlyProperty("wrmv", _webRating.MinimumValue);
            this.WriteClientOnlyProperty("wree", _webRating.Enabled);
            this.WriteClientOnlyProperty("wro", (int)_webRating.Orientation);
            // With custom images, the image count replaces ItemCount. For example, 3 custom images
            // write wrni = 3 even when ItemCount is 5.
            if (!_webRating.IsCustom)
                this.WriteClientOnlyProperty("wrni", _webRating.ItemCount);
            else
                this.WriteClientOnlyProperty("wrni", _webRating.CustomImages.Count);

            // Write out tool tips to the client.
            // 
            this.WriteClientOnlyProperty("writ", _webRating.CustomImages.ToolTips(_webRating.FillDirection));

            // Write out custom image values into client IV.
            // 
            this.WriteClientOnlyProperty("wriv", _webRating.CustomImages.Values);

            this.WriteClientOnlyProperty("wrih", _webRating.ImageHeight);
            this.WriteClientOnlyProperty("wriw", _webRating.ImageWidth);

            this.WriteClientOnlyProperty("wrfd", _webRating.FillDirection);

            this.WriteClientOnlyProperty("wrt", _webRating.ToolTip);

            // The ToolTipFormat should be specified on the level of the RatingImage.
            this.WriteClientOnlyProperty("wrtf", _webRating.RatingImage.ToolTipFormat);

            // Style indexes 6 and 12 are the "ControlFocus" and "ControlDisabled" roles in
            // AppStyleInfo. Reordering the role list changes them.
            this.WriteClientOnlyProperty("wrf", this.StyleBot.GetStyleClassString(6));
            this.WriteClientOnlyProperty("wrea", _webRating.EnableAnimations);
            this.WriteClientOnlyProperty("wrti", _webRating.TabIndex);
            this.WriteClientOnlyProperty("wrfc", _webRating.EnableFocusOnClick);
            this.WriteClientOnlyProperty("wre", this.StyleBot.GetStyleClassString(12));

            this.WriteClientOnlyProperty("wrh5", _webRating.EnableHtml5RenderingResolved);
            // The container class and the custom-image CSS lists below are written only for HTML5
            // rendering. wrh5 above always tells the client which mode is in use.
            if (_webRating.EnableHtml5RenderingResolved)
            {
                // A horizontal rating uses role 4 (ImageSpan), and any other orientation uses role
                // 5 (ImageSpanVert).
                if (_webRating.Orientation == Orientation.Horizontal)
                    this.WriteClientOnlyProperty("wrsc", this.StyleBot.GetStyleClassString(4));
                else
                    this.WriteClientOnlyProperty("wrsc", this.StyleBot.GetStyleClassString(5));

                if (_webRating.IsCustom)
                {
                    // Empty and selected classes are resolved with the control's Enabled state, so
                    // they switch to the disabled variants. Hovered classes always pass false.
                    this.WriteClientOnlyProperty("wriic", _webRating.CustomImages.CssClasses(RatingImagesType.Empty, _webRating.Enabled));
                    this.WriteClientOnlyProperty("wrisc", _webRating.CustomImages.CssClasses(RatingImagesType.Selected, _webRating.Enabled));
                    this.WriteClientOnlyProperty("wrihc", _webRating.CustomImages.CssClasses(RatingImagesType.Hovered, false));
                }
            }


            // The base properties are written after the rating-specific ones.
            base.SaveClientProperties();
        }
        #endregion // SaveClientProperties

        #region SaveClientObjects

        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            base.SaveClientObjects(propertyObjectList);

            // Appended after the base objects. LoadClientObjects reads the image state from the
            // slot right after the base ones, so the two methods must keep the same order.
            propertyObjectList.Add(_webRating.RatingImage);
        } //SaveClientObjects

        #endregion // SaveClientObjects

        #region LoadClientObjects

        protected override int LoadClientObjects(object[] objects)
        {
            // The base returns the index of the first slot it did not read. For example, if it
            // consumes slots 0 and 1 it returns 2. The image state is then read from objects[2],
            // and 3 is returned so that further objects can follow.
            int nextObject = base.LoadClientObjects(objects);
            ((IClientState)_webRating.RatingImage).LoadClientState(objects[nextObject] as object[]);
            return nextObject + 1;
        } //LoadClientObjects

        #endregion // LoadClientObjects
        
        #region LoadTransactionList

        protected override void LoadTransactionList(bool deferLoadPostDataProcessing)
        {
            // The RatingImage's transaction list is always loaded with false, whatever
            // deferLoadPostDataProcessing is.
            base.LoadTransactionList(deferLoadPostDataProcessing);
            ((IClientState)_webRating.RatingImage).LoadTransationList(false);
        }

        #endregion // LoadTransactionList

        #region LoadAdditionalClientState

        protected override void LoadAdditionalClientState(object state)
        {
            // State that is null or not a string is ignored.
            string str = state is string ? (string)state : null;

            if (null == str)
                return;

            // The expected form is "value|flag". For example, "3.5|true" splits into ["3.5",
            // "true"], giving value 3.5 and raiseValueChanged true. The value is parsed with the
            // invariant culture, so '.' is always the decimal separator. Empty parts are dropped,
            // so fewer than two non-empty parts makes the indexing below throw.
            string[] args = str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

            bool raiseValueChanged = bool.Parse(args[1]);

            double value = double.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture);

            // Read before Value is assigned, so the event args carry the value as it was before
            // this postback.
            double oldValue = _webRating.Value;

            // The change is queued as an event carrying the new and old values, and the new value
            // is applied to Value. RaisePostDataChangedEvent raises Rated later.
            if (raiseValueChanged)
            {
                this.EventList.Add(new Pair("value", new RatingRatedEventArgs(value, oldValue)));
                _webRating.Value = value;
            }
        }

        #endregion // LoadAdditionalClientState

        #region RaisePostDataChangedEvent

        protected override void RaisePostDataChangedEvent()
        {
            // Each queued entry is handled once, in queue order. Entries with a key other than
            // "value" are skipped.
            foreach (Pair eventPair in this.EventList)
            {
                string key = (string)eventPair.First;

                if (key == "value")
                {
                    _webRating.OnRated(eventPair.Second as RatingRatedEventArgs);
                }
            }
        }
        #endregion // RaisePostDataChangedEvent

        #region AppStylingInfo

        protected override AppStyleInfo AppStyleInfo()
        {
            // Position in this array is the style index. SaveClientProperties reads indexes 4, 5,
            // 6 and 12, so inserting or reordering roles changes which classes are sent to the
            // client.
            RoleInfo[] roles = new RoleInfo[] {
                new RoleInfo("Control", 0, null, 0),
                new RoleInfo("EmptyContainer", -1, null, 0),
                new RoleInfo("SelectedContainer", -1, null, 0),
                new RoleInfo("HoveredContainer", -1, null, 0),
                new RoleInfo("ImageSpan", -1, null, 0),
                new RoleInfo("ImageSpanVert", -1, null, 0),
                new RoleInfo("ControlFocus", -1, null, 1),
                new RoleInfo("EmptyImg", -1, null, 0),
                new RoleInfo("SelectedImg", -1, null, 0),
                new RoleInfo("HoveredImg", -1, null, 0),
                new RoleInfo("DisabledEmptyImg", -1, null, 0),
                new RoleInfo("DisabledSelectedImg", -1, null, 0),
                new RoleInfo("ControlDisabled", -1, null, 1)
            };

            // Registers the styles under the name "WebRating", using the ig_rating.css stylesheet
            // and the "igr_" prefix.
            return new AppStyleInfo("WebRating", "ig_rating.css", RatingBot.CSS_PREFIX, roles);
        }

        #endregion // AppStylingInfo

        #endregion // Protected

        #region Private

        #region Properties

        #region PropCount

        protected override int PropCount 
        {
            get
            {
                return 8;
            }
        }

        #endregion // PropCount

        #endregion // Properties

        #endregion // Private
    }
}
