using System;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.ListControls
{
	/// <summary>
	/// Enumerated type with possible values for the selected image of the WebImageViewer.
	/// </summary>
	public enum NextItemAlignment
	{
		/// <summary>
		/// Indicates that the selected image will show at the near side inside the control,
		/// while the other images are pushed out of the current view.
		/// </summary>
		Near = 0,

		/// <summary>
		/// Indicates that the selected image will show in the center of the control's visual area.
		/// The other images are still visible next to the selected image.
		/// </summary>
		Center = 1,

		/// <summary>
		/// Indicates that the selected image will appear at the far side inside the control.
		/// </summary>
		Far = 2
	}


	/// <summary>
	/// Enumerated type with possible values for the animations that can be applied to the WebImageViewer.
	/// </summary>
	public enum ScrollAnimation
	{
		/// <summary>
		/// Indicates a maximum animation that moves the selected image to the opposite end of the
		/// break.
		/// </summary>
		Continuous = 0,

		/// <summary>
		/// Indicates an animation usually looks best when paging between two images at a time.
		/// This feature will scroll the selected image to the another end by one image.
		/// </summary>
		NextItem = 1,

		/// <summary>
		/// Indicates an animation usually looks best when paging one images it visible images
		/// at a time from within the control. This feature will scroll the selected page into view at the break side.
		/// </summary>
		Page = 2
	}

	/// <summary>
	/// Base identifiers for animation objects. The derived animation enums start at 2, which is
	/// this Count, so their identifiers continue after Duration and EquationType.
	/// </summary>
	public enum AnimationObjectProps
	{
		Duration = 0,
		EquationType = 1,
		Count = 2
	}

	public enum ContinuousAnimationProps
	{
		/// <summary>
		/// MaxSpeed is 2 so that it follows the base identifiers 0 and 1.
		/// </summary>
		MaxSpeed = 2,
		Count = 3
	}

	public enum NextItemAnimationProps
	{
		Alignment = 2,
		Count = 3
	}

	public enum PageAnimationProps
	{
		/// <summary>
		/// Page animation adds no identifiers of its own, so its Count equals the base Count.
		/// </summary>
		Count = 2
	}

	public enum ScrollAnimationsProps
	{
		Type = 0,
		Count = 1
	}

	/// <summary>
	/// Image item identifiers start at 5. Every member except Count must have a case in ImageItem's
	/// IFramework members.
	/// </summary>
	public enum ImageItemProps
	{
		ImagePath = 5,
		AltText = 6,
		HoverImageUrl = 7,
		CssClass = 8,
		SelectedCssClass = 9,
		HoverCssClass = 10,
		DisabledCssClass = 11,
		Count = 12
	}

	public enum ImageViewerProps
	{
		/// <summary>
		/// The property identifiers start at 1.
		/// </summary>
		Orientation = 1,
		FirstItem = 2,
		ScrollPosition = 3,
		DragScrollEnabled = 4,
		WrapAround = 5,
		EnableInitialFadeAnimation = 6,
		Count = 7
	}

	/// <summary>
	/// Style roles for the viewer. Each horizontal role from 0 to 31 has a vertical counterpart at
	/// the same offset plus 32, for example Image at 27 and Image_Vert at 59.
	/// </summary>
	public enum ImageViewerRoles
	{
		Control = 0,
		HeaderPadding = 1,
		HeaderContentArea = 2,
		HeaderContentLeft = 3,
		HeaderContent = 4,
		HeaderContentRight = 5,
		HeaderArea = 6,
		FooterPadding = 7,
		FooterContentArea = 8,
		FooterContentLeft = 9,
		FooterContent = 10,
		FooterContentRight = 11,
		FooterArea = 12,
		EdgeTop = 13,
		EdgeLeft = 14,
		EdgeBottom = 15,
		EdgeRight = 16,
		CornerTopLeft = 17,
		CornerTopRight = 18,
		CornerBottomLeft = 19,
		CornerBottomRight = 20,
		PrevButtonArea = 21,
		PrevButton = 22,
		NextButtonArea = 23,
		NextButton = 24,
		ImageAreaContainer = 25,
		ImageArea = 26,
		Image = 27,
		ImageSelected = 28,
		ImageHover = 29,
		OtherImageHover = 30,
		ImageDisabled = 31,
		Control_Vert = 32,
		HeaderPadding_Vert = 33,
		HeaderContentArea_Vert = 34,
		HeaderContentLeft_Vert = 35,
		HeaderContent_Vert = 36,
		HeaderContentRight_Vert = 37,
		HeaderArea_Vert = 38,
		FooterPadding_Vert = 39,
		FooterContentArea_Vert = 40,
		FooterContentLeft_Vert = 41,
		FooterContent_Vert = 42,
		FooterContentRight_Vert = 43,
		FooterArea_Vert = 44,
		EdgeTop_Vert = 45,
		EdgeLeft_Vert = 46,
		EdgeBottom_Vert = 47,
		EdgeRight_Vert = 48,
		CornerTopLeft_Vert = 49,
		CornerTopRight_Vert = 50,
		CornerBottomLeft_Vert = 51,
		CornerBottomRight_Vert = 52,
		PrevButtonArea_Vert = 53,
		PrevButton_Vert = 54,
		NextButtonArea_Vert = 55,
		NextButton_Vert = 56,
		ImageAreaContainer_Vert = 57,
		ImageArea_Vert = 58,
		Image_Vert = 59,
		ImageSelected_Vert = 60,
		ImageHover_Vert = 61,
		OtherImageHover_Vert = 62,
		ImageDisabled_Vert = 63,
		Header,
		Footer,
		Header_Vert,
		Footer_Vert,
	}

}
