/*
 * Names of the WebRating scripts and their resource folders, which RatingBot uses to register the
 * client scripts.
 */
namespace Infragistics.Web.UI.EditorControls
{
    internal class WebRatingAssemblyRef
    {
        internal const string WebRating = "igWebRating.js";
        internal const string WebRatingEx = "igWebRatingEx.js";

        internal const string WebRatingFolder = "Infragistics.Web.UI.EditorControls.WebRating.js";
        internal const string WebRatingFolder_release = "Infragistics.Web.UI.EditorControls.WebRating.js_obf";
    }
}
