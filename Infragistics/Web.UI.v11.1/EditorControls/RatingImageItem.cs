/*
 * A single custom image in a WebRating's image collection. It adds a numeric Value to the CSS
 * classes and tooltip format inherited from its base. When Value is unset (NaN), CalculatedValue
 * derives a value from the previous item's calculated value (or the owner's MinimumValue for the
 * first item) and the next item that has an explicit Value. The item learns its owning collection
 * through the ICollectionObject add and remove callbacks. Index and CalculatedValue depend on that
 * reference: a detached item reports index -1 and its raw Value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.EditorControls
{
    public class RatingImageItem : RatingBaseImage, ICollectionObject
    {
        #region Members

        private const string ValueID = "RI1";

        /// <summary>
        /// Set by OnAddedToCollection and cleared by OnRemovedFromCollection. The owner's Owner is
        /// cast to WebRating to read MinimumValue.
        /// </summary>
        private WebRatingImageCollection _ownerCollection;
        #endregion // Members

        #region Public Accessors

        #region CalculatedValue

        /// <exclude/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public double CalculatedValue
        {
            get
            {
                // A detached item skips interpolation and returns Value, which may be NaN.
                if (null != _ownerCollection)
                {
                    int index = this.Index;
                    double val = this.Value;

                    // When no value is set, interpolate it from the previous value (or the minimum
                    // rating for the first item) and the next item that has a value.
                    //
                    if (double.IsNaN(val))
                    {
                        // The first item starts from the owner's MinimumValue. Other items use the
                        // previous item's calculated value.
                        double prevVal = (0 == index) ? ((WebRating)_ownerCollection.Owner).MinimumValue : _ownerCollection[index - 1].CalculatedValue;

                        // nextIndex is a double so that the range arithmetic below stays in
                        // floating point.
                        double nextVal = double.NaN;
                        double nextIndex = -1;
                        for (int i = index + 1; i < _ownerCollection.Count; i++)
                        {
                            if (!double.IsNaN(_ownerCollection[i].Value))
                            {
                                nextVal = _ownerCollection[i].Value;
                                nextIndex = i;
                                break;
                            }
                        }

                        // If the next value is not found then just increment by 1.
                        // 
                        if (double.IsNaN(nextVal))
                            return prevVal + 1;

                        // With MinimumValue 0 and values NaN, NaN, 5: item 0 gets range 2 - (-1) =
                        // 3, so 0 + 5/3 ≈ 1.667. Item 1 gets range 2 - 0 = 2, so 1.667 + (5 -
                        // 1.667)/2 ≈ 3.333. The unset items thus step evenly up to 5.
                        double indexRange = nextIndex - (index - 1);

                        double calcVal = (nextVal - prevVal) / indexRange;
                        return calcVal + prevVal;
                    }
                }

                return this.Value;
            }
        }

        #endregion // CalculatedValue

        #region Value

        /// <summary>
        /// Gets or sets custom value to associate to the image specified by this class.
        /// </summary>
        [DefaultValue(Double.NaN)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WR_P_CustomValue")]
        public double Value
        {
            get
            {
                // NaN is the default and marks the value as unset, which makes CalculatedValue
                // interpolate.
                return (double)this.GetValue(ValueID, Double.NaN);
            }

            set
            {
                this.SetValue(ValueID, value);
            }
        }
        #endregion // Value

        #region ToString

        /// <summary>
        /// To string.
        /// </summary>
        /// <returns>String value</returns>
        public override string ToString()
        {
            return SR.GetString("LD_WR_RatingImageItem");
        }
        #endregion // ToString

        #endregion // Public Accessors

        #region ICollectionObject Implementation

        string ICollectionObject.GetObjectType()
        {
            // The type's full name with dots replaced by '~', for example
            // "Infragistics~Web~UI~EditorControls~RatingImageItem".
            return this.GetType().FullName.Replace('.', '~');
        }

        void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
        {
            // The reference is cleared only when the item is removed from the collection that owns
            // it.
            if ((object)_ownerCollection == (object)owner)
                _ownerCollection = null;
        }

        void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
        {
            // The first owner is kept, and adding the item to another collection does not replace
            // it.
            if (null == _ownerCollection)
                _ownerCollection = owner as WebRatingImageCollection;

            // If the item is added while the collection is tracking view state, it starts tracking
            // too and marks all of its existing keys dirty, so values set before the add are
            // saved.
            if (((IStateManager)owner).IsTrackingViewState)
            {
                this.TrackViewState();
                ((ICollectionObject)this).SetDirty();
            }
        }

        void ICollectionObject.SetDirty()
        {
            // Every key currently in the ViewState is marked dirty. Keys that were never set are
            // not affected.
            ICollection keyCollection = this.ViewState.Keys;
            foreach (string key in keyCollection)
                this.ViewState.SetItemDirty(key, true);
        }

        /* Not a part of ICollectionObject, but a private property */

        #region Private Members

        #region Private Property: Index

        private int Index { get { return (null == _ownerCollection) ? -1 : _ownerCollection.IndexOf(this); } }
        #endregion // Private Property: Index

        /// <summary>
        /// Uses IndexOf on the owning collection, so each read searches the collection.
        /// </summary>
        int ICollectionObject.Index { get { return (null == _ownerCollection) ? -1 : _ownerCollection.IndexOf(this); } }
        #endregion // Private Members

        #endregion // ICollectionObject Implementation
    }
}
