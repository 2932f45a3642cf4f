/// <summary>
/// A void delegate type with no parameters, so any no-argument void method fits.
/// </summary>
public delegate void ButtonClick();
