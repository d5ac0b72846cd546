using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// WebSplitter's pane. 
    /// </summary>
    public class SplitterPane : ContentPane
    {
        /// <summary>
        /// Internal
        /// </summary>
        internal int MarginFlag = 0;

        /// <summary>
        /// Gets or sets whether the LayoutPane is visible.
        /// </summary>
        [ Browsable(false)]
        [ EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Visible
        {
            get
            {
                return  base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets the CssClass for this instance.
        /// </summary>
        [LocalizedDescription("LD_SplitterPane_P_CssClass")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string CssClass
        {
            get { return base.CssClass; }
            set
            {
                base.CssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the pane is collapsed
        /// </summary>
        [LocalizedDescription("LD_SplitterPane_P_Collapsed")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool Collapsed
        {
            // Slots 5 to 10 follow the base pane properties; PropCount 11 must stay one past the
            // highest slot.
            get { return this.GetValue<bool>(5, false); }
            set { this.SetValue(5, value); }
        }
        /// <summary>
        /// Gets or sets the collapse direction once the pane has been collapsed.
        /// </summary>
        [LocalizedDescription("LD_SplitterPane_P_CollapsedDirection")]
        [DefaultValue(CollapseDirection.None)]
        [NotifyParentProperty(true)]
        public CollapseDirection CollapsedDirection
        {
            // Stored as an int; a value outside the enum is cast without a check.
            get { return (CollapseDirection)this.GetValue<int>(6, 0); }
            set { SetValue(6, value); }
        }
        /// <summary>
        /// Gets or sets if the pane can be resized and collapsed.
        /// </summary>
        [LocalizedDescription("LD_SplitterPane_P_Locked")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool Locked
        {
            get { return this.GetValue<bool>(7, false); }
            set { this.SetValue(7, value); }
        }
        /// <summary>
        /// Gets or sets the maximum allowable Size for this pane.
        /// </summary>
        [LocalizedDescription("LD_SplitterPane_P_MaxSize")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public Unit MaxSize
        {
            get { return this.GetValue<Unit>(8, Unit.Empty, false);  }
            set
            {
                // Pixel and percentage only, and not negative; an empty value is stored as an
                // empty string, so the getter returns Unit.Empty.
                if (false == value.IsEmpty) // empty is okay, but none others
                {
                    if( value.Value < 0 )
                    {
                        throw new ArgumentException("SplitterPane.MaxSize property can not be set to negative value");
                    }
                    if( !value.Type.Equals(UnitType.Pixel) && !value.Type.Equals(UnitType.Percentage) )
                    {
                        throw new ArgumentException("SplitterPane.MaxSize property can not be set only to UnitType Pixel or Percentage");
                    }
                }
                // Invariant culture keeps values like "12.5%" readable in any server culture.
                this.SetValue(8, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Gets or sets the minimum allowable Size for this pane.
        /// </summary>
        [LocalizedDescription("LD_SplitterPane_P_MinSize")]
        [DefaultValue(typeof(Unit), "10px")]
        [NotifyParentProperty(true)]
        public Unit MinSize
        {
            // An empty value reads back as 10px, so MinSize cannot be left unset.
            get { return this.GetValue<Unit>(9, Unit.Pixel(10), false); }
            set
            {
                if (false == value.IsEmpty) // empty will default
                {
                    if( value.Value < 0 )
                    {
                        throw new ArgumentException("SplitterPane.MinSize property can not be set to negative value");
                    }
                    if( !value.Type.Equals(UnitType.Pixel) && !value.Type.Equals(UnitType.Percentage) )
                    {
                        throw new ArgumentException("SplitterPane.MinSize property can not be set only to UnitType Pixel or Percentage");
                    }
                }
                this.SetValue(9, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Gets or sets the Size of this instance.
        /// </summary>
        [LocalizedDescription("LD_SplitterPane_P_Size")]
        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        public Unit Size
        {
            get { return this.GetValue<Unit>(10, Unit.Empty, false); }
            set
            {
                if (false == value.IsEmpty) // empty is okay, but none others
                {
                    if( value.Value < 0 )
                    {
                        throw new ArgumentException("SplitterPane.Size property can not be set to negative value");
                    }
                    if (!value.Type.Equals(UnitType.Pixel) && !value.Type.Equals(UnitType.Percentage))
                    {
                        throw new ArgumentException("SplitterPane.Size property can not be set only to UnitType Pixel or Percentage");
                    }
                }
                this.SetValue(10, value.IsEmpty ? string.Empty : value.ToString(CultureInfo.InvariantCulture));
            }
        }

        #region Loaded this.InitialSize


        /// <summary>
        /// Internal: Stashes the size as loaded so a Loaded event pass can see the initial values.
        /// </summary>
        internal string InitialSize = string.Empty;
         #endregion


       
        /// <summary>
        /// Gets the count of properties to save
        /// </summary>
        protected override int PropCount
        {
            // Must cover slot 10 (Size); lowering it drops the splitter-specific values.
            get { return 11; }
        }
        /// <summary>
        /// Saves client properties to TWO collections, saving all non-defaults. Subclasses should override and call this base class
        /// to save non-default 'core' information.
        /// </summary>
        protected override void SaveClientProperties()
        {
            if (this.InitialSize.Length > 0)
            {
                WriteClientOnlyProperty("size", this.InitialSize);
            }
            // Only positive flags are written; zero or negative leaves "margin" off the client.
            if (MarginFlag > 0)
            {
                this.WriteClientOnlyProperty("margin", this.MarginFlag);
            }
            // Client-only values go before the base properties.
            base.SaveClientProperties();
        }
       
    }
}
