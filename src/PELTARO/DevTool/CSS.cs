namespace PELTARO.DevTool
{
    /// <summary>CSS properties for UIStyle.attr; an underscore stands for the hyphen (font_size is "font-size").</summary>
    public enum CSS
    {
        color,
        background_color,
        font_size,
        font_weight,
        text_align,
        width,
        height,
        margin,
        padding,
        border,
        display,
    }
}
