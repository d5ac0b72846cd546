using System;
using System.Collections;
using System.Data;

using CS_Utility_Lib.Database;

using serverlib;
using serverlib.Users.Roles;
using serverlib.Projects;
using serverlib.Kiosks;
using serverlib.Database;

namespace serverlib.Reports.ContentTraversal
{
    /// <summary>
    /// A sequence of visited URLs with a hit count; new routes start with one hit.
    /// </summary>
    public class Route : IComparable
    {
        private int _hit_count;

        private System.Collections.ArrayList _urls;

        public Route()
        {
            _urls = new ArrayList();
            _hit_count = 1;
        }

        public int URLCount
        {
            get { return _urls.Count; }
        }

        public int HitCount
        {
            get { return _hit_count; }
        }

        //Add a url to the end of the list
        public int AddURL(string URL)
        {
            return _urls.Add(URL);
        }

        //Add one to the number of times this route has been hit
        public int IncrementHitCount()
        {
            _hit_count++;
            return _hit_count;
        }

        /// <summary>
        /// Two routes are equal when they hold the same URLs in the same order using
        /// culture-sensitive comparison; the hit count is ignored. A null argument throws.
        /// </summary>
        public bool Equals(Route rt)
        {
            //Verify the object is the same type
            if (rt.GetType() != this.GetType())
                return false;

            //Verify the  URL Counts are the same        
            if (rt.URLCount != this.URLCount)
                return false;

            //Verify the URLS are the Same
            for (int i = 0; i < this.URLCount; i++)
            {
                if (String.Compare(rt[i], this[i]) != 0)
                    return false;
            }

            return true;
        }

        //Sort ascending by hit count and then ascending by URL count
        public int CompareTo(Object rt)
        {
            int Val = 0;

            Val = this.HitCount - ((Route)rt).HitCount;

            if (Val == 0)
                Val = this.URLCount - ((Route)rt).URLCount;

            return Val;
        }

        public string this[int index]
        {
            get
            {
                // A null URL entry comes back as null; an out-of-range index throws.
                if (_urls[index] == null)
                {
                    return null;
                }
                else
                {
                    return (string)_urls[index];
                }
            }
        }

        public override string ToString()
        {
            return "Hit Count: " + HitCount.ToString() 
                + ", URL Count: " + URLCount.ToString();
        }

        public DataTable ToTable()
        {
            DataTable tbl = new DataTable();
            tbl.Columns.Add("URL");

            for (int i = 0; i < this.URLCount; i++)
            {
                DataRow dr = tbl.NewRow();
                // Rows are numbered from 1 in visit order, as in "1. " followed by the URL.
                dr["URL"] = (i + 1).ToString() + ". " + this[i];
                tbl.Rows.Add(dr);
            }

            return tbl;
        }
    }
}
