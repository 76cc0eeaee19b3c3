/*
 * Drives a mark-sheet panel through its public members and, via Jv, its private buttons and marks.
 * It checks that lowering MaxSelection or MaxNumber drops selections from the end, that the
 * set-all and clear buttons each raise SelectionChanged once, that a swap exchanges two panels'
 * selections, and that a mark click beyond the limit is undone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Umashi.Controls;
using Xunit;

namespace Umashi.Tests
{
    public class MarkSheetTests
    {
        /// <summary>
        /// Raises OnClick on the button held in the named field of the panel.
        /// </summary>
        static void Click(Control panel, string button)
        {
            Jv.Call(Jv.Field<UnfocusButton>(panel, button), "OnClick", EventArgs.Empty);
        }

        [Fact]
        public void MarksKeepTheFirstSelectionsAndButtonsSetClearAndSwap()
        {
            using (var form = new Form())
            {
                var a = new MarkSheetInputPanel { MaxSelection = 18 };
                // b is never put on the form, so the form does not dispose it and the test
                // disposes it by hand at the end.
                var b = new MarkSheetInputPanel();
                form.Controls.Add(a);
                form.Show();
                var marks = Jv.Field<List<CheckBox>>(a, "Marks");

                // Four picks against a limit of 2 keep the first two, 1 and 4.
                a.SetSelectedItems(new[] { 1, 4, 7, 12 });
                a.MaxSelection = 2;
                Assert.Equal(new[] { 1, 4 }, a.GetSelectedItems());

                a.MaxSelection = 18;
                a.SetSelectedItems(new[] { 3, 12 });
                // Mark numbers are index plus one, so number 12 leaves the selection and its mark
                // at index 11 is hidden and unchecked, while mark 10 at index 9 stays.
                a.MaxNumber = 10;
                Assert.Equal(new[] { 3 }, a.GetSelectedItems());
                Assert.False(marks[11].Visible);
                Assert.False(marks[11].Checked);
                Assert.True(marks[9].Visible);

                int changed = 0;
                a.SelectionChanged += () => changed++;
                // buttonZen selects every number up to MaxNumber, here 1 to 10, in one event.
                Click(a, "buttonZen");
                Assert.Equal(1, changed);
                Assert.Equal(Enumerable.Range(1, 10), a.GetSelectedItems());
                Click(a, "buttonClear");
                Assert.Equal(2, changed);
                Assert.Empty(a.GetSelectedItems());

                // These two SetSelectedItems calls leave changed at 2, so the swap alone takes it
                // to 3.
                a.SetSelectedItems(5);
                b.SetSelectedItems(new[] { 2, 9 });
                a.SwapItems(b);
                Assert.Equal(new[] { 2, 9 }, a.GetSelectedItems());
                Assert.Equal(new[] { 5 }, b.GetSelectedItems());
                Assert.Equal(3, changed);

                // A click past MaxSelection is taken back.
                a.SetSelectedItems();
                a.MaxSelection = 1;
                // With a limit of 1, clicking mark 2 counts as one change, and clicking mark 5 is
                // undone without one, so changed ends at 4.
                Jv.Call(marks[1], "OnClick", EventArgs.Empty);
                Jv.Call(marks[4], "OnClick", EventArgs.Empty);
                Assert.Equal(new[] { 2 }, a.GetSelectedItems());
                Assert.Equal(4, changed);
                b.Dispose();
            }
        }
    }
}
