/*
 * Names the images that ImageContainer holds; the tests index ImageContainer.Instance with these
 * values and paint into the bitmaps they get. The order of the members fixes their numeric values.
 */
namespace ImagesCPP
{
    /// <summary>
    /// Names of the images that ImageContainer holds.
    /// </summary>
    public enum ImageEnum
    {
        ButtonLeft,
        ButtonRight,
        ButtonMid,
        /// <summary>
        /// Eight spinner frames, followed by the image that WaitingIndicator shows while it is not
        /// spinning.
        /// </summary>
        WaitingControl_Active0,
        WaitingControl_Active1,
        WaitingControl_Active2,
        WaitingControl_Active3,
        WaitingControl_Active4,
        WaitingControl_Active5,
        WaitingControl_Active6,
        WaitingControl_Active7,
        WaitingControl_Inactive,
        arrow_up_AT,
        arrow_up_BT,
        arrow_down_AT,
        arrow_down_BT,
        scroller_top,
        scroller_middle,
        scroller_bottom,
        scroller_bgr,
        ArrowLeftGrayAktiv,
        ArrowLeftGrayDown,
        ArrowRightGrayAktiv,
        ArrowRightGrayDown,
        ScrollerHoriLeft,
        ScrollerHoriMiddle,
        ScrollerHoriRight,
        BackgroundHori,
        BarAnimation,
        SizeGripper,
        /// <summary>
        /// RadioButton draws C_560_mercury3 when checked and C_561_mercury3 when not, as its test
        /// shows.
        /// </summary>
        C_560_mercury3,
        C_561_mercury3,
        C_562_mercury3,
        C_563_mercury3,
        MenuCheck
    }
}
