/*
 * Finds the DataGrid row under a drag-and-drop pointer. DataGridGetRowIndex walks the rows by
 * index and fetches each row container through DataGridGetRowItem. It then tests each row with
 * DataGridMouseOnTargetRow, using the caller's position delegate to measure the pointer relative
 * to that row. The result is the first matching index, or -1 if no row matches.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PrisaTix
{
    static class Helper
    {
        /// <summary>
        /// Matches the shape of DragEventArgs.GetPosition, so that method can be passed in; the
        /// point is then measured relative to the element given.
        /// </summary>
        public delegate Point GetDragDropPosition(IInputElement inputElement);

        public static bool DataGridMouseOnTargetRow(Visual target, GetDragDropPosition position)
        {
            // The descendant bounds are in the row's own coordinates, the same space as the point
            // measured against the row, so no transform is needed.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point pointer = position((IInputElement)target);
            return bounds.Contains(pointer);
        }

        public static DataGridRow DataGridGetRowItem(DataGrid dataGrid, int index)
        {
            // Tabellen-Eintrag ermitteln
            if (dataGrid.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                // While containers are still being generated every index yields null, and
                // DataGridGetRowIndex then returns -1.
                return null;
            }
            // With row virtualization, rows that are not realized have no container, so this is
            // null for them.
            return dataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
        }

        public static int DataGridGetRowIndex(DataGrid dataGrid, GetDragDropPosition position)
        {
            int result = -1;

            // Ziel-Zeilen Index ermitteln
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                Visual dataGridItemVisual = Helper.DataGridGetRowItem(dataGrid, i);
                if (dataGridItemVisual != null && Helper.DataGridMouseOnTargetRow(dataGridItemVisual, position))
                {
                    result = i;
                    // The first row whose bounds contain the pointer wins.
                    break;
                }
            }

            return result;
        }
    }
}
