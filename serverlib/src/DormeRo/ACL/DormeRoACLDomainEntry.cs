using System;
using System.Collections.Generic;
using System.Linq;

namespace serverlib.DormeRo.ACL
{
    /// <summary>
    /// Represents a DormeRo ACL domain entry (a row in an ACL where a domain is specified).
    /// </summary>
    public class DormeRoACLDomainEntry
    {
        private string _DomainName;
        private DormeRoACLModes _PageACLMode;
        private List<string> _PageEntries;

        /// <summary>
        /// Gets or sets the Domain Name component of this domain.
        /// </summary>
        /// <remarks>
        /// The Domain Name is what is checked against to see if the ACL is valid for the URL (like www.mydomain.com).
        /// </remarks>
        public string DomainName { get { return _DomainName; } set { _DomainName = value; } }

        /// <summary>
        /// Gets or sets the Domain Page ACL Mode of this domain.
        /// </summary>
        /// <remarks>
        /// The Page ACL Mode is the mode to use for checking the page against the PageEntries (if any). 
        /// 
        /// If <see cref="serverlib.DormeRo.ACL.DormeRoACLModes.NoRestrictions" />, then the PageEntries property is ignored.
        /// If <see cref="serverlib.DormeRo.ACL.DormeRoACLModes.AllowList" />, then the URL is checked against the PageEntries. If a page is not found, the ACL is denied.
        /// If <see cref="serverlib.DormeRo.ACL.DormeRoACLModes.RevokeList" />, then the URL is checked against the PageEntries. If a page is found, the ACL is denied. 
        /// </remarks>
        public DormeRoACLModes PageACLMode { get { return _PageACLMode; } set { _PageACLMode = value; } }

        /// <summary>
        /// Gets or sets the PageEntries for this domain.
        /// </summary>
        /// <remarks>
        /// This is a list of strings representing the page entries. Entries will be checked to see if a URL contains this entry (case-insensitive).
        /// </remarks>
        public List<string> PageEntries { get { return _PageEntries; } set { _PageEntries = value; } }

        /// <summary>
        /// Initializes a new instance of <see cref="DormeRoACLDomainEntry" />, using the default values.
        /// </summary>
        public DormeRoACLDomainEntry()
            : this(null)
        {
        }

        /// <summary>
        /// Initialzes a new instance of <see cref="DormeRoACLDomainEntry" />, using the default page mode (<see cref="serverlib.DormeRo.ACL.DormeRoACLModes.NoRestrictions" />) and an empty list of page entries.
        /// </summary>
        public DormeRoACLDomainEntry(string domainName)
            : this(domainName, DormeRoACLModes.NoRestrictions)
        {
        }

        /// <summary>
        /// Initialzes a new instance of <see cref="DormeRoACLDomainEntry" />, using an empty list of page entries.
        /// </summary>
        public DormeRoACLDomainEntry(string domainName, DormeRoACLModes pageACLMode)
            : this(domainName, pageACLMode, new string[] { })
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DormeRoACLDomainEntry" />.
        /// </summary>
        public DormeRoACLDomainEntry(string domainName, DormeRoACLModes pageACLMode, IEnumerable<string> pageEntries)
        {
            _DomainName = domainName;
            _PageACLMode = pageACLMode;
            // The entries are copied into a new list and null gives an empty list, so after
            // construction PageEntries is never null.
            _PageEntries = (pageEntries == null) ? new List<string>() : new List<string>(pageEntries);
        }

        /// <summary>
        /// Checks to see if the given page is allowed by the <see cref="DormeRoACLDomainEntry.PageEntries" />.
        /// </summary>
        public bool PageAllowed(string strPage)
        {
            // An empty list allows every page in every mode, AllowList included, because this
            // check runs before the mode is looked at.
            if (_PageEntries.Count < 1) return true; // if the list of entries is empty it can't be denied
            // A null page is treated as empty, and one leading slash is dropped, so "/" and ""
            // both mean the default page and "/news/a.html" is matched as "news/a.html".
            string strPg = (strPage ?? string.Empty);
            if (strPg.StartsWith(@"/"))
            {
                if (strPg.Length == 1) strPg = string.Empty;
                else strPg = strPg.Substring(1);
            }

            switch (_PageACLMode)
            {
                case DormeRoACLModes.NoRestrictions:
                    return true;
                case DormeRoACLModes.AllowList:
                    foreach (string strEntry in _PageEntries)
                    {
                        // Empty entries are skipped; IndexOf with an empty string returns 0, so
                        // one would otherwise match every page.
                        if (!string.IsNullOrEmpty(strEntry))
                        {
                            // A substring test cannot match an empty page, so the default page
                            // only matches the aliases "$$$default$$$" and "index.html", compared
                            // case-insensitively.
                            if (string.IsNullOrEmpty(strPg))
                            {
                                if (string.Compare(strEntry, "$$$default$$$", true) == 0 || string.Compare(strEntry, "index.html", true) == 0)
                                    return true;
                            }
                            else
                            {
                                // This is a substring test, so the entry "news" also matches
                                // "oldnews/b.html".
                                if (strPg.IndexOf(strEntry, StringComparison.InvariantCultureIgnoreCase) >= 0) return true;
                            }
                        }
                    }
                    // In AllowList mode a page that no entry matched is denied.
                    return false;
                case DormeRoACLModes.RevokeList:
                    foreach (string strEntry in _PageEntries)
                    {
                        if (!string.IsNullOrEmpty(strEntry))
                        {
                            if (string.IsNullOrEmpty(strPg))
                            {
                                if (string.Compare(strEntry, "$$$default$$$", true) == 0 || string.Compare(strEntry, "index.html", true) == 0)
                                    return false;
                            }
                            else
                            {
                                if (strPg.IndexOf(strEntry, StringComparison.InvariantCultureIgnoreCase) >= 0) return false;
                            }
                        }
                    }
                    return true;
                default:
                    // Any mode value outside the three handled ones throws.
                    throw new Exception();
            }
        }
    }
}
