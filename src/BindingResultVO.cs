/// <summary>
/// Result of an account binding: success flag, account id, error code and detail. The parameterless
/// form reports success with empty id and code, and the two-argument form sets an empty code. Every
/// form except the four-argument one leaves m_detail null.
/// </summary>
public class BindingResultVO
{
	public bool m_success;

	public string m_accountId;

	public string m_errorCode;

	public string m_detail;

	public BindingResultVO()
	{
		m_success = true;
		m_accountId = "";
		m_errorCode = "";
	}

	public BindingResultVO(bool success, string accountId)
	{
		m_success = success;
		m_accountId = accountId;
		m_errorCode = "";
	}

	public BindingResultVO(bool success, string accountId, string errorCode)
	{
		m_success = success;
		m_accountId = accountId;
		m_errorCode = errorCode;
	}

	public BindingResultVO(bool success, string accountId, string errorCode, string detail)
	{
		m_success = success;
		m_accountId = accountId;
		m_errorCode = errorCode;
		m_detail = detail;
	}
}
