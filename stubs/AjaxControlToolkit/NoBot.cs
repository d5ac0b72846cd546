// Stand-in for AjaxControlToolkit.NoBot: a script challenge the browser answers, a minimum delay before the answer and a per-address request limit.
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// This stub names the passing state Success and has no InvalidUnknown, while the toolkit's
    /// NoBotState calls it Valid and also has InvalidUnknown.
    /// </summary>
    public enum NoBotState
    {
        Success,
        InvalidBadResponse,
        InvalidResponseTooSoon,
        InvalidAddressTooActive,
        InvalidBadSession
    }

    public class NoBotEventArgs : EventArgs
    {
        /// <summary>A JavaScript expression the browser evaluates; its result must equal RequiredResponse.</summary>
        public string ChallengeScript { get; set; }
        public string RequiredResponse { get; set; }
    }

    public delegate void NoBotEventHandler(object sender, NoBotEventArgs e);

    public class NoBot : Control
    {
        static readonly Dictionary<string, Queue<DateTime>> _addresses = new Dictionary<string, Queue<DateTime>>();
        static readonly Random _random = new Random();

        NoBotState? _state;
        string _script;

        public event NoBotEventHandler GenerateChallengeAndResponse;

        public int ResponseMinimumDelaySeconds { get; set; } = 2;
        public int CutoffWindowSeconds { get; set; } = 60;
        public int CutoffMaximumInstances { get; set; } = 5;

        string SessionKey { get { return "NoBot_" + UniqueID; } }
        string FieldName { get { return UniqueID + "$response"; } }

        class Challenge
        {
            public string Response;
            public DateTime Issued;
        }

        public bool IsValid()
        {
            NoBotState state;
            return IsValid(out state);
        }

        /// <summary>Checks the answer posted with this request once; a request that is not a post-back has nothing to check.</summary>
        public bool IsValid(out NoBotState state)
        {
            if (_state == null)
                _state = Check();
            state = _state.Value;
            return state == NoBotState.Success;
        }

        NoBotState Check()
        {
            if (!Page.IsPostBack)
                return NoBotState.Success;
            Challenge c = Context.Session == null ? null : Context.Session[SessionKey] as Challenge;
            if (c == null)
                return NoBotState.InvalidBadSession;
            if (TooActive(false))
                return NoBotState.InvalidAddressTooActive;
            if (DateTime.UtcNow - c.Issued < TimeSpan.FromSeconds(ResponseMinimumDelaySeconds))
                return NoBotState.InvalidResponseTooSoon;
            if (Page.Request.Form[FieldName] != c.Response)
                return NoBotState.InvalidBadResponse;
            return NoBotState.Success;
        }

        /// <summary>Counts a challenge for the caller's address (when record is set) and tells whether the address passed the limit in the window.</summary>
        bool TooActive(bool record)
        {
            string address = Page.Request.UserHostAddress ?? string.Empty;
            DateTime now = DateTime.UtcNow;
            lock (_addresses)
            {
                Queue<DateTime> q;
                if (!_addresses.TryGetValue(address, out q))
                    _addresses[address] = q = new Queue<DateTime>();
                while (q.Count > 0 && now - q.Peek() > TimeSpan.FromSeconds(CutoffWindowSeconds))
                    q.Dequeue();
                if (record)
                    q.Enqueue(now);
                return q.Count > CutoffMaximumInstances;
            }
        }

        /// <summary>The posted answer is checked first; then a new challenge is made for the page being sent.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            NoBotState state;
            IsValid(out state);

            NoBotEventArgs args = new NoBotEventArgs();
            if (GenerateChallengeAndResponse != null)
                GenerateChallengeAndResponse(this, args);
            if (string.IsNullOrEmpty(args.ChallengeScript))
            {
                int a, b;
                lock (_random) { a = _random.Next(100, 1000); b = _random.Next(100, 1000); }
                args.ChallengeScript = a + "+" + b;
                args.RequiredResponse = (a + b).ToString();
            }
            TooActive(true);
            if (Context.Session != null)
                Context.Session[SessionKey] = new Challenge { Response = args.RequiredResponse, Issued = DateTime.UtcNow };
            _script = args.ChallengeScript;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string id = ClientID + "_response";
            writer.Write("<input type=\"hidden\" id=\"" + id + "\" name=\"" + FieldName + "\" value=\"\" />");
            writer.Write("<script type=\"text/javascript\">document.getElementById('" + id + "').value=String(eval(" + ExtenderControlBase.JsString(_script) + "));</script>");
        }
    }
}
