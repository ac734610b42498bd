/*
 * Links a Button with a TextBox. A click on the button opens a context menu below it that lists
 * Variables, each wrapped in VariableSeparator (for example %NAME%), and a null or empty entry
 * becomes a separator line. Picking an item raises VariableSelected with Name and Value both set
 * to the item text; a handler may change Value or set Cancel. Unless cancelled, the value replaces
 * the text box's selection or is appended to its text, and the caret moves to the end. The Button
 * setter moves the click subscription, while TextBox and Variables are read anew on each click.
 */
using System;
using SCC = System.ComponentModel;
using SWF = System.Windows.Forms;

namespace NETCommon
{
    /// <summary>
    /// VariableExtension
    /// </summary>
    public class VariableExtension : SCC.Component
    {
        public VariableExtension()
        {
        }

        void VariableButtonCommand(object sender, EventArgs e)
        {
            // Without variables or a text box, a click shows no menu.
            if (variables == null || variables.Length == 0) return;
            if (textBox == null) return;
            // The menu and its ItemClicked handler are created on the first click only. Later
            // clicks just clear and refill the items, so the handler is never attached twice.
            if (ctx == null)
            {
                ctx = new SWF.ContextMenuStrip();
                ctx.ItemClicked += new SWF.ToolStripItemClickedEventHandler((sender1, e1) =>
                {
                    // The clicked text includes the separators, for example "%DATE%". That text
                    // becomes both Name and Value.
                    VariableExtensionEventArgs e2 = new VariableExtensionEventArgs(e1.ClickedItem.Text);
                    OnVariableSelected(e2);
                    if (e2.Cancel) return;
                    string value = e2.Value;
                    // With a selection, Paste replaces it; otherwise the value is added at the
                    // end. Either way, the caret is then put after the last character.
                    if (textBox.SelectionLength > 0) textBox.Paste(value);
                    else textBox.AppendText(value);
                    textBox.Select(textBox.Text.Length, 0);
                    textBox.Focus();
                });
            }
            else ctx.Items.Clear();
            // Items are rebuilt on every click, so changes to Variables or VariableSeparator show
            // on the next opening.
            foreach (string var in variables)
            {
                if (string.IsNullOrEmpty(var))
                    ctx.Items.Add(new SWF.ToolStripSeparator());
                else
                    ctx.Items.Add(variableSep + var + variableSep);
            }
            // The button's location is relative to its parent. It is converted to screen
            // coordinates, and the menu opens at the button's lower-left corner. This needs the
            // button to have a parent.
            System.Drawing.Point pos = button.Location;
            pos = button.Parent.PointToScreen(pos);
            ctx.Show(new System.Drawing.Point(pos.X, pos.Y + button.Height));
        }

        void SetupButton(bool setup)
        {
            if (button == null) return;
            if (setup) button.Click += new EventHandler(VariableButtonCommand);
            else button.Click -= new EventHandler(VariableButtonCommand);
        }

        private SWF.Button button = null;
        private SWF.TextBox textBox = null;
        private string[] variables = new string[0];
        private char variableSep ='%';
        private SWF.ContextMenuStrip ctx = null;
        /// <summary>
        /// Button
        /// </summary>
        [SCC.DesignerSerializationVisibility(SCC.DesignerSerializationVisibility.Visible)]
        public SWF.Button Button
        {
            get { return button; }
            // The click handler is removed from the old button before the new one is stored, then
            // attached to the new one. SetupButton skips null either way.
            set { SetupButton(false); button = value; SetupButton(true); }
        }
        /// <summary>
        /// TextBox
        /// </summary>
        [SCC.DesignerSerializationVisibility(SCC.DesignerSerializationVisibility.Visible)]
        public SWF.TextBox TextBox
        {
            get { return textBox; }
            set { textBox = value; }
        }
        /// <summary>
        /// Variables
        /// </summary>
        [SCC.DesignerSerializationVisibility(SCC.DesignerSerializationVisibility.Visible)]
        public string[] Variables
        {
            get { return variables; }
            set { variables = value; }
        }

        /// <summary>
        /// VariableSeparator
        /// </summary>
        [SCC.DesignerSerializationVisibility(SCC.DesignerSerializationVisibility.Visible)]
        public char VariableSeparator
        {
            get { return variableSep; }
            set { variableSep = value; }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The menu is disposed only when disposing is true, and it is then set to null.
            if (ctx != null && disposing)
            {
                this.ctx.Dispose();
                this.ctx = null;
            }
        }

        private EventHandler<VariableExtensionEventArgs> variableSelectedHandlers = null;
        /// <summary>
        /// A variable selected
        /// </summary>
        public event EventHandler<VariableExtensionEventArgs> VariableSelected
        {
            add { variableSelectedHandlers += value; }
            remove { variableSelectedHandlers -= value; }
        }

        /// <summary>
        /// Handler to fire variable selected
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnVariableSelected(VariableExtensionEventArgs e)
        {
            // Exceptions from handlers are swallowed. A throwing handler stops the handlers after
            // it, and the click goes on with the event args as changed so far.
            try { if (variableSelectedHandlers != null) variableSelectedHandlers(this, e); }
            catch { }
        }

    }

    /// <summary>
    /// VariableExtensionEventArgs
    /// </summary>
    public class VariableExtensionEventArgs : EventArgs
    {
        private bool cancel = false;
        private string name = "";
        private string value = "";

        public VariableExtensionEventArgs(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
        /// <summary>
        /// With a single argument, Value starts equal to Name.
        /// </summary>
        public VariableExtensionEventArgs(string name) : this(name, name) { }

        /// <summary>
        /// name
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// value
        /// </summary>
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// cancel
        /// </summary>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

    }

}
