using System.Collections;
using PELTARO;
using PELTARO.API;
using UnityEngine;

namespace PELTARO{
    /**
    * @brief User基本資料(登入時取得)
    * 
    * ### 登入SDK取得的User基本資料 ###
    * - string userid; 用於查詢UserToken的id
    * - string token; User登入的token(更新當前系統的Token)
    * - string username; 登入的時候可能會取得的名稱
    * - string email; 登入的時候可能會取得的email
    * - Hashtable extra; 其餘額外登入可能取得的資料
    */
	public class PELTAROLoginUserData
	{
		public string userid;
		public string token;
		public string username;
		public string email;

		/// <summary>
		/// May be null or hold keys that differ between login SDKs.
		/// </summary>
		public Hashtable extra;
	}
}
