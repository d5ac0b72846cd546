namespace Infragistics.Web.UI.EditorControls
{
    using System.ComponentModel;

    using Infragistics.Web.UI;
    using Infragistics.Web.UI.Framework;
	using System.ComponentModel.Design;

    /// <summary>
    /// Maps client event handler names to numbered slots; the IDs start at 1 and follow the order
    /// of _namesLocal.
    /// </summary>
    public class TextEditorClientEvents : ClientEventsBase
    {
        /// <summary>
        /// The client-side name of the ValueChanging event
        /// </summary>
        private const int ValueChangingID = 1;
        private const int ValueChangedID = 2;
        private const int TextChangedID = 3;
        private const int KeyDownID = 4;
        private const int KeyPressID = 5;
        private const int KeyUpID = 6;
        private const int MouseDownID = 7;
        private const int MouseUpID = 8;
        private const int MouseMoveID = 9;
        private const int MouseOutID = 10;
        private const int FocusID = 11;
        private const int BlurID = 12;
        private const int SpinID = 13;
        private const int InvalidValueID = 14;
        private const int CustomButtonClickID = 15;
        /// <summary>
        /// Equals the highest ID above; NumberOfProperties adds one so that derived classes can
        /// start their own IDs there.
        /// </summary>
        private const int NumberOfPropertiesLocal = 15;

        /// <summary>
        /// Order matters: entry n-1 is the name for ID n, so inserting or reordering entries moves
        /// handlers onto the wrong events.
        /// </summary>
        private static string[] _namesLocal = new string[]{
            "ValueChanging",
            "ValueChanged",
            "TextChanged",
            "KeyDown",
            "KeyPress",
            "KeyUp",
            "MouseDown",
            "MouseUp",
            "MouseMove",
            "MouseOut",
            "Focus",
            "Blur",
            "Spin",            
            "InvalidValue",
            "CustomButtonClick"
            };


        /// <summary>
        /// Events for the control
        /// </summary>
        protected const int NumberOfProperties = NumberOfPropertiesLocal + 1;

        


        /// <summary>
        /// Constructs a list which identifies the names of the client events used by the control
        /// </summary>
        protected internal TextEditorClientEvents(WebTextEditor owner, bool trackViewState)
            : base(owner, trackViewState)
        {
            // Registers the local names after the base constructor has run; derived classes then
            // append their own names after these.
            this.AddNames(_namesLocal);
        }

        /// <summary>
        /// Client-side event that is raised before the Text and Value properties are changed and the events ValueChanged and TextChanged are fired.
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_ValueChanging")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string ValueChanging
        {
            get
            {
                return this.GetProperty(ValueChangingID);
            }

            set
            {
                this.SetProperty(ValueChangingID, value);
            }
        }


        /// <summary>
        /// Client-side event that is fired after the <see cref="WebTextEditor.Value">Value</see> and <see cref="WebTextEditor.Text">Text</see> properties are changed.
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_TextEditorClientEvents_ValueChanged")]
        [NotifyParentProperty(true)]
        public string ValueChanged
        {
            get
            {
                return this.GetProperty(ValueChangedID);
            }
            set
            {
                this.SetProperty(ValueChangedID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired after the <see cref="WebTextEditor.Text">Text</see> property is changed.
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_TextChanged")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string TextChanged
        {
            get
            {
                return this.GetProperty(TextChangedID);
            }

            set
            {
                this.SetProperty(TextChangedID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired after a key is pressed down while editor input area is focused.
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_KeyDown")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string KeyDown
        {
            get
            {
                return this.GetProperty(KeyDownID);
            }
            set
            {
                this.SetProperty(KeyDownID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired while a key is pressed and the input area has focus. If the Cancel flag is set to true while handling the event, the pressed characted will be skipped and not appear in the input area.    
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_KeyPress")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string KeyPress
        {
            get
            {
                return this.GetProperty(KeyPressID);
            }
            set
            {
                this.SetProperty(KeyPressID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired after a key is pressed and released while the input area has focus.   
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_KeyUp")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string KeyUp
        {
            get
            {
                return this.GetProperty(KeyUpID);
            }
            set
            {
                this.SetProperty(KeyUpID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired after the editor's input area has received focus.    
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_Focus")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string Focus
        {
            get
            {
                return this.GetProperty(FocusID);
            }
            set
            {
                this.SetProperty(FocusID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired after the input area looses focus.    
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_Blur")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string Blur
        {
            get
            {
                return this.GetProperty(BlurID);
            }
            set
            {
                this.SetProperty(BlurID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired when the spinner buttons are clicked or the Up and Down arrow keys are pressed while the input area has focus. The event is cancelable. The value of property Spin is set if up- or down-spin.  
        /// </summary>
        [DefaultValue("")]
        [LocalizedDescription("LD_TextEditorClientEvents_Spin")]
        [NotifyParentProperty(true)]
        public string Spin
        {
            get
            {
                return this.GetProperty(SpinID);
            }
            set
            {
                this.SetProperty(SpinID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired when an invalid input has been entered in the editor's input area.   
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_InvalidValue")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string InvalidValueEntered
        {
            get
            {
                return this.GetProperty(InvalidValueID);
            }
            set
            {
                this.SetProperty(InvalidValueID, value);
            }
        }

        /// <summary>
        /// Client-side event that is fired after the mouse is pressed down on top of editor's input area.    
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_MouseDown")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string MouseDown
        {
            get
            {
                return this.GetProperty(MouseDownID);
            }
            set
            {
                this.SetProperty(MouseDownID, value);
            }
        }


        /// <summary>
        /// Client-side event that is fired when the mouse button is released up while over the editor's input area.    
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_MouseUp")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string MouseUp
        {
            get
            {
                return this.GetProperty(MouseUpID);
            }
            set
            {
                this.SetProperty(MouseUpID, value);
            }
        }


        /// <summary>
        /// Client-side event that is fired while mouse is moved over editor's input area.
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_MouseMove")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string MouseMove
        {
            get
            {
                return this.GetProperty(MouseMoveID);
            }
            set
            {
                this.SetProperty(MouseMoveID, value);
            }
        }


        /// <summary>
        /// Client-side event that is fired when the mouse leaves the editor's input area.    
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_MouseOut")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string MouseOut
        {
            get
            {
                return this.GetProperty(MouseOutID);
            }
            set
            {
                this.SetProperty(MouseOutID, value);
            }
        }
        
		/// <summary>
        /// Client-side event that is fired when a CustomButton is clicked.    
        /// </summary>
        [LocalizedDescription("LD_TextEditorClientEvents_CustomButton")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string CustomButtonClick
        {
            get
            {
                return this.GetProperty(CustomButtonClickID);
            }
            set
            {
                this.SetProperty(CustomButtonClickID, value);
            }
        }

       
        /// <summary>
        /// Returns the AutoPostBack flag that determines if Microsoft AJAX UpdatePanel should be used when a client-side 
        /// event is fired.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // Only ValueChanged and CustomButtonClick can post back automatically; every other
            // event returns Off whatever the flags say.
            switch (indexOfClientEventName)
            {
                case ValueChangedID:
                    // The cast assumes Owner is a WebTextEditor, which the constructor parameter
                    // type guarantees.
                    return ((WebTextEditor)this.Owner).AutoPostBackFlags.ValueChanged;
                case CustomButtonClickID:
                    return ((WebTextEditor)this.Owner).AutoPostBackFlags.CustomButtonClick;
                default:
                    return AutoPostBackFlag.Off;

            }
        }
    }
}
