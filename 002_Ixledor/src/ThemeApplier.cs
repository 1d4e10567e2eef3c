/*
 * Sets colors and styles on WinForms controls from a Theme, with one static overload per control
 * type. C# picks the overload from the argument's compile-time type, so a LinkLabel held in a
 * Label variable gets only the Label overload. Some overloads take a shade number that picks among
 * the theme's font or background colors. The ComboBox, NumericUpDown and RadioButton overloads
 * change nothing.
 */
using System.Drawing;
using System.Windows.Forms;

using IxledorTheme.HotspotTheme;

using Ixledor;
using Ixledor.Product;
using Ixledor.UiElements;
using Ixledor.UiElements.EmojiControls;
sealed class ThemeApplier {
	public ThemeApplier() {
	}

	public static void ApplyTheme(Label label, Theme theme, int shade) {
		label.BackColor = Color.Transparent;
		// Shade 1 picks the light font and 2 the medium one; any other value, such as 0 or 3,
		// picks dark.
		switch (shade) {
		case 1:
			label.ForeColor = theme.ColorFontLight;
			break;
		case 2:
			label.ForeColor = theme.ColorFontMedium;
			break;
		default:
			label.ForeColor = theme.ColorFontDark;
			break;
		}
	}

	public static void ApplyTheme(LinkLabel label, Theme theme, int shade) {
		label.BackColor = Color.Transparent;
		// Uses the same shade mapping as the Label overload, and also sets the link and
		// visited-link colors to the same font color.
		switch (shade) {
		case 1:
			label.ForeColor = theme.ColorFontLight;
			label.LinkColor = theme.ColorFontLight;
			label.VisitedLinkColor = theme.ColorFontLight;
			break;
		case 2:
			label.ForeColor = theme.ColorFontMedium;
			label.LinkColor = theme.ColorFontMedium;
			label.VisitedLinkColor = theme.ColorFontMedium;
			break;
		default:
			label.ForeColor = theme.ColorFontDark;
			label.LinkColor = theme.ColorFontDark;
			label.VisitedLinkColor = theme.ColorFontDark;
			break;
		}
	}

	public static void ApplyTheme(ImagedComboBox comboBox, Theme theme) {
		comboBox.BackColor = theme.ColorBackOffDark;
		comboBox.BorderColor = theme.ColorSettingBorder;
		comboBox.ForeColor = theme.ColorFontDark;
	}

	public static void ApplyTheme(ExtensionedTextBox textBox, Theme theme) {
		textBox.BackColor = theme.ColorBackOffDark;
		textBox.BorderColor = theme.ColorSettingBorder;
		textBox.TextColor = theme.ColorFontInput;
	}

	public static void ApplyTheme(Button button, Theme theme) {
		button.FlatStyle = theme.ButtonStyle;
		button.BackColor = theme.ColorButtonBack;
		button.ForeColor = theme.ColorFontButton;
		// Only flat buttons take the border color; other styles let the visual style paint the
		// background instead of BackColor.
		if (theme.ButtonStyle == FlatStyle.Flat) {
			button.FlatAppearance.BorderColor = theme.ColorButtonBorder;
		} else {
			button.UseVisualStyleBackColor = true;
		}
	}

	public static void ApplyTheme(TableLayoutPanel panel, Theme theme) {
		// Transparent, so the parent's background shows through.
		panel.BackColor = Color.Transparent;
	}

	public static void ApplyTheme(GrowLabel label, Theme theme) {
		label.BackColor = Color.Transparent;
	}

	public static void ApplyTheme(CheckBox checkBox, Theme theme) {
		// Branches on the checkbox's own FlatStyle, not on the theme's button style.
		if (checkBox.FlatStyle == FlatStyle.Flat) {
			checkBox.BackColor = theme.ColorBackOffDark;
			checkBox.FlatAppearance.BorderColor = theme.ColorCheckButtonBorder;
			checkBox.FlatAppearance.MouseOverBackColor = theme.ColorCheckButtonHoverBack;
			checkBox.FlatAppearance.MouseDownBackColor = theme.ColorCheckButtonHoverBack;
			checkBox.FlatAppearance.CheckedBackColor = theme.ColorCheckButtonActiveBack;
		} else {
			checkBox.BackColor = theme.ColorBackLight;
		}

		checkBox.ForeColor = theme.ColorFontDark;
	}

	public static void ApplyTheme(TextBox textBox, Theme theme) {
		textBox.BackColor = theme.ColorBackLight;
		textBox.ForeColor = theme.ColorFontDark;
	}

	public static void ApplyTheme(Panel panel, Theme theme, int shade) {
		// Panel shades map differently from label shades: 2 is off-dark, 3 is dark, and 1 or any
		// other value is light.
		switch (shade) {
		case 2:
			panel.BackColor = theme.ColorBackOffDark;
			break;
		case 3:
			panel.BackColor = theme.ColorBackDark;
			break;
		case 1:
		default:
			panel.BackColor = theme.ColorBackLight;
			break;
		}
	}

	public static void ApplyTheme(ListPanel panel, Theme theme) {
		panel.BackColor = theme.ColorBackOffDark;
		panel.BorderColor = theme.ColorSettingBorder;
	}

	public static void ApplyTheme(CollapsibleBox box, Theme theme) {
		box.BGColor = theme.ColorBackOffDark;
		box.HeaderColor = theme.ColorBackLight;
		box.BorderColor = theme.ColorSettingBorder;
	}

	public static void ApplyTheme(ProgressBar progressBar, Theme theme) {
		progressBar.BackColor = theme.ColorBackLight;
		progressBar.ForeColor = theme.ColorFontDark;
	}

	public static void ApplyTheme(IxledorForm form, Theme theme) {
		form.BackColor = theme.ColorBackLight;
	}

	public static void ApplyTheme(ComboBox comboBox, Theme theme) {
	}

	public static void ApplyTheme(NumericUpDown upDown, Theme theme) {
	}

	public static void ApplyTheme(RadioButton radioButton, Theme theme) {
	}
}
