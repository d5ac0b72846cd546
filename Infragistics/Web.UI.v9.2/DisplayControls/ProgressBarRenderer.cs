/*
 * Writes the progress bar's HTML as nested divs. The outer div carries the control class, the
 * title and the size, and holds a container. The container holds a background div, a baseline div
 * with a background label, a fill wrapper with the fill div, and a label wrapper with the
 * foreground label. CalculateSnapping turns the current value into the remaining percentage,
 * rounded to SnapInterval steps when one is set. That single string is used as a positive or
 * negative offset along the growth axis, which is left for horizontal bars and top for vertical
 * ones. Which element gets which sign depends on FillMode and FillDirection.
 */
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;
using LayoutOrientation = System.Web.UI.WebControls.Orientation;
using FillMode = Infragistics.Web.UI.DisplayControls.ProgressBarFillMode;
using FillDirection = Infragistics.Web.UI.DisplayControls.ProgressBarFillDirection;

namespace Infragistics.Web.UI.DisplayControls
{
    public class ProgressBarRenderer : RendererBase
    {
        WebProgressBar _progressBar;

        protected internal override void RenderContents(HtmlTextWriter writer)
        {
            _progressBar = Control as WebProgressBar;
            // The base call writes the hidden client state input first, so that input comes before
            // the outer div rather than inside it.
            base.RenderContents(writer);
            
            // HtmlTextWriter keeps queued attributes until the next RenderBeginTag. The control
            // styles, id, class, title, height and width added from here on all land on the outer
            // div.
            AddStyleAttributeToRender(writer);

            writer.AddAttribute(HtmlTextWriterAttribute.Id, _progressBar.ClientID);

            //get the label
            string labelText = "";
            // The same text is written into both the background and the foreground label spans.
            string labelFormat = _progressBar.FormattedLabel;

            //determine the position of the percent complete indicator, as well as some classes to help lay out the bar
            HtmlTextWriterStyle growthKey, placementKey;
            ProgressBarRoles backgroundRole, fillRole;
            // The growth key is the axis along which the bar fills. The placement key is the cross
            // axis, which is pinned to 0% on every inner element.
            if ( _progressBar.Orientation == LayoutOrientation.Horizontal )
            {
                growthKey = HtmlTextWriterStyle.Left;
                placementKey = HtmlTextWriterStyle.Top;
                backgroundRole = ProgressBarRoles.Background_Horiz;
                fillRole = ProgressBarRoles.Fill_Horiz;
            }
            else
            {
                growthKey = HtmlTextWriterStyle.Top;
                placementKey = HtmlTextWriterStyle.Left;
                backgroundRole = ProgressBarRoles.Background_Vert;
                fillRole = ProgressBarRoles.Fill_Vert;
            }

            //Render Control class and title
            labelText = StyleBot.GetStyleClassString( (int)ProgressBarRoles.Control );
            writer.AddAttribute(HtmlTextWriterAttribute.Class, labelText);

            // The formatted tooltip is used when it is non-empty; otherwise the formatted label
            // serves as the title.
            if (_progressBar.FormattedTooltip.Length > 0 && _progressBar.FormattedTooltip != null)
            {
                //FormattedTooltip handles formatting for the ToolTip
                writer.AddAttribute(HtmlTextWriterAttribute.Title, _progressBar.FormattedTooltip);
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, _progressBar.FormattedLabel);
            }

            // An unset Height gives an empty ToString. The fallback is then 30px tall for
            // horizontal bars and 100px for vertical ones, and the width fallback below mirrors
            // this.
            if ( _progressBar.Height.ToString().Length > 0 )
                writer.AddStyleAttribute( HtmlTextWriterStyle.Height, _progressBar.Height.ToString() );
            else
            writer.AddStyleAttribute( HtmlTextWriterStyle.Height,
                _progressBar.Orientation == LayoutOrientation.Horizontal
                    ? "30px"
                    : "100px");

            if ( _progressBar.Width.ToString().Length > 0 )
                writer.AddStyleAttribute( HtmlTextWriterStyle.Width, _progressBar.Width.ToString() );
            else
            writer.AddStyleAttribute( HtmlTextWriterStyle.Width,
                _progressBar.Orientation == LayoutOrientation.Horizontal
                    ? "100px"
                    : "30px");

            writer.RenderBeginTag( HtmlTextWriterTag.Div );

