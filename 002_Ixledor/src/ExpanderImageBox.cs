/*
 * Collapsible box whose expander button takes its rest, pressed, hover and current images from the
 * Ixledor theme. Each call to setExpanderImages switches between the ListExpand and ListCollapse
 * image sets, depending on the expanded flag.
 */
using Ixledor.UiElements;

/// <summary>
/// An internal class developed for Ixledor
/// </summary>
sealed class ExpanderImageBox : CollapsibleBox
{
    public ExpanderImageBox()
        : base()
    {
    }

    protected override void setExpanderImages(bool expanded)
    {
        // In design mode no theme is read and the images stay as they are. A null theme also
        // leaves them unchanged, while a theme of another type makes the cast throw.
        IxledorTheme.Theme pickMyTheme = DesignMode ? null : (IxledorTheme.Theme)ThemeProvider.GetTheme();
        if (pickMyTheme != null)
        {
            if (expanded)
            {
                bttnExpander.RestImage = pickMyTheme.ListExpandDefault;
                bttnExpander.PressedImage = pickMyTheme.ListExpandDown;
                bttnExpander.HoverImage = pickMyTheme.ListExpandOver;
                bttnExpander.Image = pickMyTheme.ListExpandDefault;
            }
            else
            {
                bttnExpander.RestImage = pickMyTheme.ListCollapseDefault;
                bttnExpander.PressedImage = pickMyTheme.ListCollapseDown;
                bttnExpander.HoverImage = pickMyTheme.ListCollapseOver;
                bttnExpander.Image = pickMyTheme.ListCollapseDefault;
            }
        }
    }
}
