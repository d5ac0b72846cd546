/*
 * Writes the image viewer's HTML as nested elements: an outer div carrying the control id and
 * combined CSS classes, a relatively positioned inner div, and a fixed-layout table with a top
 * row, a body row and a bottom row. RenderContents stores the control and its orientation in
 * fields that every other method reads, then picks the horizontal or vertical version of each row;
 * any orientation other than Vertical takes the horizontal path. Each method queues classes and
 * styles on the HtmlTextWriter before the RenderBeginTag they belong to, and AddClass builds every
 * class string from a role's style class. The header, footer, navigation buttons and one empty
 * anchor per image item are nested inside these rows.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.ListControls;

namespace Infragistics.Web.UI.ListControls
{
	#region ImageViewerRenderer
	/// <summary>
	/// Renders the markup of the image viewer.
	/// </summary>
	public class ImageViewerRenderer : RendererBase
	{
		#region Members

		/// <summary>
		/// Set from Control at the start of RenderContents; the other render methods read it
		/// without a null check, so they only work once RenderContents has run on this instance.
		/// </summary>
		private WebImageViewer _imageViewer;
		/// <summary>
		/// Stored once per render so that every helper picks its horizontal or vertical roles from
		/// the same value.
		/// </summary>
		private Orientation _orientation;

		/// <summary>
		/// Returns null until RenderContents has assigned the field.
		/// </summary>
		protected WebImageViewer ImageViewer
		{
			get
			{
				return _imageViewer;
			}
		}
		#endregion

		#region Rendering

		protected internal override void RenderContents( HtmlTextWriter writer )
		{
			// Both fields must be set here, before any helper runs, because every helper reads
			// them.
			_imageViewer	= Control as WebImageViewer;
			
			_orientation	= _imageViewer.Orientation;

			base.RenderContents( writer );

			// The control's own CssClass is saved and blanked around AddStyleAttributeToRender,
			// then merged into the class string built below and restored afterwards, so the
			// property is unchanged once rendering ends.
			string controlcss		= _imageViewer.CssClass;
			_imageViewer.CssClass	= "";		

			AddStyleAttributeToRender(writer);

			// The id, styles and class queued here all land on the outer div that begins after the
			// class branches.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, _imageViewer.ClientID);

			if ( _orientation == Orientation.Horizontal )
			{
				// Example: CssClass "mine" with header and footer visible gives "mine H F", where
				// H and F are the header and footer role classes, and AddClass then puts the
				// Control role class in front.
				string ccss = "";
				if ( controlcss.Length > 0 )
					ccss = controlcss + " ";
				
				if ( _imageViewer.Header.Visible )
					ccss += StyleBot.GetStyleClassString( (int)ImageViewerRoles.Header ) + " ";
				
				if ( _imageViewer.Footer.Visible )
					ccss += StyleBot.GetStyleClassString( (int)ImageViewerRoles.Footer );

				// Trim removes the trailing space left when the footer is hidden but the header or
				// CssClass added one.
				ccss	= ccss.Trim();

				AddClass( writer, ImageViewerRoles.Control, ccss );
			}
			else
			{
				// Builds the class string the same way with the _Vert roles, but it is not
				// trimmed, so a trailing space can remain in the class value.
				string ccss = "";
				if ( controlcss.Length > 0 )
					ccss = controlcss + " ";

				if ( _imageViewer.Header.Visible )
					ccss += StyleBot.GetStyleClassString( (int)ImageViewerRoles.Header_Vert ) + " ";

				if ( _imageViewer.Footer.Visible )
					ccss += StyleBot.GetStyleClassString( (int)ImageViewerRoles.Footer_Vert );

				AddClass( writer, ImageViewerRoles.Control_Vert, ccss );
			}

			// Restored only after the class value has been queued.
			_imageViewer.CssClass = controlcss;

			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// These styles apply to the inner div, which fills the outer div and is relatively
			// positioned.
			writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Position, "relative" );

			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// Zero padding and spacing and a fixed table layout for the grid table, so under CSS
			// fixed layout its column widths follow the first row rather than the cell content;
			// the styles also make it fill the inner div.
			writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );

			writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
			
			writer.AddStyleAttribute( "table-layout", "fixed");
			
			writer.RenderBeginTag( HtmlTextWriterTag.Table );

			writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );

			writer.RenderBeginTag( HtmlTextWriterTag.Tbody );

			// Three separate switches write the top, body and bottom rows in that order; each one
			// sends any orientation other than Vertical to the horizontal method.
			switch ( _orientation )
			{
				case Orientation.Vertical:		this.RenderVerticalTopRow( writer ); break;
				default:						this.RenderHorizontalTopRow( writer ); break;
			}


			switch ( _orientation )
			{
				case Orientation.Vertical:		this.RenderVerticalBody( writer ); break;
				default:						this.RenderHorizontalBody( writer ); break;
			}


			switch ( _orientation )
			{
				case Orientation.Vertical:		this.RenderVerticalBottomRow( writer ); break;
				default:						this.RenderHorizontalBottomRow( writer ); break;

			}
			// Closes tbody, table, inner div and outer div, in the reverse of the order they were
			// opened.
			writer.RenderEndTag(); // tbody
			writer.RenderEndTag(); // table
			writer.RenderEndTag(); // div 
			writer.RenderEndTag(); // div

		} // RenderContents

		/// <summary> Row { TopLeft, TopEdge, TopRight } </summary>
		protected virtual void RenderHorizontalTopRow( HtmlTextWriter writer )
		{
			// This renders the top header row for horizontal orientation

			// Style Settings
			AddClass( writer, ImageViewerRoles.HeaderArea );

			// The HeaderArea class queued before this call lands on the row itself, not on a cell.
			writer.RenderBeginTag( HtmlTextWriterTag.Tr );

			// TopLeft Item:
			this.RenderTopLeft( writer );

			// TopEdge Item:
			AddClass( writer, ImageViewerRoles.EdgeTop );
			// Middle cell between the two corners; RenderHeader writes nothing into it when the
			// header is hidden, so it stays empty.
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			this.RenderHeader( writer );
			writer.RenderEndTag();

			// TopRight:
			this.RenderTopRight( writer );

			// Close Group:
			writer.RenderEndTag();
		}

		/// <summary> Row { TopLeft, TopEdge, TopRight } </summary>
		protected virtual void RenderVerticalTopRow( HtmlTextWriter writer )
		{
			// This renders the top header row for vertical orientation
			AddClass( writer, ImageViewerRoles.HeaderArea_Vert );

			writer.RenderBeginTag( HtmlTextWriterTag.Tr );

			// Top Left
			this.RenderTopLeft( writer );

			// Edge Top
			AddClass( writer, ImageViewerRoles.EdgeTop_Vert );
			// The vertical layout stacks the header and the previous button in one 100% div inside
			// the top edge cell, so the previous button sits above the images rather than beside
			// them.
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
			AddClass( writer, ImageViewerRoles.HeaderArea_Vert );
			writer.RenderBeginTag( HtmlTextWriterTag.Div );
			this.RenderHeader( writer );
			// Writes nothing unless the previous button is visible.
			this.RenderVerticalNavigationButton( writer, "prev" );
			writer.RenderEndTag();
			writer.RenderEndTag();

			// Top Right
			this.RenderTopRight( writer );

			writer.RenderEndTag();
		}

		/// <summary>  { Header }</summary>
		protected virtual void RenderHeader( HtmlTextWriter writer )
		{
			// Style Settings
			if ( _imageViewer.Header.Visible )
			{
				// Everything below runs only for a visible header; the content-area class and the
				// client "header" attribute set next both land on the div that begins after them.
				if ( _orientation == Orientation.Horizontal )
					AddClass( writer, ImageViewerRoles.HeaderContentArea );
				else
					AddClass( writer, ImageViewerRoles.HeaderContentArea_Vert );
                

				RunBot.AddXAttribute( writer, ClientAttributeObject, "header" );

				writer.RenderBeginTag( HtmlTextWriterTag.Div );

				// This class, with the padding, spacing and background style below, is queued for
				// the single-row table, not for a cell.
				if ( _orientation == Orientation.Horizontal )
					AddClass( writer, ImageViewerRoles.HeaderContent );
				else
					AddClass( writer, ImageViewerRoles.HeaderContent_Vert );

				// Create a single cell table:
				writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
				writer.AddStyleAttribute( HtmlTextWriterStyle.BackgroundImage, "none" );
				writer.RenderBeginTag( HtmlTextWriterTag.Table );
				writer.RenderBeginTag( HtmlTextWriterTag.Tr );

				if ( _orientation == Orientation.Horizontal )
					AddClass( writer, ImageViewerRoles.HeaderContentLeft );
				else
					AddClass( writer, ImageViewerRoles.HeaderContentLeft_Vert );


				// The left and right cells of the row are always written empty and only carry
				// their role classes.
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				writer.RenderEndTag(); // inner left... always empty

				if ( _orientation == Orientation.Horizontal )
					AddClass( writer, ImageViewerRoles.HeaderContent );
				else
					AddClass( writer, ImageViewerRoles.HeaderContent_Vert );

				// Marks the middle cell as the header content for the client and adds the no-walk
				// flag with the value "y".
				RunBot.AddXAttribute( writer, new string[] { ClientAttributeMarker, "headerContent", 
					ClientAttributeNoWalk, "y" } );
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				// A header template takes precedence over Text; the placeholder text is written
				// only in design mode when Text is null or empty, so a live page with no text gets
				// an empty cell.
				if ( _imageViewer.Header.HasTemplate )
					_imageViewer.Header.TemplateContainer.RenderControl( writer );
				else
				{
					string txt = _imageViewer.Header.Text;
					if ( DesignMode && ( txt == null || txt.Length == 0 ) )
						writer.Write( "WebImageViewer Header" );
					else
						writer.Write( _imageViewer.Header.Text );
				}
				writer.RenderEndTag();
				
				if ( _orientation == Orientation.Horizontal )
					AddClass( writer, ImageViewerRoles.HeaderContentRight );
				else
					AddClass( writer, ImageViewerRoles.HeaderContentRight_Vert );

				// The three end tags after this cell's close finish the row, the table and the
				// outer div opened above.
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				writer.RenderEndTag(); // inner right... bg set no size set
				writer.RenderEndTag(); //tr, 
				writer.RenderEndTag(); //table
				writer.RenderEndTag(); //div


			} // Header Visible

		} // RenderHeader

		/// <summary>  { TopLeft } </summary>
		protected virtual void RenderTopLeft( HtmlTextWriter writer )
		{
			// Each corner is an empty cell whose only output is its orientation-specific class.
			if ( _orientation == Orientation.Horizontal )
				AddClass( writer, ImageViewerRoles.CornerTopLeft );
			else
				AddClass( writer, ImageViewerRoles.CornerTopLeft_Vert );

			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			writer.RenderEndTag();
		}

		/// <summary>  { TopRight } </summary>
		protected virtual void RenderTopRight( HtmlTextWriter writer )
		{
			if ( _orientation == Orientation.Horizontal )
				AddClass( writer, ImageViewerRoles.CornerTopRight );
			else
				AddClass( writer, ImageViewerRoles.CornerTopRight_Vert );

			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			writer.RenderEndTag();
		}

		/// <summary>  { BottomLeft } </summary>
		protected virtual void RenderBottomLeft( HtmlTextWriter writer )
		{
			if ( _orientation == Orientation.Horizontal )
				AddClass( writer, ImageViewerRoles.CornerBottomLeft );
			else
				AddClass( writer, ImageViewerRoles.CornerBottomLeft_Vert );

			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			writer.RenderEndTag();
		}

		/// <summary>  { BottomRight } </summary>
		protected virtual void RenderBottomRight( HtmlTextWriter writer )
		{
			if ( _orientation == Orientation.Horizontal )
				AddClass( writer, ImageViewerRoles.CornerBottomRight );
			else
				AddClass( writer, ImageViewerRoles.CornerBottomRight_Vert );

			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			writer.RenderEndTag();
		}



		/// <summary> Row { LeftEdge, ItemArea, RightEdge } </summary>
		protected virtual void RenderHorizontalBody( HtmlTextWriter writer )
		{
			// The horizontal body row has three cells: previous button, image area, next button.
			writer.RenderBeginTag( HtmlTextWriterTag.Tr );

			this.RenderHorizontalNavigationButton( writer, "prev" );
			this.RenderImages( writer );
			this.RenderHorizontalNavigationButton( writer, "next" );

			writer.RenderEndTag();
		}

		/// <summary> Row { LeftEdge, ItemArea, RightEdge } </summary>
		protected virtual void RenderVerticalBody( HtmlTextWriter writer )
		{
			// In vertical mode the side cells are empty edge cells, and the navigation buttons go
			// into the top and bottom rows instead.
			writer.RenderBeginTag( HtmlTextWriterTag.Tr );

			// Previous Edge Item:
			AddClass( writer, ImageViewerRoles.EdgeLeft_Vert );
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			writer.RenderEndTag();

			this.RenderImages( writer );

			// Next Edge Item:
			AddClass( writer, ImageViewerRoles.EdgeRight_Vert );
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			writer.RenderEndTag();

			writer.RenderEndTag();
		}

		/// <summary>  Row { BottomLeft, BottomEdge, BottomRight } </summary>
		protected virtual void RenderHorizontalBottomRow( HtmlTextWriter writer )
		{
			// This renders the bottom footer row for horizontal orientation

			// Style Settings
			AddClass( writer, ImageViewerRoles.FooterArea );

			
			writer.RenderBeginTag( HtmlTextWriterTag.Tr );

			// BottomLeft Item:
			this.RenderBottomLeft( writer );

			// BottomEdge Item:
			AddClass( writer, ImageViewerRoles.EdgeBottom );
			// Holds the footer, or stays empty when the footer is hidden.
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			this.RenderFooter( writer );
			writer.RenderEndTag();

			// BottomRight:
			this.RenderBottomRight( writer );

			// Close Group:
			writer.RenderEndTag();
		}

		/// <summary>  Row { BottomLeft, BottomEdge, BottomRight } </summary>
		protected virtual void RenderVerticalBottomRow( HtmlTextWriter writer )
		{
			// This renders the bottom footer row for vertical orientation

			// Style Settings
			AddClass( writer, ImageViewerRoles.FooterArea_Vert );

			writer.RenderBeginTag( HtmlTextWriterTag.Tr );

			// BottomLeft Item:
			this.RenderBottomLeft( writer );

			// BottomEdge Item:
			AddClass( writer, ImageViewerRoles.EdgeBottom_Vert );
			// Mirrors the vertical top row: the next button comes first and the footer follows it,
			// both in one 100% div, so the button sits just below the images.
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
			AddClass( writer, ImageViewerRoles.FooterArea_Vert );
			writer.RenderBeginTag( HtmlTextWriterTag.Div );
			this.RenderVerticalNavigationButton( writer, "next" );
			this.RenderFooter( writer );
			writer.RenderEndTag();  // div
			writer.RenderEndTag(); //td


			// BottomRight:
			this.RenderBottomRight( writer );

			// Close Group:
			writer.RenderEndTag();
		}

		/// <summary>  { Footer } </summary>
		protected virtual void RenderFooter( HtmlTextWriter writer )
		{
			// Style Settings
			if ( _imageViewer.Footer.Visible )
			{
				// Same structure as RenderHeader: an outer div tagged with the client "footer"
				// attribute, then a one-row table made of an empty left cell, the content cell and
				// an empty right cell.
				if ( _orientation == Orientation.Horizontal )
					AddClass( writer, ImageViewerRoles.FooterContentArea );
                else
					AddClass( writer, ImageViewerRoles.FooterContentArea_Vert );
		
				
				RunBot.AddXAttribute( writer, ClientAttributeObject, "footer" );

				writer.RenderBeginTag( HtmlTextWriterTag.Div );

				// Create one cell only table for height management
				writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
				writer.AddStyleAttribute( HtmlTextWriterStyle.BackgroundImage, "none" );
				writer.RenderBeginTag( HtmlTextWriterTag.Table );
				writer.RenderBeginTag( HtmlTextWriterTag.Tr );

				if ( _orientation == Orientation.Horizontal )
					AddClass( writer, ImageViewerRoles.FooterContentLeft );
				else
					AddClass( writer, ImageViewerRoles.FooterContentLeft_Vert );



                writer.RenderBeginTag( HtmlTextWriterTag.Td );
				writer.RenderEndTag(); // inner left.... always empty

				if ( _orientation == Orientation.Horizontal )
					AddClass( writer, ImageViewerRoles.FooterContent );
				else
					AddClass( writer, ImageViewerRoles.FooterContent_Vert );

				RunBot.AddXAttribute( writer, new string[] { ClientAttributeMarker, "footerContent", 
					ClientAttributeNoWalk, "y" } );
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				// Unlike the header, no design-mode placeholder is written when the footer text is
				// empty.
				if ( _imageViewer.Footer.HasTemplate )
					_imageViewer.Footer.TemplateContainer.RenderControl( writer );
				else
					writer.Write( _imageViewer.Footer.Text );
				writer.RenderEndTag();
				
				if ( _orientation == Orientation.Horizontal )
					AddClass( writer, ImageViewerRoles.FooterContentRight );
				else 
					AddClass( writer, ImageViewerRoles.FooterContentRight_Vert );

				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				writer.RenderEndTag(); // inner right... bg set no size set
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();

			} // Footer Visible
		} // RenderFooter


		/// <summary>  { PrevButton, NextButton } </summary>
		protected virtual void RenderHorizontalNavigationButton( HtmlTextWriter writer, string type )
		{
			// This height and the edge class below both land on the outer cell; any type other
			// than "next" is rendered as the previous button.
			writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );

			if ( type == "next" )
			{
				AddClass( writer, ImageViewerRoles.EdgeRight );
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );
				writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
				writer.RenderBeginTag( HtmlTextWriterTag.Table );
				writer.RenderBeginTag( HtmlTextWriterTag.Tr );
				AddClass( writer, ImageViewerRoles.NextButtonArea );
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				// The edge cell, inner table and button-area cell are written even when the button
				// is hidden, so the body row keeps its three cells; only the button and its queued
				// role class are skipped.
				if ( _imageViewer.NextButton.Visible )
				{
					AddClass( writer, ImageViewerRoles.NextButton );
					_imageViewer.NextButton.Render( writer );
				}
			}
			else
			{
                AddClass( writer, ImageViewerRoles.EdgeLeft );
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );
				writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
				writer.RenderBeginTag( HtmlTextWriterTag.Table );
				writer.RenderBeginTag( HtmlTextWriterTag.Tr );
				AddClass( writer, ImageViewerRoles.PrevButtonArea );
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				if ( _imageViewer.PreviousButton.Visible )
				{
					AddClass( writer, ImageViewerRoles.PrevButton );
					_imageViewer.PreviousButton.Render( writer );
				}
			}

			// These four end tags are shared by both branches and close the button cell, row,
			// inner table and edge cell.
			writer.RenderEndTag();  // td
			writer.RenderEndTag();	// tr
			writer.RenderEndTag();	// table
			writer.RenderEndTag();	// td
		}

		/// <summary>  { PrevButton, NextButton } </summary>
		protected virtual void RenderVerticalNavigationButton( HtmlTextWriter writer, string type )
		{
			// Unlike the horizontal version, nothing at all is written when the button is hidden
			// or when type is neither "next" nor "prev".
			if ( type == "next" && ImageViewer.NextButton.Visible )
			{
				writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
				writer.RenderBeginTag( HtmlTextWriterTag.Table );
				writer.RenderBeginTag( HtmlTextWriterTag.Tr );
				AddClass( writer, ImageViewerRoles.NextButtonArea_Vert );
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				if ( _imageViewer.NextButton.Visible )
				{
					AddClass( writer, ImageViewerRoles.NextButton_Vert );
					_imageViewer.NextButton.Render( writer );
				}
				writer.RenderEndTag();  // td
				writer.RenderEndTag();	// tr
				writer.RenderEndTag();	// table
			}
			else if ( type == "prev" && ImageViewer.PreviousButton.Visible )
			{
				writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
				writer.RenderBeginTag( HtmlTextWriterTag.Table );
				writer.RenderBeginTag( HtmlTextWriterTag.Tr );
				AddClass( writer, ImageViewerRoles.PrevButtonArea_Vert );
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
				if ( _imageViewer.PreviousButton.Visible )
				{
					AddClass( writer, ImageViewerRoles.PrevButton_Vert );
					_imageViewer.PreviousButton.Render( writer );
				}
				writer.RenderEndTag();  // td
				writer.RenderEndTag();	// tr
				writer.RenderEndTag();	// table
			}
		}

		/// <summary>  { ImageArea } </summary>
		protected virtual void RenderImages( HtmlTextWriter writer )
		{
			// The fill styles and container class go on the body's middle cell; the div that
			// begins below is the sliding area.
			writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
			if ( _orientation == Orientation.Vertical )
				AddClass( writer, ImageViewerRoles.ImageAreaContainer_Vert );
			else
				AddClass( writer, ImageViewerRoles.ImageAreaContainer );

			writer.RenderBeginTag( HtmlTextWriterTag.Td );


			// This controls the marker that the client ImageViewer object recognizes
			// as the starting element of the sliding client area panel
			if ( _orientation == Orientation.Horizontal )
				AddClass( writer, ImageViewerRoles.ImageArea );
			else
				AddClass( writer, ImageViewerRoles.ImageArea_Vert );


			AddXAttribute( writer, 
				ClientAttributeMarker, "imageArea" );
			// nowrap keeps horizontal images on one line, and overflow hidden clips whatever lies
			// outside the visible area in both orientations.
			if ( _orientation == Orientation.Horizontal )
				writer.AddStyleAttribute( HtmlTextWriterStyle.WhiteSpace,
					"nowrap" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Overflow, "hidden" ); 
			
			writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "100%" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );

			writer.RenderBeginTag( HtmlTextWriterTag.Div ); 

			//Render the Images
			foreach ( ImageItem staticImage in _imageViewer.Items )
			{
				// Called once per item in collection order; with no items the image-area div is
				// written empty.
				this.RenderImage( staticImage, writer );
			}

			writer.RenderEndTag();
			
			writer.RenderEndTag();
		}

		protected virtual void RenderImage( ImageItem image, HtmlTextWriter writer )
		{
		
			// Href and target are added only for non-null, non-empty values, so an item without a
			// NavigateUrl gives an anchor with no href.
			if ( image.NavigateUrl != null && image.NavigateUrl.Length > 0 )
			{
				writer.AddAttribute( HtmlTextWriterAttribute.Href, image.NavigateUrl );
			} 
			if (image.Target != null && image.Target.Length > 0 )
			{
				writer.AddAttribute( HtmlTextWriterAttribute.Target, image.Target );
			}
			
			// The item's FullAddress goes out as a client attribute on the anchor.
			AddXAttribute( writer,
				ClientAttributeAddress, image.FullAddress
				);

			// The anchor is closed at once and holds no content; only its attributes describe the
			// item.
			writer.RenderBeginTag( HtmlTextWriterTag.A );
			writer.RenderEndTag();
		}

		
		/// <summary>
		/// Passing an empty string gives a class value with a trailing space; for example, a role
		/// class "x" becomes "x ".
		/// </summary>
		protected void AddClass( HtmlTextWriter writer, ImageViewerRoles role )
		{
			AddClass( writer, role, "" );
		}

		protected void AddClass( HtmlTextWriter writer, 
			ImageViewerRoles role, string classNames ) 
		{
			// The role's style class always comes first, and any extra names follow after one
			// space; the attribute is only queued, so it applies to whatever tag the caller begins
			// next.
			string css = StyleBot.GetStyleClassString( (int) role ) + " " + classNames;

			writer.AddAttribute( HtmlTextWriterAttribute.Class, css );
		}


		#endregion
	} 
	#endregion
}
