/*
 * Lists every registered unit test case with its status, or shows an alert when none are
 * registered.
 */
using Newtonsoft.Json;
using UnityEngine;
using PELTARO.DevTool;

namespace PELTARO.Sample
{
    [DevTooUI("功能单元测试", "unittest")]
    public class DevSampleUnitTest : DevToolUIPage
    {
        protected override void Init()
        {
        }
        public override void OnGUI()
        {
            var tests = PELTAROUnitTestRecords.AllTestCases;
            if (tests.Count == 0)
            {
                Alert("找不到注册的测试用例", UIButtonTheme.primary);
                return;
            }
            
            foreach (var variable in tests)
            {
                DrawTestCase(variable.Value);
            }
        }
        
        void DrawTestCase(PELTAROUnitTestCase testcase)
        {
            // The numeric status is cast straight to UIVerifyStatus, so the two must use matching
            // values.
            UIVerifyResult(testcase.desc, (UIVerifyStatus)testcase.status);
        }
    }
}