            //Render Container class
            labelText = StyleBot.GetStyleClassString( (int)ProgressBarRoles.Container );
            writer.AddAttribute( HtmlTextWriterAttribute.Class, labelText );
            writer.RenderBeginTag( HtmlTextWriterTag.Div );

            //Render Background Division
            labelText = StyleBot.GetStyleClassString( (int)ProgressBarRoles.InnerDiv );
            labelText += " " + StyleBot.GetStyleClassString( (int)backgroundRole );
            writer.AddAttribute( HtmlTextWriterAttribute.Class, labelText );
            // The marker values "back", "b_label", "fill" and "f_label" set the four inner
            // elements apart.
            AddXAttribute( writer, ClientAttributeMarker, "back" );
            writer.RenderBeginTag( HtmlTextWriterTag.Div );
            writer.RenderEndTag();

            //Output grouping information
            string snapping = CalculateSnapping();
           
            //Render Baseline Division
            labelText = StyleBot.GetStyleClassString( (int)ProgressBarRoles.InnerDiv );
            writer.AddAttribute( HtmlTextWriterAttribute.Class, labelText );
            writer.RenderBeginTag( HtmlTextWriterTag.Div );

            //Render the baseline label
            labelText = StyleBot.GetStyleClassString( (int)ProgressBarRoles.BaseLabel );
            labelText += " " + StyleBot.GetStyleClassString( (int)ProgressBarRoles.BackgroundLabel );
            writer.AddAttribute( HtmlTextWriterAttribute.Class, labelText );
            AddXAttribute( writer, ClientAttributeMarker, "b_label" );
            writer.RenderBeginTag( HtmlTextWriterTag.Span );
            writer.Write( labelFormat );
            writer.RenderEndTag();

            writer.RenderEndTag();

            //output the fill
            labelText = StyleBot.GetStyleClassString( (int)ProgressBarRoles.InnerDiv );
            writer.AddAttribute( HtmlTextWriterAttribute.Class, labelText );
            writer.AddStyleAttribute( placementKey, "0%" );
            // This is the fill wrapper's offset. In Discrete mode it is shifted by the snapping
            // amount, negative for Normal direction and positive otherwise. In Continuous mode it
            // stays at 0%.
            if (_progressBar.FillMode == FillMode.Discrete)
            {
                if (_progressBar.FillDirection == FillDirection.Normal)
                {
                    writer.AddStyleAttribute(growthKey, "-" + snapping);
                }
                else
                {
                    writer.AddStyleAttribute(growthKey, snapping);
                }
            }
            else // FillMode == Continuous
            {
                writer.AddStyleAttribute(growthKey, "0%");
            }
            writer.RenderBeginTag( HtmlTextWriterTag.Div );

            //Render the fill division
            labelText = StyleBot.GetStyleClassString( (int)fillRole );
            labelText += " " + StyleBot.GetStyleClassString( (int)ProgressBarRoles.InnerDiv );
            writer.AddAttribute( HtmlTextWriterAttribute.Class, labelText );
            writer.AddStyleAttribute( placementKey, "0%" );
            AddXAttribute( writer, ClientAttributeMarker, "fill" );
            // The fill div's sign depends on the mode. In Discrete mode it is the opposite of the
            // wrapper's. In Continuous mode it is negative for Normal direction. With the 70%
            // example in Continuous Normal mode, the wrapper sits at 0% and the fill at -70%.
            if (_progressBar.FillMode == FillMode.Discrete)
            {
                if (_progressBar.FillDirection == FillDirection.Normal)
                {
                    writer.AddStyleAttribute(growthKey, snapping);
                }
                else
                {
                    writer.AddStyleAttribute(growthKey, "-" + snapping);
                }
            }
            else
            {
                if (_progressBar.FillDirection == FillDirection.Normal)
                {
                    writer.AddStyleAttribute(growthKey, "-" + snapping);
                }
                else
                {
                    writer.AddStyleAttribute(growthKey, snapping);
                }

            }

            if (DesignMode)
            {
                // based on real time changing rendering
                // if the fill division height is set dynamically to 'any px','any %'
                // it's needed to preserve its inherited from the container height & width
                // using absolute positioning
                writer.AddStyleAttribute("height", _progressBar.Height.ToString());
                writer.AddStyleAttribute("width", _progressBar.Width.ToString());
            }

