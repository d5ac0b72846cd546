/*
 * Holds the settings for how a menu group of child items is shown: animation, size, offset,
 * orientation and expand direction. Each value is stored in the ObjectBase property store under a
 * DataMenuGroupSettingsProps index, and the getter supplies a default when nothing is stored. The
 * internal ItemsFullAddress links an instance to one menu item. DataMenuBot fills it before saving
 * per-item settings, and Clone produces a copy bound to another address.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// Serialised as an inner element of its parent in markup, and shown in the designer as an
    /// expandable property.
    /// </summary>
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataMenuGroupSettings : ObjectBase
    {
        #region Constructor
        /// <summary>
        /// Stores the given item address, then explicitly stores Vertical as the orientation.
        /// </summary>
        public DataMenuGroupSettings(string ItemsFullAddress)
        {
            this.ItemsFullAddress = ItemsFullAddress;
            this.Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Menu-wide settings that are not tied to one item use an empty address.
        /// </summary>
        public DataMenuGroupSettings()
            : this(string.Empty)
        {
        }
        #endregion //Constructor

        #region public Properties

        /// <summary>
        /// Address of the item these settings belong to; it is internal and hidden from the
        /// designer and serialisation, and it is filled in code rather than in markup.
        /// </summary>
        [Browsable(false)]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal string ItemsFullAddress
        {
            get { return (string)base.GetValue((int)DataMenuGroupSettingsProps.ItemsFullAddress, string.Empty); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.ItemsFullAddress, value); }
        }

        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_GS_EnableAnimation")]
        public bool EnableAnimation
        {
            get { return (bool) base.GetValue((int)DataMenuGroupSettingsProps.EnableAnimation, true); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.EnableAnimation, value); }
        }

        [DefaultValue(AnimationType.OpacityAnimation)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_GS_AnimationType")]
        public AnimationType AnimationType
        {
            get { return (AnimationType)base.GetValue((int)DataMenuGroupSettingsProps.AnimationType, 0); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.AnimationType, value); }
        }

        [DefaultValue(500)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_GS_AnimationDuration")]
        public int AnimationDuration
        {
            // Defaults to 500 when no value is stored.
            get { return (int) base.GetValue((int)DataMenuGroupSettingsProps.AnimationDuration, 500); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.AnimationDuration, value); }
        }

        [DefaultValue(AnimationEquationType.EaseInOut)]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_DM_GS_AnimationEquationType")]
        public AnimationEquationType AnimationEquationType
        {
            get { return (AnimationEquationType)base.GetValue((int)DataMenuGroupSettingsProps.AnimationEquationType, (int)AnimationEquationType.EaseInOut); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.AnimationEquationType, value); }
        }

        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_GS_OffsetX")]
        public int OffsetX
        {
            // Horizontal offset for positioning the group, 0 when unset.
            get { return (int)base.GetValue((int)DataMenuGroupSettingsProps.OffsetX, 0); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.OffsetX, value); }
        }

        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_GS_OffsetY")]
        public int OffsetY
        {
            // Vertical offset for positioning the group, 0 when unset.
            get { return (int)base.GetValue((int)DataMenuGroupSettingsProps.OffsetY, 0); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.OffsetY, value); }
        }

        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_GS_Height")]
        public Unit Height
        {
            // Unit.Empty when unset, leaving the group height unspecified.
            get { return (Unit)base.GetValue((int)DataMenuGroupSettingsProps.Height, Unit.Empty); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.Height, value); }
        }

        [DefaultValue(typeof(Unit), "")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_GS_Width")]
        public Unit Width
        {
            get { return (Unit)base.GetValue((int)DataMenuGroupSettingsProps.Width, Unit.Empty); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.Width, value); }
        }

        [DefaultValue(Orientation.Vertical)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_GS_Orientation")]
        public Orientation Orientation
        {
            get { return (Orientation)base.GetValue((int)DataMenuGroupSettingsProps.Orientation, Orientation.Vertical); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.Orientation, value); }
        }

        [DefaultValue(ExpandDirection.Auto)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_Appearance")]
        [LocalizedDescription("LD_DM_GS_ExpandDirection")]
        public ExpandDirection ExpandDirection
        {
            // Auto when unset.
            get { return (ExpandDirection)base.GetValue((int)DataMenuGroupSettingsProps.ExpandDirection, ExpandDirection.Auto); }
            set { base.SetValue((int)DataMenuGroupSettingsProps.ExpandDirection, value); }
        }
        #endregion //Properties

        #region Private properties
        /// <summary>
        /// Number of property slots the store allocates, taken from the DataMenuGroupSettingsProps
        /// enumeration.
        /// </summary>
        protected override int PropCount
        {
            get { return (int)DataMenuGroupSettingsProps.Count; }
        }
        #endregion //Private properties

        #region Save objects/Dirty state

        /// <summary>
        /// Gives the text the designer shows for this expandable property: "Has Data" once any
        /// value has been changed, otherwise an empty string.
        /// </summary>
        public override string ToString()
        {
            return IsDirty() ? "Has Data" : "";
        }

        #endregion //Save objects/Dirty state

        #region Helpers
        
        /// <summary>
        /// Copies every public setting into a new instance bound to the given address. The source's
        /// own ItemsFullAddress is not copied. Values are assigned through the property setters, so
        /// each one is stored explicitly in the copy even if it equals its default.
        /// </summary>
        public DataMenuGroupSettings Clone(string FullAddress)
        {
            return new DataMenuGroupSettings(FullAddress)
            {
                AnimationDuration = this.AnimationDuration,
                AnimationEquationType = this.AnimationEquationType,
                AnimationType = this.AnimationType,
                EnableAnimation = this.EnableAnimation,
                ExpandDirection = this.ExpandDirection,
                Height = this.Height,
                OffsetX = this.OffsetX,
                OffsetY = this.OffsetY,
                Orientation = this.Orientation,
                Width = this.Width,
            };
        }


        #endregion //Helpers
    }
}
