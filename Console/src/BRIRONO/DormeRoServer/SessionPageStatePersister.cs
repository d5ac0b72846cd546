// Keeps page view state in the session for LORNETIXViewStateAdapter: Mono's System.Web leaves
// System.Web.UI.SessionPageStatePersister unimplemented (its constructor throws NotImplementedException).
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace BRIRONO.DormeRoServer
{
    /// <summary>
    /// Stores each page's view and control state in the session under a new key and sends only the
    /// key with the page; the session keeps the states of the last HistorySize pages sent.
    /// </summary>
    public class SessionPageStatePersister : PageStatePersister
    {
        private const string KeyField = "__SESSIONVIEWSTATEKEY";
        private const string QueueKey = "__SESSIONVIEWSTATEQUEUE";
        private const int HistorySize = 9;

        public SessionPageStatePersister(Page page)
            : base(page)
        {
        }

        public override void Load()
        {
            string key = Page.Request.Form[KeyField];
            Pair state = (key == null || Page.Session == null) ? null : Page.Session[key] as Pair;
            if (state == null)
                return;
            // Mono's Page takes the names of the controls requiring post data (the view state's second
            // half) out of the list it is given as it loads them: each post gets a copy of the list, so
            // a later post from the same page finds it as it was saved. The rest is kept as it is.
            Pair view = state.First as Pair;
            List<string> requiring = view == null ? null : view.Second as List<string>;
            ViewState = requiring == null ? state.First : new Pair(view.First, new List<string>(requiring));
            ControlState = state.Second;
        }

        public override void Save()
        {
            if (ViewState == null && ControlState == null)
                return;
            string key = "__SESSIONVIEWSTATE" + Guid.NewGuid().ToString("N");
            Queue<string> queue = Page.Session[QueueKey] as Queue<string>;
            if (queue == null)
                Page.Session[QueueKey] = queue = new Queue<string>();
            lock (queue)
            {
                queue.Enqueue(key);
                while (queue.Count > HistorySize)
                    Page.Session.Remove(queue.Dequeue());
            }
            Page.Session[key] = new Pair(ViewState, ControlState);
            Page.ClientScript.RegisterHiddenField(KeyField, key);
        }
    }
}
