/// <summary>
/// Hail dialogue choices that share one OnSelect(authority, local) delegate and a GetText label.
/// The subclasses differ in how they fill OnSelect: passing the given delegate through, binding an
/// integer to it, or binding a LineData. IsAvailable decides whether the owning hail target lists
/// the choice.
/// </summary>
public class PLHailChoice
{
    public PLHailChoiceDelegate OnSelect;
    public bool IsAvailable = true;

    public virtual string GetText()
    {
        return string.Empty;
    }
    
}

public class PLHailChoice_SimpleCustomData : PLHailChoice
{
    public string LeftText;
    private PLHailChoiceDelegateData DataDelegate;
    private int Data;

    public PLHailChoice_SimpleCustomData(string inText, PLHailChoiceDelegateData inDataDelegate, int inData) : base()
    {
        LeftText = inText;
        // OnSelect points at a private wrapper that adds the stored integer, so callers invoke
        // every choice the same way.
        OnSelect = OnSelectWithData;
        DataDelegate = inDataDelegate;
        Data = inData;
    }

    void OnSelectWithData(bool authority, bool local)
    {
        DataDelegate.Invoke(Data, authority, local);
    }

    public override string GetText()
    {
        return LeftText;
    }

    public int GetData()
    {
        return Data;
    }
}

public class PLHailChoice_LineData : PLHailChoice
{
    public LineData LineData;
    public PLHailChoiceDelegateLineData LineDataDelegate;
    public PLHailChoice_LineData(LineData inLineData, PLHailChoiceDelegateLineData inOnSelectDelegate) : base()
    {
        LineData = inLineData;
        LineDataDelegate = inOnSelectDelegate;
        OnSelect = OnSelectLineData;
    }
    void OnSelectLineData(bool authority, bool local)
    {
        // The stored LineData is passed to the delegate along with the authority and local flags.
        LineDataDelegate.Invoke(LineData, authority, local);
    }
    public override string GetText()
    {
        // The label is the first text option, so LineData needs at least one entry.
        return LineData.TextOptions[0];
    }

}

public class PLHailChoice_SimpleCustom : PLHailChoice
{
    public string LeftText;
    public PLHailChoice_SimpleCustom(string inText, PLHailChoiceDelegate inOnSelectDelegate) : base()
    {
        LeftText = inText;
        OnSelect = inOnSelectDelegate;
    }
    public override string GetText()
    {
        return LeftText;
    }
}
