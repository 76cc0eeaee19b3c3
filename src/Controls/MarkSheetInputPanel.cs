/*
 * A WinForms user control that lays out 18 numbered toggle-button checkboxes in two rows of nine,
 * beside a label and two buttons that check all or clear all. MaxNumber hides the boxes numbered
 * above it and MaxSelection caps how many may be checked; setting either one runs ResetMarks. A
 * user's click goes through Number_CheckedChanged, which undoes an over-limit check and otherwise
 * raises SelectionChanged. The programmatic setters detach that handler while they write, so they
 * raise nothing; SwapItems and both buttons raise the event once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Umashi.Controls
{
    public class MarkSheetInputPanel : UserControl
    {
        public delegate void SelectionChangedEventHandler();
        /// <summary>
        /// Carries no arguments, so listeners read the new state through GetSelectedItems.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private UnfocusButton buttonZen;
        private UnfocusButton buttonClear;

        private int _MaxNumber = 18;
        public int MaxNumber { get { return _MaxNumber; } set { _MaxNumber = value; ResetMarks(); } }

        private int _MaxSelection = 1;
        public int MaxSelection { get { return _MaxSelection; } set { _MaxSelection = value; ResetMarks(); } }

        public string Label { get { return label1.Text; } set { label1.Text = value; } }
        public Color LabelForeColor { get { return label1.ForeColor; } set { label1.ForeColor = value; } }
        public Color LabelBackColor { get { return label1.BackColor; } set { label1.BackColor = value; } }

        /// <summary>
        /// Filled once by the constructor in number order, so index i holds number i + 1.
        /// </summary>
        private List<CheckBox> Marks = new List<CheckBox>();

        public MarkSheetInputPanel()
        {
            InitializeComponent();

            var left = 0; var top = 0;
            // left grows by 40 for each box and resets after the ninth (i == 8) while top grows by
            // 40. Numbers 1–9 sit at y 4 and 10–18 at y 44, with x running from 37 to 357.
            for (int i = 0; i < 18; i++)
            {
                var cb = new UnfocusCheckBox();
                this.Controls.Add(cb);
                cb.Appearance = Appearance.Button;
                cb.TextAlign = ContentAlignment.MiddleCenter;
                cb.FlatStyle = FlatStyle.Flat;
                cb.FlatAppearance.CheckedBackColor = Color.Red;
                cb.ForeColor = Color.DarkOrange;
                cb.Font = new Font("Meiryo UI", 10, FontStyle.Bold);
                cb.Location = new Point(37 + left, 4 + top);
                cb.Size = new Size(36, 36);
                cb.Text = (i + 1).ToString();
                cb.CheckedChanged += new EventHandler(Number_CheckedChanged);
                Marks.Add(cb);

                left += 40;
                if (i == 8)
                {
                    left = 0;
                    top += 40;
                }
            }
        }

        /// <summary>
        /// Raised for both checking and unchecking, once per toggle that changes. A check beyond
        /// MaxSelection is taken back at once and raises nothing.
        /// </summary>
        private void Number_CheckedChanged(object sender, EventArgs e)
        {
            var c = sender as CheckBox;
            if (!c.Checked)
            {
                if (SelectionChanged != null) SelectionChanged();
                return;
            }
            // The count already includes c. With MaxSelection 1 and box 3 checked, checking box 5
            // gives a count of 2, so box 5 is unchecked with the handler detached, and nothing
            // fires.
            if (GetSelectedItems().Count() > MaxSelection)
            {
                c.CheckedChanged -= Number_CheckedChanged;
                c.Checked = false;
                c.CheckedChanged += Number_CheckedChanged;
                return;
            }

            if (SelectionChanged != null) SelectionChanged();
        }

        private void ResetMarks()
        {
            var check = 0;
            // check counts in number order. With MaxSelection 2 and boxes 3, 5 and 7 checked, box
            // 7 brings the count to 3 and is cleared, so the lowest numbers are kept. These
            // unchecks run with the handler attached, so each one raises SelectionChanged.
            for (int i = 0; i < 18; i++)
            {
                Marks[i].Visible = i < MaxNumber;
                if (i >= MaxNumber) Marks[i].Checked = false;
                check += Marks[i].Checked ? 1 : 0;
                if (check > MaxSelection) Marks[i].Checked = false;
            }
        }

        /// <summary>
        /// Applies the limits again once the control loads, after any designer-set properties.
        /// </summary>
        private void MarkSheetInputPanel_Load(object sender, EventArgs e)
        {
            ResetMarks();
        }

        /// <summary>
        /// 選択されている馬番を返します。
        /// </summary>
        public IEnumerable<int> GetSelectedItems()
        {
            // Lazy, and yields in ascending order. Hidden boxes are skipped, and the loop needs
            // MaxNumber to be no more than 18.
            for (int i = 0; i < MaxNumber; i++)
            {
                if (Marks[i].Checked) yield return i + 1;
            }
        }

        /// <summary>
        /// Values outside 1..MaxNumber are ignored, and MaxSelection is not applied. Array.IndexOf
        /// throws on a null array.
        /// </summary>
        public void SetSelectedItems(int[] Umabans)
        {
            for (int i = 0; i < MaxNumber; i++)
            {
                Marks[i].CheckedChanged -= Number_CheckedChanged;
                Marks[i].Checked = Array.IndexOf(Umabans, i + 1) >= 0;
                Marks[i].CheckedChanged += Number_CheckedChanged;
            }
        }

        public void SetSelectedItems(int Umaban)
        {
            SetSelectedItems(new int[] { Umaban });
        }

        /// <summary>
        /// An empty array unchecks every visible box.
        /// </summary>
        public void SetSelectedItems()
        {
            SetSelectedItems(new int[] { });
        }

        public void SwapItems(MarkSheetInputPanel other)
        {
            // Snapshots the other panel's selection before it is overwritten.
            var f = other.GetSelectedItems().ToArray();
            other.SetSelectedItems(this.GetSelectedItems().ToArray());
            this.SetSelectedItems(f);
            // Only this panel raises SelectionChanged; the other panel stays silent.
            if (SelectionChanged != null) SelectionChanged();
        }

        private void buttonZen_Click(object sender, EventArgs e)
        {
            // Checks all 18 boxes, hidden ones included, with the handler detached, so
            // MaxSelection is not applied here.
            foreach (var mark in Marks)
            {
                mark.CheckedChanged -= Number_CheckedChanged;
                mark.Checked = true;
                mark.CheckedChanged += Number_CheckedChanged;
            }
            if (SelectionChanged != null) SelectionChanged();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            foreach (var mark in Marks)
            {
                mark.CheckedChanged -= Number_CheckedChanged;
                mark.Checked = false;
                mark.CheckedChanged += Number_CheckedChanged;
            }
            if (SelectionChanged != null) SelectionChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label fills the left edge, and the "全" and "C" buttons stack at x 399, right of the
        /// grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.buttonZen = new UnfocusButton();
            this.buttonClear = new UnfocusButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = Color.RoyalBlue;
            this.label1.Font = new Font("Meiryo UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(28, 76);
            this.label1.TabIndex = 1;
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buttonZen
            // 
            this.buttonZen.Location = new Point(399, 3);
            this.buttonZen.Margin = new Padding(3, 3, 3, 0);
            this.buttonZen.Name = "buttonZen";
            this.buttonZen.Size = new Size(23, 23);
            this.buttonZen.TabIndex = 2;
            this.buttonZen.Text = "全";
            this.buttonZen.UseVisualStyleBackColor = true;
            this.buttonZen.Click += new EventHandler(this.buttonZen_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new Point(399, 26);
            this.buttonClear.Margin = new Padding(0);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new Size(23, 23);
            this.buttonClear.TabIndex = 3;
            this.buttonClear.Text = "C";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new EventHandler(this.buttonClear_Click);
            // 
            // MarkSheetInputPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonZen);
            this.Controls.Add(this.label1);
            this.Name = "MarkSheetInputPanel";
            this.Size = new Size(424, 83);
            this.Load += new EventHandler(this.MarkSheetInputPanel_Load);
            this.ResumeLayout(false);
        }
    }
}
