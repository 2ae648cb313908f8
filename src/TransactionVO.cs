/// <summary>
/// Purchase transaction record of transaction id, product id and receipt; the receipt defaults to
/// empty in the three-parameter constructor.
/// </summary>
public class TransactionVO
{
	public string m_transactionId;

	public string m_productId;

	public string m_receipt;

	public TransactionVO()
	{
	}

	public TransactionVO(string transactionId, string productId, string receipt = "")
	{
		m_transactionId = transactionId;
		m_productId = productId;
		m_receipt = receipt;
	}
}
