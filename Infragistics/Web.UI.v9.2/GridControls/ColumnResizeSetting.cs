using System.Web.UI.WebControls;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Drawing.Design;
namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Defines properties for specific columns of the WebDataGrid that are allowed to be resized
    /// </summary>
    /// <remarks>
    /// <para class="body">Note: This class does not allow events.</para>
    /// </remarks>


    public class ColumnResizeSetting : ColumnSetting
    {
        #region Member Variables
        /// <summary>
        /// -1 means no limit is set for the minimum width.
        /// </summary>
        private const int _minimumWidthDefault = -1;
        private const int _maximumWidthDefault = -1;

        /// <summary>
        /// Positional ids; PropCount (3) must stay in step with them, and transactions from the
        /// client address properties by these numbers.
        /// </summary>
        private const int EnableResizeID = 0;
        private const int MinimumWidthID = 1;
        private const int MaximumWidthID = 2;
        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// Creates a default ColumnResizeSetting.
        /// </summary>
        public ColumnResizeSetting(WebDataGrid grid)
            : base(grid)
        {
        }
        /// <summary>
        /// Creates a default ColumnResizeSetting.
        /// </summary>
        public ColumnResizeSetting()
            : base()
        {
        }
        #endregion // Constructor

            #region Public

        /// <summary>
        /// Gets/sets whether the column can be resized.
        /// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("LD_P_EnableResize")]
        public bool EnableResize
        {
            get { return this.GetValue<bool>(EnableResizeID, true); }
            set { this.SetValue(EnableResizeID, value); }
        }

        /// <summary>
        /// Gets/sets the minimum width of the column.
        /// </summary>
		[DefaultValue(_minimumWidthDefault)]
		[LocalizedDescription("LD_P_MinimumWidth")]
        public int MinimumWidth
        {
            get { return this.GetValue<int>(MinimumWidthID, _minimumWidthDefault); }
            set { this.SetValue(MinimumWidthID, value); }
        }

        /// <summary>
        /// Gets/sets the maximum width of the column.
        /// </summary>
        [DefaultValue(_maximumWidthDefault)]
		[LocalizedDescription("LD_P_MaximumWidth")]
        public int MaximumWidth
        {
            get { return this.GetValue<int>(MaximumWidthID, _maximumWidthDefault); }
            set { this.SetValue(MaximumWidthID, value); }
        }
        #endregion Public

        #region Protected

            #region StateManagement

        /// <summary>
        /// The address is the column key alone, so each column key should appear only once in a
        /// collection.
        /// </summary>
        internal protected override string FullAddress
        {
            get 
            {
                return this.ColumnKey;
            }
        }

        protected override int PropCount
        {
            get
            {
                return 3;
            }
        }

            #endregion //State Management
        #endregion //Protected
    }
}
