/*
 * Turns an attached ComboBox into an owner-drawn color picker. Setting ComboBox unhooks and resets
 * any previous box, hooks the draw, measure and selection events, and fills the box with the
 * public static colors of Color, leaving out Transparent. DrawItem paints each item as a swatch
 * with its name. SelectedColor reads items and selects them by ARGB value, and each change of the
 * selected index is raised again as SelectedColorChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace NETCommon.UI.Controls
{
    public class ColorComboBoxExtension : System.ComponentModel.Component
    {

        #region Event

        private void MeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (comboBox == null) return;
            e.ItemHeight = 20;
            e.ItemWidth = comboBox.Width;
        }

        private void DrawItem(object sender, DrawItemEventArgs e)
        {
            if (comboBox == null) return;

            // An index below zero means there is no item to draw, as when nothing is selected.
            if (e.Index < 0)
                return;

            // Items are expected to be Color values, as FillColors adds them; any other item type
            // makes this cast throw.
            Color color = (Color)comboBox.Items[e.Index];
            e.DrawBackground();

            Rectangle rectangle = e.Bounds;
            rectangle.Inflate(-1, -1);
            using(SolidBrush solidBrush = new SolidBrush(color))
                e.Graphics.FillRectangle(solidBrush, rectangle);
            // The name is drawn in white only on the Black item and in black otherwise, so it
            // stays readable on the darkest swatch.
            using(SolidBrush solidBrush = new SolidBrush(color.Equals(Color.Black)
                                                             ? Color.White
                                                             : Color.Black))
            {
                using(Font font = new Font(comboBox.Font.FontFamily, 8))
                {
                    e.Graphics.DrawString(color.Name, font, solidBrush, rectangle);
                }
            }

            e.DrawFocusRectangle();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Reads every public static property of Color through reflection, which yields named
        /// colors such as Red or Aqua, and skips any property whose value cannot be read as a
        /// Color. Black is selected at the end, which raises SelectedColorChanged because the
        /// handler is already hooked.
        /// </summary>
        private void FillColors()
        {
            foreach (PropertyInfo propertyInfo in typeof(Color).GetProperties(BindingFlags.Static | BindingFlags.Public))
            {
                try
                {
                    Color color = (Color) typeof (Color).InvokeMember(propertyInfo.Name
                                                                      , BindingFlags.Static | BindingFlags.Public |
                                                                        BindingFlags.GetProperty, null, null, null);
                    if (!color.Equals(Color.Transparent))
                        comboBox.Items.Add(color);
                }
                catch
                {
                }
            }

            comboBox.SelectedItem = Color.Black;
        }

        #endregion

        #region Private Members

        private ComboBox comboBox = null;

        #endregion

        #region Constructors

        public ColorComboBoxExtension(ComboBox comboBox)
            : base()
        {
            ComboBox = comboBox;
        }
        public ColorComboBoxExtension()
            : this(null)
        {
        }

        #endregion

        #region Public Properties


        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public ComboBox ComboBox
        {
            get { return comboBox; }
            set
            {
                // The handlers are removed before Items.Clear, so clearing the old box raises no
                // SelectedColorChanged. The old box is also given back normal drawing and an
                // editable drop-down.
                if (comboBox != null)
                {
                    comboBox.DrawItem -= DrawItem;
                    comboBox.MeasureItem -= MeasureItem;
                    comboBox.SelectedIndexChanged -= SelectedIndexChanged;

                    comboBox.DrawMode = DrawMode.Normal;
                    comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    comboBox.Items.Clear();
                }

                comboBox = value;

                if (comboBox != null)
                {
                    comboBox.DrawItem += DrawItem;
                    comboBox.MeasureItem += MeasureItem;
                    comboBox.SelectedIndexChanged += SelectedIndexChanged;

                    // A drop-down list stops the user from typing text, so SelectedItem stays one
                    // of the Color items.
                    comboBox.DrawMode = DrawMode.OwnerDrawFixed;
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    FillColors();
                }
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public Color SelectedColor
        {
            // With no selected item the unboxing cast fails, and the catch turns that into
            // Color.Empty.
            get
            {
                if (comboBox == null) return Color.Empty;
                else
                {
                    try
                    {
                        return (Color)comboBox.SelectedItem;
                    }
                    catch
                    {
                        return Color.Empty;
                    }
                }
            }
            // Items are matched on alpha, red, green and blue instead of Color.Equals, which also
            // compares whether a color is named, so Color.FromArgb(255, 0, 0) selects the Red
            // item. When several named colors share a value, the first in the list wins, and a
            // value with no match leaves the selection unchanged.
            set
            {
                if (comboBox == null) return;
                foreach (Color c in comboBox.Items)
                {
                    if(c.R == value.R && c.G == value. G && c.B == value.B && c.A == value.A)
                    {
                        comboBox.SelectedItem = c;
                        break;
                    }
                }
            }
        }

        public string GetSelectedColorName()
        {
            return SelectedColor.Name;
        }

        /// <summary>
        /// Any exception from the lookup or the selection is swallowed, and a name with no matching
        /// item leaves the selection as it was.
        /// </summary>
        public void SelectColorByName(string name)
        {
            try{
                SelectedColor = Color.FromName(name);
            }
            catch{
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Represents an event hadler type for a SelectedColorChanged event.
        /// Actually it's a delegate of standard .NET EventHandler type.
        /// </summary>
        public event EventHandler SelectedColorChanged;

        #endregion

        #region Event Process

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            OnSelectedColorChanged(new EventArgs());
        }

        #endregion

        #region OnSelectedColorChanged

        /// <summary>
        /// Fires the SelectedColorChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs object that contains the event data.</param>
        protected virtual void OnSelectedColorChanged(EventArgs e) {
            // Exceptions thrown by subscribers are swallowed here and do not reach the combo box's
            // SelectedIndexChanged event.
            try
            {
                if (SelectedColorChanged != null)
                    SelectedColorChanged(this, e);
            }
            catch
            {
            }
        }

        #endregion

    }
}
