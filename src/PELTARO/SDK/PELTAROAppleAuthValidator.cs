/*
 * Invokes onResult each time the application regains focus; losing focus triggers nothing.
 */
using System;

namespace PELTARO.SDK
{
	public class PELTAROAppleAuthValidator : SingletonMonoBehaviourClass<PELTAROAppleAuthValidator>
	{
		public Action onResult;

		public void Init()
		{
		}

		public void OnApplicationFocus(bool focus)
		{
			if (focus)
			{
				onResult?.Invoke();
			}
		}
	}
}
