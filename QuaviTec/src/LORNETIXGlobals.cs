/*
 * Keeps the product data-structure version in shared Globals.ApplicationVars, casting it back to
 * Version on read.
 */
using System;
using CreateDB;

namespace QuaviTec
{
    internal static class LORNETIXGlobals
    {
        public static Version KWSDSVERSION
        {
            set { Globals.ApplicationVars["Constants.ProductDSVERSION"] = value; }
 
            get { return (System.Version)Globals.ApplicationVars["Constants.ProductDSVERSION"]; }
        }
    }
}
