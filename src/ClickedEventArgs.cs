/// <summary>
/// Value-type event data with four public fields, plus a matching (object, ClickedEventArgs)
/// handler delegate.
/// </summary>
public struct ClickedEventArgs
{
    public uint controllerIndex;
    public uint flags;
    public float padX;
    public float padY;
}

public delegate void ClickedEventHandler(object sender, ClickedEventArgs e);
