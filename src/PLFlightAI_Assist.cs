/// <summary>
/// Supplies an assist ratio that is zero at every alert level.
/// </summary>
public class PLFlightAI_Assist : PLFlightAI_Attack
{
	protected float GetShouldAssistRatio()
	{
		if (base.MyShipInfo.AlertLevel > 1)
		{
			return 0f;
		}
		return 0f;
	}
}
