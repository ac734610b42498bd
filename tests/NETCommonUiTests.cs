/*
 * Exercises the shared WinForms library with xUnit facts that build controls on a throwaway form
 * or standalone, drive them with ordinary calls such as PerformClick or tree selection, and assert
 * the visible state afterwards. Two private helpers do the plumbing: Find locates a control
 * anywhere below a parent by name, and Raise invokes a protected On handler by reflection so drag,
 * click and menu events fire without real input. Modal dialogs opened along the way are dismissed
 * through Helpers.CloseDialogs, whose returned list is counted or compared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NETCommon;
using NETCommon.UI;
using NETCommon.UI.Controls;
using NETCommon.UI.Controls.TouchScreen;
using NETCommon.UI.Forms;
using NETCommon.UI.Utils;
using Xunit;
using SWF = System.Windows.Forms;

namespace Tests
{
    public class NETCommonUiTests
    {
        /// <summary>
        /// Searches the whole subtree because designer controls sit inside nested panels; Single
        /// throws unless exactly one control has the name, so a renamed or duplicated control fails
        /// here rather than at a later assertion.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The method is looked up on the static type T, so passing Control or ToolStrip finds the
        /// base protected handler, and because those handlers are virtual the call still reaches
        /// any override in the runtime type; an unknown name makes GetMethod return null and the
        /// Invoke then throws.
        /// </summary>
        private static void Raise<T>(T control, string method, EventArgs e)
        {
            typeof(T).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        [Fact]
        public void NavigationControl_ShowsTheSelectedItem_WithItsTitle()
        {
            using (Form form = new Form())
            {
                NavigationControl navigation = new NavigationControl { Dock = DockStyle.Fill };
                form.Controls.Add(navigation);
                Label first = new Label(), second = new Label();
                List<NavigationItem> events = new List<NavigationItem>();
                navigation.NavigationEvent += (s, e) => events.Add(e.Item);
                // The form is shown before items are added so that Visible reflects real display
                // state; on a hidden form every child reports Visible false and the visibility
                // assertions would prove nothing.
                form.Show();

                navigation.Items.Add(new NavigationItem("First", null, first));
                NavigationItem item = new NavigationItem("Second", new Bitmap(24, 24), second);
                navigation.Items.Add(item);
                // Selecting the node on the inner tree stands in for a user's pick and must both
                // swap the right-hand content and raise the navigation event.
                Find<TreeView>(navigation, "tree").SelectedNode = item;

                Assert.True(second.Visible);
                Assert.False(first.Visible);
                NETCommon.UI.Controls.Panel right = Find<NETCommon.UI.Controls.Panel>(navigation, "panelRight");
                Assert.Equal("Second", right.HeaderControl.Text);
                Assert.Same(item.Image, right.HeaderControl.Image);
                // The content is laid out below the header rather than under it.
                Assert.True(second.Top >= right.HeaderControl.Bottom);
                Assert.Same(item, events.Last());

                // An item with no title, image or content still raises the event, and selecting it
                // hides the previous content.
                NavigationItem bare = new NavigationItem();
                navigation.Items.Add(bare);
                Find<TreeView>(navigation, "tree").SelectedNode = bare;
                Assert.False(second.Visible);
                Assert.Same(bare, events.Last());
            }
        }

        [Fact]
        public void ConfigFolderForm_OpensWithItsResources_AndAcceptsOnlyExistingCustomFolders()
        {
            // A folder that does not exist preselects the custom option, and OK must not close the
            // dialog while that path is entered.
            using (ConfigFolderForm form = new ConfigFolderForm("/no/such/folder"))
            {
                form.Show();
                Assert.Equal("Configuration folder", form.Text);
                Assert.Equal("Custom folder", Find<RadioButton>(form, "rCustom").Text);
                Assert.True(Find<RadioButton>(form, "rCustom").Checked);
                // The OK button lying wholly inside the client area shows the form's layout
                // resources were applied.
                Assert.True(form.ClientRectangle.Contains(Find<SWF.Button>(form, "btnOK").Bounds));

                Find<SWF.Button>(form, "btnOK").PerformClick();
                // DialogResult staying None means the form refused to close on a missing folder.
                Assert.Equal(DialogResult.None, form.DialogResult);

                Find<TextBox>(form, "txtFolder").Text = Path.GetTempPath();
                Find<SWF.Button>(form, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(Path.GetTempPath(), form.Folder);
            }
            // A path holding a placeholder token is kept verbatim in Folder rather than expanded.
            using (ConfigFolderForm form = new ConfigFolderForm("%PROCESS_FOLDER%\\Configuration"))
                Assert.Equal("%PROCESS_FOLDER%\\Configuration", form.Folder);
        }

        [Fact]
        public void CommonAboutControl_OpensWithItsResources_AndShowsTheApplication()
        {
            using (Form form = new Form())
            {
                CommonAboutControl about = new CommonAboutControl();
                form.Controls.Add(about);
                form.Show();
                // The library's own assembly supplies a real version number to display.
                Assembly asm = typeof(NETCommon.Tracer).Assembly;
                about.Init(asm, "Title", "http://support.test", "mailto:help@support.test");

                Assert.Equal("Title", Find<Label>(about, "labelAppTitle").Text);
                Assert.Equal("v" + asm.GetName().Version.ToString(3), Find<Label>(about, "labelAppVer").Text);
                Assert.Equal("mailto:help@support.test", Find<LinkLabel>(about, "lnkSupportEmail").Text);
                Assert.Equal("Product Activation Manager", Find<SWF.Button>(about, "btnPAM").Text);
                Assert.NotNull(Find<PictureBox>(about, "pictureLogo").Image);
                // The control being wider than the button's right edge shows its layout was not
                // clipped.
                Assert.True(about.Width > Find<SWF.Button>(about, "btnPAM").Right);
            }
        }

        [Fact]
        public void AppMessageBox_UsesTheApplicationCaption()
        {
            // Caption is static, so this value stays set for any later test in the same process.
            AppMessageBox.Caption = "Example caption";

            // One dismissed dialog is expected, and its caption must be the configured one rather
            // than a default.
            Assert.Equal(new[] { "Example caption" }, Helpers.CloseDialogs(() => AppMessageBox.DisplayError("boom")));
        }

        [Fact]
        public void Commands_BindOneActionToItsItems()
        {
            ToolStripMenuItem menu = new ToolStripMenuItem("Open");
            ToolStripButton tool = new ToolStripButton { Image = new Bitmap(16, 16) };
            List<object> senders = new List<object>();
            // The command is built with two handlers and the two items to bind; only the first
            // handler is exercised, the second is a no-op here.
            Command command = new Command("open", (s, e) => senders.Add(s), (s, e) => { }, menu, tool);

            // The menu item had no image, so binding gives it the toolbar button's image.
            Assert.Same(tool.Image, menu.Image);
            command.Enabled = false;
            Assert.False(menu.Enabled);
            Assert.False(tool.Enabled);
            command.Enabled = true;
            menu.PerformClick();
            tool.PerformClick();
            // Both items route their clicks through the command, which passes itself as sender,
            // not the item clicked.
            Assert.Equal(new object[] { command, command }, senders);
            // Equality goes by name alone: a command with other handlers and no items still equals
            // this one.
            Assert.True(command.Equals(new Command("open", (s, e) => { }, null, null)));
            // An empty name is rejected with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new Command("", (s, e) => { }, null, null));
        }

        [Fact]
        public void FileFolderSelection_CancelledDialogsLeaveThePathUnchanged()
        {
            using (Form form = new Form())
            {
                FileFolderSelectionControl selection = new FileFolderSelectionControl { Text = "keep" };
                TextBox box = new TextBox { Text = "/tmp" };
                SWF.Button browse = new SWF.Button();
                FileFolderBrowserExtension extension = new FileFolderBrowserExtension { Button = browse, TextBox = box, Type = FileFolderBrowserExtensionType.BrowseFolder };
                bool selected = false;
                extension.FileFolderSelected += (s, e) => selected = true;
                form.Controls.AddRange(new Control[] { selection, box, browse });
                form.Show();

                // Each browse click opens exactly one dialog; dismissing it without a choice
                // leaves the text untouched.
                Assert.Single(Helpers.CloseDialogs(() => Find<NETCommon.UI.Controls.Button>(selection, "btnBrowse").PerformClick()));
                Assert.Equal("keep", selection.Text);
                Assert.Single(Helpers.CloseDialogs(() => browse.PerformClick()));
                Assert.Equal("/tmp", box.Text);
                // The selection event is not raised when the dialog is dismissed.
                Assert.False(selected);
                string saved = null;
                Assert.Single(Helpers.CloseDialogs(() => saved = FileFolderSelection.GetSaveFileName("PDF|*.pdf")));
                // A dismissed save dialog yields an empty string, not null.
                Assert.Equal("", saved);
            }
        }

        [Fact]
        public void WaitCursor_RestoresTheCursor()
        {
            using (Control control = new Control { Cursor = Cursors.Hand })
            {
                // The wait cursor lasts only for the using block and the earlier cursor is put
                // back on Dispose.
                using (new WaitCursor(control))
                    Assert.Same(Cursors.WaitCursor, control.Cursor);
                Assert.Same(Cursors.Hand, control.Cursor);
            }
        }

        [Fact]
        public void TrayIcon_OpenShowsTheHiddenForm_AfterBeforeDisplayed()
        {
            using (Form form = new Form())
            using (TrayIcon tray = new TrayIcon { Form = form, Text = "tray" })
            {
                bool hiddenBefore = false;
                // Visibility is captured at the moment the event fires, which proves it runs
                // before the form is shown.
                tray.BeforeDisplayed += (s, e) => hiddenBefore = !form.Visible;

                // The first context menu item is the one that opens the form.
                tray.ContextMenuStrip.Items[0].PerformClick();

                Assert.True(hiddenBefore);
                Assert.True(form.Visible);
                Assert.Equal(FormWindowState.Normal, form.WindowState);
            }
        }

        [Fact]
        public void GradientButton_ClicksOnlyWhenTheFormValidates()
        {
            using (Form form = new Form())
            {
                TextBox box = new TextBox();
                bool valid = false;
                // Cancelling validation keeps focus in the text box while valid is false.
                box.Validating += (s, e) => e.Cancel = !valid;
                NETCommon.UI.Controls.Button button = new NETCommon.UI.Controls.Button();
                int clicks = 0;
                button.Click += (s, e) => clicks++;
                form.Controls.AddRange(new Control[] { box, button });
                form.Show();

                // The button validates the form first, so a failing Validating handler suppresses
                // its Click.
                button.PerformClick();
                Assert.Equal(0, clicks);
                valid = true;
                button.PerformClick();
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void TouchScreenButton_ClicksAndIsRounded()
        {
            using (TouchScreenButton button = new TouchScreenButton("7"))
            {
                int clicks = 0;
                button.Click += (s, e) => clicks++;
                button.Size = new Size(40, 40);

                button.PerformClick();

                Assert.Equal(1, clicks);
                // Scanning with an identity matrix lists rectangles covering the region: the
                // centre point 20,20 must be inside, while the corner 0,0 is cut away by the
                // rounding.
                RectangleF[] scans = button.Region.GetRegionScans(new System.Drawing.Drawing2D.Matrix());
                Assert.Contains(scans, scan => scan.Contains(20, 20));
                Assert.DoesNotContain(scans, scan => scan.Contains(0, 0));

                using (Form form = new Form())
                {
                    form.Controls.Add(button);
                    // As with a standard button, a DialogResult set on it is passed to the parent
                    // form on click.
                    button.DialogResult = DialogResult.OK;
                    button.PerformClick();
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
            }
        }

        [Fact]
        public void ColorComboBox_ListsNamedColors_AndSelectsByName()
        {
            using (ComboBox combo = new ComboBox())
            {
                ColorComboBoxExtension colors = new ColorComboBoxExtension(combo);
                int changes = 0;
                colors.SelectedColorChanged += (s, e) => changes++;

                // Over 100 entries shows the whole named colour list was loaded, not a short
                // palette.
                Assert.True(combo.Items.Count > 100);
                // Black is selected before any call.
                Assert.Equal("Black", colors.GetSelectedColorName());
                colors.SelectColorByName("Red");
                Assert.Equal("Red", colors.GetSelectedColorName());
                // Selecting by name raised the change event exactly once.
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void DragDropHandler_AcceptsOnlyAllowedExtensions_AndReportsDrops()
        {
            using (Control target = new Control())
            {
                // The allowed extension is given upper case and without a dot while the dropped
                // names are lower case, so the match must ignore case.
                DragDropHandler handler = new DragDropHandler(target, new[] { "PDF" });
                string[] dropped = null;
                handler.Drop += (s, e) => dropped = e.Files;
                // Builds drag arguments carrying a file-drop payload, allowing Copy and starting
                // with Effect None.
                Func<string[], DragEventArgs> drag = files => new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);

                // One disallowed file in the set rejects the whole drag, leaving Effect at None.
                DragEventArgs wrong = drag(new[] { "a.pdf", "b.txt" });
                Raise<Control>(target, "OnDragEnter", wrong);
                DragEventArgs right = drag(new[] { "a.pdf" });
                Raise<Control>(target, "OnDragEnter", right);
                Raise<Control>(target, "OnDragDrop", right);

                Assert.True(target.AllowDrop);
                Assert.Equal(DragDropEffects.None, wrong.Effect);
                Assert.Equal(DragDropEffects.Copy, right.Effect);
                Assert.Equal(new[] { "a.pdf" }, dropped);
            }
        }

        [Fact]
        public void VariableExtension_InsertsTheChosenVariable()
        {
            using (Form form = new Form())
            {
                TextBox box = new TextBox { Text = "file_" };
                SWF.Button button = new SWF.Button();
                // Names are shown wrapped in percent signs; the empty entry becomes an item with
                // empty text between the two variables.
                VariableExtension extension = new VariableExtension { Button = button, TextBox = box, Variables = new[] { "DATE", "", "USER" } };
                // The handler replaces the value only for USER; other names are inserted as their
                // wrapped text.
                extension.VariableSelected += (s, e) => { if (e.Name == "%USER%") e.Value = "bob"; };
                form.Controls.AddRange(new Control[] { box, button });
                form.Show();
                // The caret is placed at the end so each insertion appends.
                box.Select(box.Text.Length, 0);

                button.PerformClick();
                // The menu is read from a private field because the extension does not expose it.
                ContextMenuStrip menu = (ContextMenuStrip)typeof(VariableExtension).GetField("ctx", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(extension);
                Assert.Equal(new[] { "%DATE%", "", "%USER%" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                Raise<ToolStrip>(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items[0]));
                Raise<ToolStrip>(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items[2]));

                // Traced: file_ plus the unchanged %DATE% plus bob from the handler.
                Assert.Equal("file_%DATE%bob", box.Text);
                // Closes the menu that the button click opened.
                menu.Close();
            }
        }

        [Fact]
        public void UpDown_SelectsAllOfItsTextOnClick()
        {
            using (Form form = new Form())
            {
                NumericUpDown upDown = new NumericUpDown { Maximum = 1000, Value = 123 };
                UpdownExtensions.EnableSelectAllOnFocus(upDown);
                form.Controls.Add(upDown);
                form.Show();

                // The click lands at 1,1 inside the control's text area.
                Raise<Control>(upDown, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));

                // Value 123 has three characters, so selecting all of it gives length 3 in the
                // inner edit box.
                Assert.Equal(3, upDown.Controls.OfType<TextBox>().Single().SelectionLength);
            }
        }
    }
}
