/*
 * Packs a feed's data id, user id and mode into a reversible token and unpacks it again, formats
 * RSS dates, and holds feed items in a list. EncryptFeedData pads each number to ten digits,
 * shifts it with PadAndOffset, joins the three fields and runs Scramble. DecryptFeedStr reverses
 * these steps, because Scramble undoes itself and Offset undoes itself with negated arguments.
 */
using System;
using System.Collections;
using System.ServiceModel;
using System.ServiceModel.Security;

namespace serverlib.Feeds 
{
    public static class UtilityFunctions
    {
        /// <summary>
        /// Gives day, date and time in the invariant culture, then the UTC offset with its colon
        /// removed, so "+02:00" becomes "+0200".
        /// </summary>
        public static string MakeRssDate(DateTime dt)
        {
            return dt.ToString("ddd, dd MMM yyyy HH:mm:ss ", System.Globalization.CultureInfo.InvariantCulture) + dt.ToString("zzz").Replace(":", string.Empty);
        }

        private static byte enc_version = 1; 
        /// <summary>
        /// Token length: the version digit and dash (2 characters) plus three 10-character fields.
        /// </summary>
        private static int enc_size = 32;
        private static int enc_offset1 = 0x31;
        private static int enc_offset2 = (byte)(enc_offset1 + 1);
        private static int enc_offset3 = (byte)(enc_offset2 + 1);
        private static int scram = 3;

        /// <summary>
        /// Swaps characters nSkip apart in blocks of nSkip+1; the pairs never overlap, so a second
        /// call restores the input. With nSkip 3, "abcdefgh" becomes "dbcahfge".
        /// </summary>
        static string Scramble(string s, int nSkip)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(s);
            char tmp;
            int jj = sb.Length - nSkip;
            for (int i = 0; i < jj; i += nSkip + 1)
            {
                tmp = sb[i];
                sb[i] = sb[i + nSkip];
                sb[i + nSkip] = tmp;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Adds a running shift to each character's low byte, growing the shift by offsetInc per
        /// character; byte addition wraps modulo 256, and negated offset and offsetInc undo it.
        /// </summary>
        static string Offset(string s, int offset, int offsetInc)
        {
            string sretval = string.Empty;
            byte tmp;

            for (int i = 0; i < s.Length; ++i)
            {
                tmp = (byte)s[i];
                tmp += (byte)(offset);
                sretval += (char)tmp;
                offset += offsetInc;
            }

            return sretval;
        }
        /// <summary>
        /// Left-pads with zeros to ten characters, so the decoder can cut the fields at 0, 10 and
        /// 20.
        /// </summary>
        static string PadAndOffset(string s, int offset)
        {
            while (s.Length < 10)
            {
                s = s.Insert(0, "0");
            }

            return Offset(s, offset, 1);
        }

        // basic format is [EncVersion]-[Scrambled CFeedString]
        // CFeedString is [DataImageID][UID][Mode]
        // DataImageID and UID should be 32 bit integers
        public static string EncryptFeedData(int dataId_, int uid, FeedMode mode)
        {
            byte mode_ = (byte)mode;
            string s_id = string.Empty;
            // data id
            string ids = dataId_.ToString();
            ids = PadAndOffset(ids, enc_offset1);
            s_id += ids;

            ids = uid.ToString();
            ids = PadAndOffset(ids, enc_offset2);
            s_id += ids;

            ids = mode_.ToString();
            ids = PadAndOffset(ids, enc_offset3);
            s_id += ids;

            s_id = Scramble(s_id, scram); 
            s_id = s_id.Insert(0, enc_version.ToString() + '-');
            return s_id;
        }

        /// <summary>
        /// Shorter strings give zero ids and Heartbeat_K. A parse failure is swallowed: outputs
        /// assigned before it keep their new values, the rest keep the caller's.
        /// </summary>
        public static void DecryptFeedStr(string fs, ref int dataId_, ref int uid, ref FeedMode mode)
        {
            if (fs.Length < enc_size)
            {
                dataId_ = uid = 0;
                mode = FeedMode.Heartbeat_K;
				return;
            }

			int dashPos = fs.IndexOf('-');
			string s, number;
			try
			{
				s = fs.Substring(0, dashPos);
				Convert.ToByte(s); // throws if the version prefix is not a byte

				s = fs.Substring(dashPos + 1);
				s = Scramble(s, scram);
				
				number = s.Substring(0, 10);
				number = Offset(number, -enc_offset1, -1);
				dataId_ = Convert.ToInt32(number);
				
				number = s.Substring(10, 10);
				number = Offset(number, -enc_offset2, -1);
				uid = Convert.ToInt32(number);
				
				number = s.Substring(20, 10);
				number = Offset(number, -enc_offset3, -1);
				mode = (FeedMode)Convert.ToInt32(number);
			}
			catch (Exception){}
        }
    }

    public class FeedItem
    {
        public string head, body, link, image, userData;
        public FeedItem()
        {
            link = image = string.Empty;
        }
    }


    /// <summary>
    /// ArrayList wrapper whose indexer casts each element to FeedItem.
    /// </summary>
    public class FeedCollection
    {
        public ArrayList arr;
       
        internal FeedCollection()
        {
            arr = new ArrayList();
        }

        public FeedItem this[int ind]
        {
            get { return (FeedItem)arr[ind]; } 
        }

        public int Count
        {
            get { return arr.Count; }
        }

        public void Add(FeedItem fi)
        {
            arr.Add(fi);
        }
    }

}
