/// <summary>
/// A paragraph sub-item that quotes the given text between grey incoming-transmission and
/// end-transmission markers.
/// </summary>
public class PLBottomRightMenuSubItemParagraphTransmission : PLBottomRightMenuSubItemParagraph
{
	public PLBottomRightMenuSubItemParagraphTransmission(string inText)
	{
		this.Text = inText;
		this.PreText = "<color=#444444>// INCOMING TRANSMISSION</color>\n\n\"";
		this.PostText = "\"\n\n<color=#444444>// END TRANSMISSION</color>";
	}
}
