/// <summary>
/// Called after a left/right selector changes its index; the new index is read from the selector.
/// </summary>
public delegate void OnIndexUpdatedDel();
