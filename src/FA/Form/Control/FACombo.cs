/*
 * Wraps a WinForms ComboBox so forms can treat it as a keyed list. List loads FAList entries into
 * Items, and Value, select and ValueChanged all read or move the one selection through
 * SelectedIndex. Setting a selection is always a search by Value over a fresh copy of the entries,
 * so List must be filled before Value or select is set. The C1-style look properties are only
 * stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List;

namespace FA.Form.Control
{
    /// <summary>Row divider settings of an FACombo's list (kept, not drawn).</summary>
    public class FALineStyle
    {
        public Color Color { get; set; }
        public LineStyleEnum Style { get; set; }
    }

    /// <summary>
    /// A drop-down list of FAList entries. List sets the entries; Value is the selected entry's
    /// Value (null when none) and selects the entry whose Value matches; select is the selected entry.
    /// The list-look properties the designer sets are kept only.
    /// </summary>
    public class FACombo : ComboBox, ISupportInitialize
    {
        public FACombo()
        {
            // DropDownList stops free typing, so Text can only come from an entry.
            DropDownStyle = ComboBoxStyle.DropDownList;
            // Images and RowDivider are created here because their setters are private and the
            // designer only adds to them or sets their members.
            Images = new List<Image>();
            RowDivider = new FALineStyle();
        }

        public char AddItemSeparator { get; set; }
        public string Caption { get; set; }
        public string PropBag { get; set; }
        public int CaptionHeight { get; set; }
        public int ColumnCaptionHeight { get; set; }
        public int ColumnFooterHeight { get; set; }
        public int ContentHeight { get; set; }
        public int EditorHeight { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public Color DeadAreaBackColor { get; set; }
        public Color EditorBackColor { get; set; }
        public Color EditorForeColor { get; set; }
        public Color RowSubDividerColor { get; set; }
        public Font EditorFont { get; set; }
        public long MatchEntryTimeout { get; set; }
        public Cursor MouseCursor { get; set; }
        public string ItemsString { get; set; }
        public object OldValue { get; set; }
        public Style CaptionStyle { get; set; }
        public Style EvenRowStyle { get; set; }
        public Style FooterStyle { get; set; }
        public Style HeadingStyle { get; set; }
        public Style HighLightRowStyle { get; set; }
        public Style OddRowStyle { get; set; }
        public Style SelectedStyle { get; set; }
        public Style Style { get; set; }
        public List<Image> Images { get; private set; }
        public FALineStyle RowDivider { get; private set; }

        public FAList[] List
        {
            get
            {
                // A new copy of Items is made on every call. CopyTo needs every item to be an
                // FAList, which the setter keeps true.
                FAList[] list = new FAList[Items.Count];
                Items.CopyTo(list, 0);
                return list;
            }
            set
            {
                Items.Clear();
                if (value != null) Items.AddRange(value);
            }
        }

        public FAList select
        {
            get { return SelectedItem as FAList; }
            // Goes through Value, so the entry is found by its Value rather than by the instance
            // passed in. A null is looked up as an empty string.
            set { Value = value == null ? null : value.Value; }
        }

        public object Value
        {
            get { return select == null ? null : select.Value; }
            set
            {
                // The argument is turned into text first, so an int 1 is searched as "1".
                // FindIndex gives -1 when nothing matches, and index -1 clears the selection.
                string v = Convert.ToString(value);
                SelectedIndex = Array.FindIndex(List, item => item.Value == v);
            }
        }

        public event EventHandler ValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // Raised after the base call, so SelectedIndexChanged handlers have already run.
            if (ValueChanged != null) ValueChanged(this, e);
        }

        /// <summary>
        /// These do nothing; they exist so the designer's BeginInit/EndInit casts succeed.
        /// </summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
