using System;
using System.Text;
using System.Web.UI;
using System.ComponentModel;

using Infragistics.Web.UI.Framework;
using System.Windows.Forms.Design;


namespace Infragistics.Web.UI.EditorControls
{
    // Indicates what event will cause an automatic postback in response to a user
    // interaction with the rating control.
    //
    public class RatingAutoPostBackFlags : Infragistics.Web.UI.Framework.ObjectBase
    {
        #region Private members

        /// <summary>
        /// ViewState key for the Rated flag. Changing it breaks reading state saved under the old
        /// key.
        /// </summary>
        private const string RateFlagID = "A";

        #endregion // Private members

        #region Constructor

        /// <summary>
        /// Creates an instance of the <see cref="RatingAutoPostBackFlags"/> class.
        /// </summary>
        public RatingAutoPostBackFlags(bool trackViewState) : base(trackViewState) { }
        /// <summary>
        /// Parameterless form, for designer and serializer creation.
        /// </summary>
        public RatingAutoPostBackFlags() { }

        #endregion // Constructor

        #region Rated

        /// <summary>
        /// Gets or sets whether to automatically cause a postback when the user changes the WebRating's value..
        /// </summary>
        [DefaultValue(AutoPostBackFlag.Off)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WR_APF_P_Rated")]
        public AutoPostBackFlag Rated
        {
            // Stored as an int and cast back. Off is the default when the key has never been set.
            get { return (AutoPostBackFlag)this.GetValue(RateFlagID, (int)AutoPostBackFlag.Off); }
            set { this.SetValue(RateFlagID, (int)value); }
        }
        #endregion // Rated

        #region IsEmpty

        /// <summary>
        /// Returns true if all the properties on this instance are default (unset).
        /// </summary>
        public override bool IsEmpty
        {
            // This object has only one setting, so it counts as empty exactly when Rated is Off.
            get
            {
                return this.Rated == AutoPostBackFlag.Off;
            }
        }

        #endregion // IsEmpty

        #region ToString

        /// <summary>
        /// To String.
        /// </summary>
        public override string ToString()
        {
            // Empty flags show as a blank string in the property grid.
            if (this.IsEmpty)
                return string.Empty;

            // Falls back to a fixed English text when the resource string is missing or empty.
            string strHasData = SR.GetString("LD_HasData");
            return strHasData != null && strHasData.Length != 0 ? strHasData : "(Has Data)";
        }
        #endregion // ToString
    }
}
