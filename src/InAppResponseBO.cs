/// <summary>
/// Public fields of an in-app result: gang, status, gold and cash.
/// </summary>
public class InAppResponseBO
{
	public long gangId;
	public string status;
	public int gold;
	public double CashInHand;

}
