/*
 * Base class for sets of client event handlers, where each entry is the name of a JavaScript
 * function stored under an event name. The constructor registers "Initialize" at position 0, and
 * derived classes append their own names with AddNames. An integer ID is simply a position in that
 * list. GetProperty and SetProperty check the ID against the list, then read or write through the
 * ObjectBase GetValue and SetValue keyed by the event name. Render walks the list from last to
 * first and appends each entry that has a handler or a postback flag.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Infragistics.Web.UI.Framework;
using System.Text;
namespace Infragistics.Web.UI.Framework
{
    public abstract class ClientEventsBase : ObjectBase
    {
        private const int InitializeID = 0;
        protected const int NumberOfProperties = 1;

        private static string[] _names = { "Initialize" };
        /// <summary>
        /// Only these characters are rejected, so a dotted name such as "ns.handler" is accepted.
        /// </summary>
        private static char[] _illegalChars = new char[] { ' ', ',', ';', ':', '\'', '"', '(', '[' };

        /// <summary>
        /// This list is per instance. Index positions are the event IDs, so names must only ever be
        /// appended and never reordered.
        /// </summary>
        private ArrayList _nameList = new ArrayList();

        // Owner of this extender
        private WebControl _owner;

        // Constructs the client side serialization object
        protected ClientEventsBase( WebControl owner, bool trackViewState )
            : base( trackViewState )
        {
            _owner = owner;

            // This runs before any derived constructor, which is why Initialize is always at index
            // 0.
            AddNames( _names );
        }

        protected WebControl Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        #region Properties

        [ DefaultValue( "" ),
            NotifyParentProperty( true ),
            LocalizedDescription("LD_ClientEventsBase_P_Initialize")
        ]
        public virtual string Initialize
        {
            get
            {
                return GetProperty( ClientEventsBase.InitializeID );
            }
            set
            {
                SetProperty( ClientEventsBase.InitializeID, value );
            }
        }
        #endregion //Properties

        #region Base-class overrides

        protected void AddNames( string[] propNames )
        {
            for ( int i = 0; i < propNames.Length; i++ )
            {
                _nameList.Add( propNames[i] );
            }
        }

        /// <summary>
        /// Derived classes may return a different list. All ID checks and all lookups go through
        /// this method.
        /// </summary>
        protected virtual ArrayList GetClientEventNameList()
        {
            return _nameList;
        }

        // Support for generating postback in client event handlers
        protected virtual AutoPostBackFlag PostBackAction( int indexOfClientEventName )
        {
            // The default turns postback off for every event. When an override returns another
            // flag, Render writes it even for an event without a handler.
            return AutoPostBackFlag.Off;
        }

        protected string GetProperty( int id )
        {
            ArrayList names = GetClientEventNameList();

            // An ID outside the registered names throws ArgumentException instead of indexing past
            // the list.
            if ( id >= names.Count || id < 0 )
            {
                // throw an exception indicating 
                // that the id index is out of range as defined in base class
                throw new ArgumentException( "ClientSideBase.GetProperty: the id=" + id + " is out of range defined by GetClientEventNameList()." );
            }

            // String.Empty is the fallback passed to GetValue for an event that has no stored
            // handler.
            return GetValue( (string)names[id], String.Empty );
        }

        protected void SetProperty( int id, string value )
        {
            ArrayList names = GetClientEventNameList();

            if ( id >= names.Count || id < 0 )
            {
                // throw an exception indicating 
                // that the id index is out of range as defined in base class
                throw new ArgumentException( "ClientSideBase.SetProperty: the id=" + id + " is out of range defined by GetClientEventNameList()." );
            }

            // The value is trimmed before the character check, so surrounding spaces are stripped
            // rather than rejected. An empty string passes and is stored.
            value = value.Trim();

            // Check for illegal characters; only a javascript function name is allowed.
            if ( value.IndexOfAny( _illegalChars ) >= 0 )
            {
                throw new ArgumentException( "Value should contain the name of a javascript function. Space, quote, parenthesis, etc. characters are not allowed.", value );
            }

            SetValue(( string )names[id], value );
        }

        public override bool IsEmpty
        {
            get
            {
                if ( base.IsEmpty )
                {
                    return true;
                }

                ArrayList names = GetClientEventNameList();

                // The `i-- > 0` test runs first and decrements afterwards, so the body sees
                // indices from Count-1 down to 0.
                for ( int i = names.Count; i-- > 0; )
                {
                    if ( GetProperty( i ).Length > 0 )
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public override string ToString()
        {
            if ( IsEmpty )
            {
                return String.Empty;
            }
            // The text falls back to "(Has Data)" when the resource lookup returns null.
            string hasData = SR.GetString( "LD_HasData" );
            if ( hasData != null )
            {
                return hasData;
            }
            return "(Has Data)";
        }

        internal virtual void Render( StringBuilder buffer )
        {
            ArrayList names = GetClientEventNameList();
            bool dataFound = false;

            // The output follows the reverse of registration order. With Click="onClick" and
            // Initialize="init", no flags and no other handlers, it appends
            // "Click:onClick","Initialize:init".
            for ( int i = names.Count; i-- > 0; )
            {
                string theValue = GetProperty( i );
                AutoPostBackFlag flags = PostBackAction( i );

                // value is not null or auto post back is required
                if ( theValue.Length > 0 || flags != AutoPostBackFlag.Off )
                {
                    // The comma goes only between entries, never before the first one.
                    if ( dataFound )
                    {
                        buffer.Append( ',' );
                    }

                    dataFound = true;
                    buffer.Append( '"' )
                            .Append( ( string )names[i] )
                            .Append( ':' )
                            .Append( theValue );

                    // A flag adds ":" and its integer value inside the quotes. An event with a
                    // flag but no handler renders as "Name::n".
                    if ( flags != AutoPostBackFlag.Off )
                    {
                        buffer.Append( ':' )
                                .Append( ( int )flags );
                    }

                    buffer.Append( '"' );

                }
            }
        }

        #endregion //Base-class overrides
    }

}