            writer.RenderBeginTag( HtmlTextWriterTag.Div );
            writer.RenderEndTag();

            writer.RenderEndTag();

            //Output the fill label division
            labelText = StyleBot.GetStyleClassString( (int)ProgressBarRoles.InnerDiv );
            writer.AddAttribute( HtmlTextWriterAttribute.Class, labelText );
            writer.AddStyleAttribute( placementKey, "0%" );
            // The label wrapper's offset depends only on FillDirection: negative for Normal and
            // positive for Reverse, whatever the FillMode.
            if (_progressBar.FillDirection == FillDirection.Normal)
            {
                writer.AddStyleAttribute(growthKey, "-" + snapping);
            }
            else
            {
                writer.AddStyleAttribute(growthKey, snapping);
            }
            writer.RenderBeginTag( HtmlTextWriterTag.Div );

            //render the label line
            labelText = StyleBot.GetStyleClassString( (int)ProgressBarRoles.BaseLabel );
            labelText += " " + StyleBot.GetStyleClassString( (int)ProgressBarRoles.ForegroundLabel );
            writer.AddAttribute( HtmlTextWriterAttribute.Class, labelText );
            writer.AddStyleAttribute( placementKey, "0%" );
            AddXAttribute( writer, ClientAttributeMarker, "f_label" );
            // The foreground label gets the opposite sign of its wrapper, for example -70% and
            // then 70%.
            if (_progressBar.FillDirection == FillDirection.Normal)
            {
                writer.AddStyleAttribute( growthKey, snapping );
            }
            else
            {
                writer.AddStyleAttribute(growthKey, "-" + snapping);
            }
            // The begin and end tags must stay paired. This span closes next, then the label
            // wrapper, then the container, and finally the outer div.
            writer.RenderBeginTag( HtmlTextWriterTag.Span );
            writer.Write( labelFormat );
            writer.RenderEndTag();

            writer.RenderEndTag();
            //close inner div class
            writer.RenderEndTag();

            //close the main div
            writer.RenderEndTag();
        }

        /// <summary>
        /// Returns the unfilled share as an invariant percent string. With a minimum of 0, a
        /// maximum of 200 and a value of 50, completion is 25%. A percent interval of 10 floors
        /// that to 20, which returns "80%". A 30px interval on a 200px-wide horizontal bar is a 15%
        /// step, which floors to 15 and returns "85%". With no interval, "75%" is returned.
        /// </summary>
        protected string CalculateSnapping()
        {
            double percentageComplete = 100.0f * (_progressBar.Value - _progressBar.Minimum) / (_progressBar.Maximum - _progressBar.Minimum);
            Unit snapInterval = _progressBar.SnapInterval;
            double groupToDraw, tempGroupInterval;
            int groupIndex;

            // An interval of zero or less turns snapping off, and the exact percentage is used.
            if (snapInterval.Value > 0)
            {
                if (snapInterval.Type == UnitType.Percentage)
                {
                    // The cast to int truncates, so progress only advances once a whole interval
                    // is completed.
                    groupIndex = (int)(percentageComplete / snapInterval.Value);
                    groupToDraw = groupIndex * snapInterval.Value;
                }
                else
                {
                    // A pixel interval is turned into a percentage of the bar length (Width for
                    // horizontal bars, Height for vertical ones, 100px when unset). A 10px step on
                    // a 50px length is a 20% step.
                    double barLength = _progressBar.Orientation == LayoutOrientation.Horizontal
                        ? _progressBar.Width.Value
                        : _progressBar.Height.Value;
                    if (barLength <= 0)
                        barLength = 100;
                    // Every unit type other than Percentage is treated as pixels in this branch.
                    tempGroupInterval = 100.0f * snapInterval.Value / barLength;
                    int intGroupIndex = (int)(percentageComplete / tempGroupInterval);
                    groupToDraw = intGroupIndex * tempGroupInterval;
                }
            }
            else
            {
                // Values that are not exact can produce strings with many decimal digits, for
                // example 100/3.
                groupToDraw = percentageComplete;
            }

            // ToString uses the invariant culture, so the decimal separator is always a period.
            string groupLabel = (100.0f - groupToDraw).ToString(CultureInfo.InvariantCulture) + "%" ;
            return groupLabel;
        }
    }

}
