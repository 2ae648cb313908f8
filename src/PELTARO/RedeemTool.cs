namespace PELTARO
{
    /// <summary>
    /// 兑换工具
    /// </summary>
	public class RedeemTool : SingletonMonoBehaviourClass<RedeemTool>
	{
		/// <summary>
		/// 错误-兑换码无效
		/// </summary>
		public const string ERR_INVALID_CODE = "error: invalid code";
		/// <summary>
		/// 错误-表名无效
		/// </summary>
		public const string ERR_INVALID_TABLE_NAME ="error: invalid tableName";

		/// <summary>
		/// 错误-callback为空
		/// </summary>
		public const string ERR_CALLBACK_NONE ="error: callback can not be null";
		/// <summary>
		/// 错误-未找到兑换码
		/// </summary>
		public const string ERR_CODE_NOT_FOUND ="error: code notfound";
	}
}
