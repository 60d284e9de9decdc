namespace FA.Form.Control
{
    /// <summary>
    /// The program's detail grid. All behaviour comes from C1FlexGridBase (stubs/C1FlexGrid.cs):
    /// columns are defined with Cols.Clear()/Cols.Add(...), rows are edited through the grid's UI or
    /// AddNewRow/SetCellValue/DeleteRow.
    /// </summary>
    public class FAGrid : C1.Win.C1FlexGrid.C1FlexGridBase
    {
    }
}
