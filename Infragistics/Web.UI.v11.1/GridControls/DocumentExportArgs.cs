using System;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Event args class for document exporting event args
    /// </summary>
    public class DocumentExportingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Inherits Cancel from CancelEventArgs, so a handler can set Cancel to true to stop the
        /// export before it runs; the report is exposed so handlers can adjust it first.
        /// </summary>
        private Infragistics.Documents.Reports.Report.Report _report;

        /// <summary>
        /// Constructor that accpets a report.
        /// </summary>
        /// <param name="report">Report</param>
        public DocumentExportingEventArgs(Infragistics.Documents.Reports.Report.Report report)
        {
            // Stored as given with no null check, so Report returns null if null was passed.
            _report = report;
        }

        /// <summary>
        /// Gets report object.
        /// </summary>
        public Infragistics.Documents.Reports.Report.Report Report
        {
            get
            {
                return _report;
            }
        }
    }

    /// <summary>
    /// Event args class for document exported event args.
    /// </summary>
    public class DocumentExportedEventArgs : EventArgs
    {
        /// <summary>
        /// Plain EventArgs with no Cancel, because the export has already finished when this is
        /// raised.
        /// </summary>
        private Infragistics.Documents.Reports.Report.Report _report;

        /// <summary>
        /// Constructor that accpets a report.
        /// </summary>
        /// <param name="report">Report</param>
        public DocumentExportedEventArgs(Infragistics.Documents.Reports.Report.Report report)
        {
            _report = report;
        }

        /// <summary>
        /// Gets report object.
        /// </summary>
        public Infragistics.Documents.Reports.Report.Report Report
        {
            get
            {
                return _report;
            }
        }
    }
}
