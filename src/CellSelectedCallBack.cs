/// <summary>
/// Callback that receives the index of the selected cell.
/// </summary>
public delegate void CellSelectedCallBack(int selfIndex);
