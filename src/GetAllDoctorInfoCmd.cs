/*
 * Fills DoctorProxy's full doctor list once. When it is null or empty, it loads the doctor group
 * file of each recruit type in RECRUIT_TYPE order, appends the special doctors file last and
 * stores the result. A non-empty list is left as it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetAllDoctorInfoCmd : PureMVC.Patterns.SimpleCommand
{

	public override void Execute (PureMVC.Interfaces.INotification notification)
	{
		DoctorProxy doctorProxy = Facade.RetrieveProxy (DoctorProxy.NAME) as DoctorProxy;
		if (doctorProxy.ALL_HIRED_UNHIRED_DOCTORS == null ||
			doctorProxy.ALL_HIRED_UNHIRED_DOCTORS.Count == 0) 
		{
			RecruitProxy recruitProxy = Facade.RetrieveProxy (RecruitProxy.NAME) as RecruitProxy;

			GameDataProxy gameDataProxy = Facade.RetrieveProxy (GameDataProxy.NAME) as GameDataProxy;

			List<DoctorVO> allDoctors = new List<DoctorVO> ();
			for (int i = 0; i < recruitProxy.RECRUIT_TYPE.Count; i++) 
			{
				HireTypeVO _rt = recruitProxy.RECRUIT_TYPE [i];
				string _groupFilePath = _rt.m_doctorGroup;

				// Each path is Settings/ plus the group name, and each file must deserialize to a
				// List<DoctorVO> before AddRange can use it.
				List<DoctorVO> _ds = gameDataProxy.LoadSettingFile ("Settings/" + _groupFilePath, typeof(List<DoctorVO>)) as List<DoctorVO>;

				allDoctors.AddRange (_ds);
			}

			List<DoctorVO> allSpecialDoctors = gameDataProxy.LoadSettingFile ("Settings/DefaultDoctors_Sprcial", typeof(List<DoctorVO>)) as List<DoctorVO>;
			allDoctors.AddRange (allSpecialDoctors);

			doctorProxy.ALL_HIRED_UNHIRED_DOCTORS = allDoctors;
		}

	}
}
