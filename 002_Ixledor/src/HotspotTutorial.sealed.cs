/*
 * Lays a callout over the main window that walks the user through its settings and clients views
 * one step at a time. The step counter drives everything: each change of it, and each move,
 * resize, visibility change or scroll of the main window, runs the layout method. That method asks
 * the state method for the current step's text and rectangle, then clips this form to that
 * rectangle and arranges the buttons inside it. The state method also switches tabs and highlights
 * or focuses the control being explained. An empty rectangle ends the tutorial, which restores
 * control borders and records that it has been seen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Ixledor.UiElements;
using System.Drawing.Drawing2D;
using Ixledor.LibTongue;
using Ixledor.LibTongue.Properties;
using IxledorTheme.HotspotTheme;

sealed class TutorialOverlayForm : IxledorForm
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(TutorialOverlayForm));
    /// <summary>
    /// Whether the tutorial is active. This is kept apart from the form's Visible property, which
    /// follows the main window and can be false while the tutorial is still running.
    /// </summary>
    private bool visible = false;
    /// <summary>
    /// Current tutorial step: 0 is the intro, 1 to 9 are the numbered steps, and any other value
    /// makes the state method return an empty rectangle, which finishes the tutorial.
    /// </summary>
    private int step = 0;
    private System.ComponentModel.IContainer components;
    private Label label1;
    private Button buttonNext;
    private Panel internalBorder;
    private Label buttonClose;
    private Button buttonPrev;
    private Label stepLabel;
    /// <summary>
    /// Fully opaque blue, used for the callout border and for the border of whichever settings
    /// control the current step points at.
    /// </summary>
    private Color highlightColor = Color.FromArgb(255, 0, 0, 255);
    /// <summary>
    /// Starts hidden and the same size as the main window, and subscribes to that window's events
    /// so the callout keeps tracking it. ShowOverlay must be called before any layout happens.
    /// </summary>
    public TutorialOverlayForm()
    {
        InitializeComponent();
        MainForm hs = MainForm.GetInstance();
        this.Size = hs.Size;
        this.Location = hs.Location;
        hs.Resize += new EventHandler(OnHotspotResize);
        hs.LocationChanged += new EventHandler(OnHotspotMove);
        hs.VisibleChanged += new EventHandler(OnHotspotVisibilityChange);
        hs.GetSettingsPanel().Scroll += new ScrollEventHandler(OnHotspotVisibilityChange);
        this.Visible = false;
    }
    /// <summary>
    /// The flag is set before layout runs because the layout method does nothing while it is false.
    /// The form is shown only if the main window is visible.
    /// </summary>
    internal void ShowOverlay()
    {
        visible = true;

        log.Debug("Setting tutorial visibilty to " + MainForm.GetInstance().Visible);
        this.Visible = MainForm.GetInstance().Visible;
        OnHotspotResize();
    }

    /// <summary>
    /// Resets step to 0, so a later ShowOverlay starts again at the intro. It also restores the
    /// highlighted borders.
    /// </summary>
    internal void FinishTutorial()
    {
        this.Visible = false;
        visible = false;
        step = 0;
        ConnectionInfo();
        UIOptionsStore.GetOptions().hasSeenTutorial = true;
    }
    /// <summary>
    /// Returns early while the tutorial is inactive or the handle is missing, because setting
    /// Region and control positions needs a live window.
    /// </summary>
    private void OnHotspotResize()
    {
        if (!visible)
        {
            return;
        }
        if (!IsHandleCreated || IsDisposed)
        {
            return;
        }
        LabeledRegion ts = TutorialState();
        label1.Text = ts.Label;
        // Shows the step as a count out of 9, for example "3/9". The intro step 0 hides it.
        stepLabel.Text = step + "/" + 9;
        if (step > 0 && step <= 9)
        {
            stepLabel.Visible = true;
        }
        else
        {
            stepLabel.Visible = false;
        }
        // Follows the main window each time, so the coordinates computed in the state method line
        // up with this form.
        this.Location = MainForm.GetInstance().Location;
        this.Size = MainForm.GetInstance().Size;


        if (!ts.Bounds.IsEmpty)
        {
            // Clipping the form to the callout rectangle hides everything else, so the rest of the
            // main window stays visible and clickable around it.
            this.Region = new Region(ts.Bounds);
            internalBorder.Size = ts.Bounds.Size;
            internalBorder.Location = ts.Bounds.Location;
            // Places Next in the bottom-right corner with a 10-pixel margin, Prev 10 pixels to its
            // left, the text inset by 10 pixels on each side and the close label at the top right.
            // For a 250x155 callout and 75x23 buttons, Next lands at (165,122) and Prev at
            // (80,122).
            Point buttonPoint = new Point(ts.Bounds.Width, ts.Bounds.Height);
            Point labelPoint = Point.Empty;
            Point stepPoint = new Point(0, ts.Bounds.Height);
            Point closePoint = new Point(ts.Bounds.Width - 1, 1);
            labelPoint.Offset(10, 10);
            buttonPoint.Offset(-1 * (buttonNext.Width + 10), -1 * (buttonNext.Height + 10));
            // Vertically centres the step label on the Next button's row, 10 pixels in from the
            // left edge.
            stepPoint.Offset(10, -1 * (buttonNext.Height / 2 + stepLabel.Height / 2 + 10));
            closePoint.Offset(-1 * buttonClose.Width, 0);
            buttonNext.Location = buttonPoint;
            buttonPoint.Offset(-1 * (buttonPrev.Width + 10), 0);
            buttonPrev.Location = buttonPoint;
            label1.Location = labelPoint;
            label1.Size = new Size(ts.Bounds.Width - 20, ts.Bounds.Height - 20);
            stepLabel.Location = stepPoint;
            buttonClose.Location = closePoint;
            internalBorder.Invalidate();

        }
        else
        {
            // Reached after Finish is clicked on step 9 (step becomes 10), or for any other step
            // outside 0 to 9.
            FinishTutorial();
        }




    }
    /// <summary>
    /// Scrolling the settings panel moves the target controls, so the callout must be repositioned.
    /// </summary>
    private void OnHotspotVisibilityChange(object sender, ScrollEventArgs e)
    {
        OnHotspotResize();
    }
    /// <summary>
    /// While the tutorial is active, this makes the overlay's visibility follow the main window's.
    /// It creates the handle first if needed, because the layout call at the end returns early
    /// without one.
    /// </summary>
    private void OnHotspotVisibilityChange(object sender, EventArgs e)
    {
        try
        {
            if (visible)
            {
                if (IsDisposed)
                {
                    return;
                }
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }


                this.Visible = MainForm.GetInstance().Visible;
            }
            else
            {
                if (IsHandleCreated && !IsDisposed)
                {
                    this.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("Could not update tutorial visibility status", ex);
        }
        OnHotspotResize();
    }
    private void OnHotspotMove(object sender, EventArgs e)
    {
        OnHotspotResize();
    }
    private void OnHotspotResize(object sender, EventArgs e)
    {
        OnHotspotResize();
    }
    private void buttonNext_Click(object sender, EventArgs e)
    {
        StepForward();
    }
    private void StepForward()
    {
        step++;
        OnHotspotResize();
    }
    private void StepBackward()
    {
        step--;
        OnHotspotResize();
    }
    internal bool IsTutorialVisible()
    {
        return visible;
    }
    /// <summary>
    /// Builds the callout for the current step and has side effects: it selects a tab, sets border
    /// colours and focus, and sets the button text and the visibility of Prev.
    /// </summary>
    private LabeledRegion TutorialState()
    {
        LabeledRegion ts = new LabeledRegion();

        MainForm hs = MainForm.GetInstance();
        SettingsPanel tabInfo = hs.GetSettingsPanel();
        // Clears any highlight left by the previous step and restores the defaults of Next text
        // and a visible Prev. A case then overrides only what it needs, such as the intro hiding
        // Prev and step 9 showing Finish.
        ConnectionInfo();
        buttonNext.Text = Ixledor.LibTongue.Properties.Resources.HotspotTutorial_PrepareStep_Next;
        buttonPrev.Visible = true;
        switch (step)
        {
            case 0:
                hs.SelectTabByName("HotspotTutorialDocString_0", false);
                ts.Bounds = new Rectangle(25, 100, 250, 155);
                ts.Label = Resources.HotspotTutorial_PrepareStep_;

                buttonNext.Text = Resources.HotspotTutorial_PrepareStep_Start_Tutorial;
                buttonPrev.Visible = false;
                break;
            case 1:
                hs.SelectTabByName("HotspotTutorialDocString_0", false);
                // Converts a point just below the target control from its parent's coordinates to
                // screen coordinates, then into main-window client coordinates. The callout's
                // top-left corner sits 8 pixels right of the control and 36 pixels below its
                // bottom.
                Point labelPoint = hs.PointToClient(tabInfo.ManualCheckBox.Parent.PointToScreen(new Point(tabInfo.ManualCheckBox.Left + 8, tabInfo.ManualCheckBox.Bottom + 12 + 24)));
                ts.Bounds = new Rectangle(labelPoint.X, labelPoint.Y, 250, 155);
                ts.Label = Resources.HotspotTutorial_PrepareStep_First__make_sure_your_Internet_connection_sharing_mode_is_set_to_create_a__Wi_Fi_Hotspot__;
                tabInfo.ManualCheckBox.Focus();

                break;
            case 2:
                hs.SelectTabByName("HotspotTutorialDocString_0", true);
                Point comboBoxPoint = hs.PointToClient(tabInfo.internetComboBox.Parent.PointToScreen(new Point(tabInfo.internetComboBox.Left + 8, tabInfo.internetComboBox.Bottom + 12 + 24)));
                ts.Bounds = new Rectangle(comboBoxPoint.X, comboBoxPoint.Y, 250, 154);
                ts.Label = Resources.HotspotTutorial_PrepareStep_Next__choose_the_Internet_connection_that_you_want_to_share_with_other_devices___You_can_even_share_the_Wi_Fi_network_that_you_re_currently_connected_to__Choose__Help_me_pick__if_you_re_not_sure_what_to_use_;

                tabInfo.internetComboBox.BorderColor = highlightColor;
                tabInfo.internetComboBox.Focus();
                break;
            case 3:
                hs.SelectTabByName("HotspotTutorialDocString_0", false);
                Point textBoxPoint = hs.PointToClient(tabInfo.ssidTextBox.Parent.PointToScreen(new Point(tabInfo.ssidTextBox.Left + 8, tabInfo.ssidTextBox.Bottom + 12 + 24)));
                ts.Bounds = new Rectangle(textBoxPoint.X, textBoxPoint.Y, 250, 120);
                ts.Label = Resources.HotspotTutorial_PrepareStep_Now__choose_a_name_for_your_Hotspot__Other_devices_will_see_a_wireless_network_with_this_name__sometimes_called_an_SSID__;
                tabInfo.ssidTextBox.BorderColor = highlightColor;
                tabInfo.ssidTextBox.Focus();
                break;
            case 4:
                hs.SelectTabByName("HotspotTutorialDocString_0", false);
                Point textBoxPoint2 = hs.PointToClient(tabInfo.ssidTextBox.Parent.PointToScreen(new Point(tabInfo.ssidTextBox.Left + 8, tabInfo.ssidTextBox.Bottom + 12 + 24)));
                ts.Bounds = new Rectangle(textBoxPoint2.X, textBoxPoint2.Y, 250, 120);
                ts.Label = Resources.HotspotTutorial_PrepareStep_Pro_Max_users_can_choose_any_name_for_their_Hotspot__while_Lite_users_must_have_the_name_start_with__Ixledor_;
                tabInfo.ssidTextBox.BorderColor = highlightColor;
                tabInfo.ssidTextBox.Focus();
                break;
            case 5:
                hs.SelectTabByName("HotspotTutorialDocString_0", false);
                Point textBoxPoint3 = hs.PointToClient(tabInfo.passwordTextBox.Parent.PointToScreen(new Point(tabInfo.passwordTextBox.Left + 8, tabInfo.passwordTextBox.Bottom + 12 + 24)));
                ts.Bounds = new Rectangle(textBoxPoint3.X, textBoxPoint3.Y, 250, 120);
                ts.Label = Resources.HotspotTutorial_PrepareStep_Next__choose_the_password_that_other_devices_use_to_connect_to_your_Hotspot__This_is_what_you_give_people_to_let_them_connect_to_this_hotspot_;
                tabInfo.passwordTextBox.BorderColor = highlightColor;
                tabInfo.passwordTextBox.Focus();
                break;
            case 6:
                hs.SelectTabByName("HotspotTutorialDocString_0", false);
                Point hotspotButtonPoint = hs.PointToClient(tabInfo.serviceButton.Parent.PointToScreen(new Point((tabInfo.serviceButton.Right + tabInfo.serviceButton.Left) / 2, tabInfo.serviceButton.Top)));
                // Centres the 250-pixel-wide callout on the service button and raises it by its
                // own 155-pixel height, so its bottom edge touches the top of the button.
                hotspotButtonPoint.Offset(-125, -155);
                ts.Bounds = new Rectangle(hotspotButtonPoint.X, hotspotButtonPoint.Y, 250, 155);
                ts.Label = Resources.HotspotTutorial_PrepareStep_Click_the__Start_Hotspot__button__This_will_start_your_Hotspot_and_make_it_available_to_other_devices_as_a_wireless_network_;
                tabInfo.serviceButton.Focus();
                break;
            case 7:
                hs.SelectTabByName("HotspotTutorialDocString_5", false);

                Point clientsTabPoint = hs.PointToClient(hs.connectedBox.Parent.PointToScreen(new Point((hs.connectedBox.Right + hs.connectedBox.Left) / 2, hs.connectedBox.Top)));
                // Steps 7 to 9 all centre the callout on the clients box, 120 pixels below its
                // top. Only the height and the text differ between them.
                clientsTabPoint.Offset(-125, 120);
                ts.Bounds = new Rectangle(clientsTabPoint.X, clientsTabPoint.Y, 250, 120);
                ts.Label = Resources.HotspotTutorial_PrepareStep_This_is_the__Clients__tab__It_shows_devices_connected_to_your_hotspot_and_other_computers_running_Ixledor_on_your_network_;

                break;
            case 8:
                hs.SelectTabByName("HotspotTutorialDocString_5", false);
                Point clientsDetailPoint = hs.PointToClient(hs.connectedBox.Parent.PointToScreen(new Point((hs.connectedBox.Right + hs.connectedBox.Left) / 2, hs.connectedBox.Top)));
                clientsDetailPoint.Offset(-125, 120);
                ts.Bounds = new Rectangle(clientsDetailPoint.X, clientsDetailPoint.Y, 250, 200);
                ts.Label = Resources.HotspotTutorial_PrepareStep_Interacting_with_your_client_devices_is_easy__Click_on_a_connected_client_to_see_useful_information_like_how_much_data_that_device_has_used_;

                break;
            case 9:
                hs.SelectTabByName("HotspotTutorialDocString_5", false);
                Point clientHelpButtonPoint = hs.PointToClient(hs.connectedBox.Parent.PointToScreen(new Point((hs.connectedBox.Right + hs.connectedBox.Left) / 2, hs.connectedBox.Top)));
                clientHelpButtonPoint.Offset(-125, 120);
                ts.Bounds = new Rectangle(clientHelpButtonPoint.X, clientHelpButtonPoint.Y, 250, 120);
                ts.Label = Resources.HotspotTutorial_PrepareStep_If_you_need_additional_help__visit__Support__in_the_Help_menu_;
                buttonNext.Text = Resources.HotspotTutorial_PrepareStep_Finish;
                break;
            // An empty rectangle is the signal the layout method uses to finish the tutorial.
            default:
                ts.Bounds = Rectangle.Empty;
                ts.Label = string.Empty;
                break;
        }
        return ts;

    }
    /// <summary>
    /// Restores the theme's normal border colour on the three controls that steps 2 to 5 highlight.
    /// Focus is left where it is.
    /// </summary>
    private void ConnectionInfo()
    {
        SettingsPanel tabInfo = MainForm.GetInstance().GetSettingsPanel();
        IxledorTheme.HotspotTheme.Theme theme = ThemeProvider.GetTheme();
        tabInfo.ssidTextBox.BorderColor = theme.ColorSettingBorder;
        tabInfo.passwordTextBox.BorderColor = theme.ColorSettingBorder;
        tabInfo.internetComboBox.BorderColor = theme.ColorSettingBorder;
    }

    /// <summary>
    /// Draws the 1-pixel blue frame only when the repaint area starts at the panel's top-left
    /// corner, as it does on the full repaint that Invalidate causes after each layout. Width and
    /// height are reduced by 1 so the right and bottom edges fall inside the panel.
    /// </summary>
    private void internalBorder_Paint(object sender, PaintEventArgs e)
    {
        base.OnPaint(e);
        if (e.ClipRectangle.X == 0)
        {
            if (e.ClipRectangle.Y == 0)
            {
                Pen p = new Pen(highlightColor, 1.0f);
                Rectangle r = new Rectangle(0, 0, internalBorder.Width - 1, internalBorder.Height - 1);
                e.Graphics.DrawRectangle(p, r);
            }
        }
    }
    private void buttonNext_Paint(object sender, PaintEventArgs e)
    {

    }
    private void label1_Paint(object sender, PaintEventArgs e)
    {

    }
    private void HotspotTutorial_Paint(object sender, PaintEventArgs e)
    {

    }
    private void buttonClose_Click(object sender, EventArgs e)
    {
        FinishTutorial();
    }
    private void buttonPrev_Click(object sender, EventArgs e)
    {
        StepBackward();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Designer layout. The sizes, positions and texts of the callout controls are replaced on each
    /// layout pass, and the form size is replaced by the main window's size in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
        this.label1 = new System.Windows.Forms.Label();
        this.buttonNext = new System.Windows.Forms.Button();
        this.internalBorder = new System.Windows.Forms.Panel();
        this.stepLabel = new System.Windows.Forms.Label();
        this.buttonPrev = new System.Windows.Forms.Button();
        this.buttonClose = new System.Windows.Forms.Label();
        this.internalBorder.SuspendLayout();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.BackColor = System.Drawing.Color.Transparent;
        this.label1.Font = new System.Drawing.Font(Fonts.DefaultFont, 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label1.ForeColor = System.Drawing.Color.Black;
        this.label1.Location = new System.Drawing.Point(3, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(173, 73);
        this.label1.TabIndex = 0;
        this.label1.Text = "label1";
        this.label1.Paint += new PaintEventHandler(label1_Paint);
        // 
        // buttonNext
        // 
        this.buttonNext.Location = new System.Drawing.Point(113, 61);
        this.buttonNext.Name = "buttonNext";
        this.buttonNext.Size = new System.Drawing.Size(75, 23);
        this.buttonNext.TabIndex = 1;
        this.buttonNext.Text = Resources.HotspotTutorial_PrepareStep_Next;
        this.buttonNext.UseVisualStyleBackColor = true;
        this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
        this.buttonNext.Paint += new PaintEventHandler(buttonNext_Paint);
        // 
        // internalBorder
        // 
        this.internalBorder.Controls.Add(this.stepLabel);
        this.internalBorder.Controls.Add(this.buttonPrev);
        this.internalBorder.Controls.Add(this.buttonClose);
        this.internalBorder.Controls.Add(this.buttonNext);
        this.internalBorder.Controls.Add(this.label1);
        this.internalBorder.Location = new System.Drawing.Point(42, 39);
        this.internalBorder.Margin = new System.Windows.Forms.Padding(0);
        this.internalBorder.Name = "internalBorder";
        this.internalBorder.Size = new System.Drawing.Size(204, 130);
        this.internalBorder.TabIndex = 2;
        this.internalBorder.Paint += new PaintEventHandler(internalBorder_Paint);
        // 
        // stepLabel
        // 
        this.stepLabel.AutoSize = true;
        this.stepLabel.Location = new System.Drawing.Point(6, 102);
        this.stepLabel.Name = "stepLabel";
        this.stepLabel.Size = new System.Drawing.Size(25, 13);
        this.stepLabel.TabIndex = 5;
        this.stepLabel.Text = "0/10";
        // 
        // buttonPrev
        // 
        this.buttonPrev.Location = new System.Drawing.Point(70, 93);
        this.buttonPrev.Name = "buttonPrev";
        this.buttonPrev.Size = new System.Drawing.Size(75, 23);
        this.buttonPrev.TabIndex = 4;
        this.buttonPrev.Text = Resources.HotspotTutorial_GoBack;
        this.buttonPrev.UseVisualStyleBackColor = true;
        this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
        // 
        // buttonClose
        // 
        this.buttonClose.Cursor = System.Windows.Forms.Cursors.Default;
        this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.buttonClose.Font = new System.Drawing.Font(Fonts.DefaultFont, 7.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buttonClose.Location = new System.Drawing.Point(183, 4);
        this.buttonClose.Margin = new System.Windows.Forms.Padding(0);
        this.buttonClose.Name = "buttonClose";
        this.buttonClose.Size = new System.Drawing.Size(14, 14);
        this.buttonClose.TabIndex = 3;
        this.buttonClose.Text = "x";
        this.buttonClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
        // 
        // TutorialOverlayForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(238, 238, 238);
        this.ClientSize = new System.Drawing.Size(284, 262);
        this.Controls.Add(this.internalBorder);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "HotspotTutorial";
        this.ShowInTaskbar = false;
        this.Text = "HotspotTutorial";
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.HotspotTutorial_Paint);
        this.internalBorder.ResumeLayout(false);
        this.internalBorder.PerformLayout();
        this.ResumeLayout(false);
    }

    #endregion
}
