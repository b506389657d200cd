/*
 * Chainable helpers that configure DataGridView columns picked by name; each returns the same grid
 * so calls can be strung together. Every named column must already exist in the grid.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace PaymentConversionTool.Common.Extension
{
    public static class DgvExtensions
    {
        /// <summary>
        /// Sets visibility on the column matching each public property of T, so the grid's columns
        /// must be named after T's properties.
        /// </summary>
        public static DataGridView SetAllVisible<T>(this DataGridView dgv, bool visible, bool isIdReadOnly = true)
        {
            var properties = typeof(T).GetProperties();
            foreach (var item in properties)
            {
                if (isIdReadOnly)
                {
                    // The match ignores case, so a property named ID or id also counts; when
                    // isIdReadOnly is false the Id column's ReadOnly setting is left as it was.
                    if (item.Name.Equals("Id", StringComparison.OrdinalIgnoreCase))
                    {
                        dgv.Columns[item.Name].ReadOnly = isIdReadOnly;
                    }
                }
                dgv.Columns[item.Name].Visible = visible;
            }
            return dgv;
        }

        public static DataGridView SetVisible(this DataGridView dgv, string colName, bool visible)
        {
            dgv.Columns[colName].Visible = visible;
            return dgv;
        }

        public static DataGridView SetReadOnly(this DataGridView dgv, string colName, bool readOnly)
        {

            dgv.Columns[colName].ReadOnly = readOnly;
            return dgv;
        }

        public static DataGridView SetHeaderText(this DataGridView dgv, string colName, string headerText)
        {

            dgv.Columns[colName].HeaderText = headerText;
            return dgv;
        }

        public static DataGridView SetAutosizeColumn(this DataGridView dgv, string colName)
        {

            dgv.Columns[colName].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            return dgv;
        }

        public static DataGridView SetWidth(this DataGridView dgv, string colName, int width)
        {

            dgv.Columns[colName].Width = width;
            return dgv;
        }

        public static DataGridView SetAmountFormat(this DataGridView dgv, string colName)
        {

            // N2 shows two decimals with group separators, e.g. 1234.5 as 1,234.50 in a culture
            // that groups with commas; right alignment lines amounts up.
            dgv.Columns[colName].DefaultCellStyle.Format = "N2";
            dgv.Columns[colName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            return dgv;
        }

        public static DataGridView SetAlignment(this DataGridView dgv, string colName, DataGridViewContentAlignment alignment)
        {
            dgv.Columns[colName].DefaultCellStyle.Alignment = alignment;

            return dgv;
        }

        public static DataGridView SetDisplayIndex(this DataGridView dgv, string colName, int order)
        {

            // DisplayIndex changes only the position shown on screen, not the column's index in
            // the collection.
            dgv.Columns[colName].DisplayIndex = order;
            return dgv;
        }

    }
}
