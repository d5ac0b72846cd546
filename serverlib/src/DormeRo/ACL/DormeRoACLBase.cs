/*
 * Decides whether a URL is permitted by an ordered list of domain entries under one list-wide
 * mode. Subclasses fill DomainPageList and set ACLMode by implementing Load. URLAllowed parses the
 * URL, matches its host against each entry through CheckDomain, and hands the path of a matching
 * entry to that entry's PageAllowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace serverlib.DormeRo.ACL
{
    public abstract class DormeRoACLBase
    {
        /* || Constants || ||||||||||||||||||||||||||||||| */
        public const string EMPTYSTRING = @"$$$empty$$$";

        /* || Vars ||||||||||||||||||||||||||||||||||||||| */
        private List<DormeRoACLDomainEntry> _DomainPageList = new List<DormeRoACLDomainEntry>();
        /// <summary>
        /// Chooses how the whole domain list is read: NoRestrictions, AllowList or RevokeList.
        /// </summary>
        private DormeRoACLModes _ACLMode;

        /* || Properties || Get/Set: ||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */
        protected List<DormeRoACLDomainEntry> DomainPageList { get { return _DomainPageList; } }

        public DormeRoACLModes ACLMode { get { return _ACLMode; } protected set { _ACLMode = value; } }
        /* || |||||||||||||||||||||||||||||||||||||||||||| || */

        /* || Methods ||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||| */
        /* || Misc Functions (Public): ||||||||||||||||||||||||||||||||||||||||||||| */
        public virtual bool URLAllowed(string strURL)
        {
            // An empty or null URL is allowed before the mode is looked at, even in AllowList
            // mode.
            if (string.IsNullOrEmpty(strURL)) return true;
            // The Uri constructor throws UriFormatException for a relative or malformed string, so
            // such input fails here.
            Uri url = new Uri(strURL);

            switch (_ACLMode)
            {
                case DormeRoACLModes.NoRestrictions:
                    return true;
                case DormeRoACLModes.AllowList:
                    // The first entry whose domain matches decides the result, so list order
                    // matters. Entries with an empty domain name are skipped.
                    foreach (var dompg in _DomainPageList)
                    {
                        if (!string.IsNullOrEmpty(dompg.DomainName))
                        {
                            if (CheckDomain(dompg, url.Host))
                            {
                                if (dompg.PageAllowed(url.PathAndQuery + url.Fragment)) return true;
                                else return false;
                            }
                        }
                    }
                    // No entry matched the host, so an allow list denies it.
                    return false;
                case DormeRoACLModes.RevokeList:
                    foreach (var dompg in _DomainPageList)
                    {
                        if (!string.IsNullOrEmpty(dompg.DomainName))
                        {
                            if (CheckDomain(dompg, url.Host))
                            {
                                // A matching domain with no page entries is revoked outright.
                                // Unlike AllowList, a match that passes does not stop the loop, so
                                // later matching entries can still deny.
                                if (dompg.PageEntries.Count < 1 || !dompg.PageAllowed(url.PathAndQuery + url.Fragment))
                                    return false;
                            }
                        }
                    }
                    return true;
                default:
                    // Any other mode value throws.
                    throw new Exception();
            }
        }

        protected virtual bool CheckDomain(DormeRoACLDomainEntry dom, string strURLHost)
        {
            return ((string.IsNullOrEmpty(strURLHost) && string.Compare(dom.DomainName, EMPTYSTRING) == 0) ||
                string.Equals(strURLHost, dom.DomainName.TrimStart('.'), StringComparison.InvariantCultureIgnoreCase) ||
                strURLHost.EndsWith("." + dom.DomainName.TrimStart('.'), StringComparison.InvariantCultureIgnoreCase));
        }
        /* || ||||||||||||||||||||| || */
        /* || Abstract Methods: |||| || */
        public abstract void Load();
        /* || ||||||||||||||||| || */
        /* || ||||||||||||||||||||||||||||||||||||||||||| || */
    }
}
