/*
 * Holds the settings for the child group that opens under one menu item: animation, expand
 * direction, size, offsets and orientation. Each value is kept in ObjectBase property slots keyed
 * by a Prop index, and each getter's fallback matches its DefaultValue attribute, so a value that
 * was never set reads as its default. IsEmpty compares every property with those same defaults,
 * and ToString uses that result for what the designer shows. The owning item's address is fixed
 * when the object is built and is reported as FullAddress. Clone copies the ten public values onto
 * a new instance tied to a different address.
 */
namespace Infragistics.Web.UI.NavigationControls
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web;

    /// <summary>
    /// Persisted as a nested element inside the owner's markup, and shown as an expandable node in
    /// the designer's property grid.
    /// </summary>
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataMenuGroupSettings : ObjectBase
    {
        #region Constructors

        /// <summary>
        /// Stores the owner item's address once. Nothing else in this type changes it, so an
        /// instance stays tied to the address it was built with.
        /// </summary>
        public DataMenuGroupSettings(string fullAddress)
        {
            this.OwnerItemFullAddress = fullAddress;
        }
        /// <summary>
        /// Leaves the owner address empty, so FullAddress returns an empty string.
        /// </summary>
        public DataMenuGroupSettings() : this("") { }

        #endregion //Constructors

        #region Properties

        #region Public Properties

        #region AnimationDuration

		[LocalizedDescription("LD_DM_GS_AnimationDuration")]
        [NotifyParentProperty(true)]
        [DefaultValue(500)]
        public int AnimationDuration
        {
            // The fallback 500 must stay equal to DefaultValue(500) and to the 500 tested in
            // IsEmpty. If the three disagree, IsEmpty and designer serialization misjudge which
            // values were changed.
            get { return (int)this.GetValue((int)Prop.AnimationDuration, 500); }
            set { this.SetValue((int)Prop.AnimationDuration, value); }
        }
        #endregion //AnimationDuration

        #region AnimationEquationType

        [LocalizedDescription("LD_DM_GS_AnimationEquationType")]
        [NotifyParentProperty(true)]
        [DefaultValue(AnimationEquationType.EaseInOut)]
        public AnimationEquationType AnimationEquationType
        {
            // The fallback is passed as the enum's integer value. Unboxing a boxed int to an
            // int-based enum is legal in C#, so an unset slot still casts cleanly to EaseInOut.
            get { return (AnimationEquationType)this.GetValue((int)Prop.AnimationEquationType, (int)AnimationEquationType.EaseInOut); }
            set { this.SetValue((int)Prop.AnimationEquationType, value); }
        }
        #endregion //AnimationEquationType

        #region AnimationType

		[LocalizedDescription("LD_DM_GS_AnimationType")]
        [NotifyParentProperty(true)]
        [DefaultValue(AnimationType.OpacityAnimation)]
        public AnimationType AnimationType
        {
            get { return (AnimationType)this.GetValue((int)Prop.AnimationType,(int)AnimationType.OpacityAnimation); }
            set { this.SetValue((int)Prop.AnimationType, value); }
        }
        #endregion //AnimationType

        #region EnableAnimation

		[LocalizedDescription("LD_DM_GS_EnableAnimation")]
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool EnableAnimation
        {
            get { return (bool)this.GetValue((int)Prop.EnableAnimation, true); }
            set { this.SetValue((int)Prop.EnableAnimation, value); }
        }
        #endregion //EnableAnimation

        #region ExpandDirection

        [NotifyParentProperty(true),
        DefaultValue(ExpandDirection.Auto)]        
        [LocalizedCategory("LC_Appearance")]        
        [LocalizedDescription("LD_DM_GS_ExpandDirection")]
        public ExpandDirection ExpandDirection
        {
            // Unlike the animation properties, this fallback is passed as the enum value itself
            // rather than as its integer.
            get { return (ExpandDirection)this.GetValue((int)Prop.ExpandDirection, ExpandDirection.Auto); }
            set { this.SetValue((int)Prop.ExpandDirection, value); }
        }
        #endregion //ExpandDirection

        #region Height

        [NotifyParentProperty(true),
        DefaultValue(typeof(Unit),"")]        
        [LocalizedCategory("LC_Appearance")]        
        [LocalizedDescription("LD_DM_GS_Height")]
        public Unit Height
        {
            // Unit.Empty is what the DefaultValue string "" converts to, so an unset height
            // matches the designer default and the IsEmpty test.
            get { return (Unit)this.GetValue((int)Prop.Height, Unit.Empty); }
            set { this.SetValue((int)Prop.Height, value); }
        }
        #endregion //Height

        #region OffsetX

        [NotifyParentProperty(true),
        DefaultValue(0)]        
        [LocalizedCategory("LC_Appearance")]        
        [LocalizedDescription("LD_DM_GS_OffsetX")]
        public int OffsetX
        {
            get { return (int)this.GetValue((int)Prop.OffsetX, 0); }
            set { this.SetValue((int)Prop.OffsetX, value); }
        }
        #endregion //OffsetX

        #region OffsetY

        [NotifyParentProperty(true),
        DefaultValue(0)]        
        [LocalizedCategory("LC_Appearance")]        
        [LocalizedDescription("LD_DM_GS_OffsetY")]
        public int OffsetY
        {
            get { return (int)this.GetValue((int)Prop.OffsetY, 0); }
            set { this.SetValue((int)Prop.OffsetY, value); }
        }
        #endregion //OffsetY

        #region Orientation

        [NotifyParentProperty(true),
        DefaultValue(Infragistics.Web.UI.NavigationControls.Orientation.Vertical)]        
        [LocalizedCategory("LC_Appearance")]        
        [LocalizedDescription("LD_DM_GS_Orientation")]
        public Orientation Orientation
        {
            get { return (Orientation)this.GetValue((int)Prop.Orientation, Orientation.Vertical); }
            set { this.SetValue((int)Prop.Orientation, value); }
        }
        #endregion //Orientation

        #region Width

        [NotifyParentProperty(true),
        DefaultValue(typeof(Unit),"")]        
        [LocalizedCategory("LC_Appearance")]        
        [LocalizedDescription("LD_DM_GS_Width")]
        public Unit Width
        {
            get { return (Unit)this.GetValue((int)Prop.Width, Unit.Empty); }
            set { this.SetValue((int)Prop.Width, value); }
        }
        #endregion //Width

        #endregion //Public Properties

        #region Protected/Internal Properties

        #region OwnerItemFullAddress

        /// <summary>
        /// Internal and hidden from the designer and from serialization; it is set only by the
        /// constructors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        NotifyParentProperty(true)]
        internal string OwnerItemFullAddress
        {
            get { return (string)this.GetValue((int)Prop.OwnerItemFullAddress, string.Empty); }
            set { this.SetValue((int)Prop.OwnerItemFullAddress, value); }
        }
        #endregion //OwnerItemFullAddress

        #region Overriden ObjectBase Properties

        #region FullAddress

        protected internal override string FullAddress
        {
            // Reports the owner item's address instead of one of its own, so these settings are
            // addressed through the item they belong to.
            get { return this.OwnerItemFullAddress; }
        }
        #endregion //FullAddress

        #region PropCount

        protected override int PropCount
        {
            get { return 25; } 
        }
        #endregion //PropCount

        #endregion //Overridden ObjectBase Properties

        #region ToString

        public override string ToString()
        {
            // In the property grid this shows nothing for untouched settings and a localized
            // marker once any value differs from its default.
            if (this.IsEmpty)
                return string.Empty;
            else
                return SR.GetString("LD_HasData");
        }
        #endregion //ToString

        #region IsEmpty

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Compares values only, not whether they were set. For example, setting OffsetX to
                // 4 makes this false and ToString returns the LD_HasData text; setting OffsetX
                // back to 0 makes it true again. Any new property must be added here with its
                // default, or a change to it will go unnoticed.
                return this.AnimationDuration == 500
                    && this.AnimationEquationType == AnimationEquationType.EaseInOut
                    && this.AnimationType == AnimationType.OpacityAnimation
                    && this.EnableAnimation == true
                    && this.ExpandDirection == ExpandDirection.Auto
                    && this.Height == Unit.Empty
                    && this.Width== Unit.Empty
                    && this.OffsetX == 0
                    && this.OffsetY == 0
                    && this.Orientation == Orientation.Vertical;


                    
            }
        }
        #endregion //IsEmpty

        #endregion //Protected/Internal Properties

        #endregion //Properties

        #region Methods

        #region Clone

        public DataMenuGroupSettings Clone(string FullAddress)
        {
            // The address comes from the caller, not from this instance, so the copy belongs to a
            // new owner. DataMenuItem.Clone passes the new item's FullAddress. Only the ten public
            // values are copied afterwards.
            DataMenuGroupSettings clone = new DataMenuGroupSettings(FullAddress);
            clone.AnimationDuration = this.AnimationDuration;
            clone.AnimationEquationType = this.AnimationEquationType;
            clone.AnimationType = this.AnimationType;
            clone.EnableAnimation = this.EnableAnimation;
            clone.ExpandDirection = this.ExpandDirection;
            clone.Height = this.Height;
            clone.OffsetX = this.OffsetX;
            clone.OffsetY = this.OffsetY;
            clone.Orientation = this.Orientation;				
            clone.Width = this.Width;

            
            return clone;
        }
        #endregion //Clone

        #endregion //Methods


    }

}
