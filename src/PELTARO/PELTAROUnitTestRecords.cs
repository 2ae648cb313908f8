/*
 * Keeps a process-wide map from action name to test case and raises an event each time an action's
 * status is set.
 */
using System.Collections.Generic;
namespace PELTARO
{
    public static class PELTAROUnitTestRecords
    {
        public delegate void DelOnUnitTestStatusUpdate(string action, PELTAROUnitTestStatus status);

        private static Dictionary<string, PELTAROUnitTestCase> s_testCases = new Dictionary<string, PELTAROUnitTestCase>();

        /// <summary>
        /// Starts with an empty handler so the event can be raised with no subscribers.
        /// </summary>
        public static event DelOnUnitTestStatusUpdate EventOnUnitTestStatusUpdate = (a, b) => { };

        public static void Reset()
        {
            s_testCases.Clear();
        }

        public static Dictionary<string, PELTAROUnitTestCase> AllTestCases { get { return s_testCases; } }

        public static void UnitTestRegister(string action, string desc)
        {
            // A repeated registration keeps the first description.
            if (!s_testCases.ContainsKey(action))
            {
                s_testCases.Add(action, new PELTAROUnitTestCase(desc));
            }
        }

        public static void EmitAction(string action, PELTAROUnitTestStatus status)
        {
            if (!s_testCases.ContainsKey(action))
            {
                // An action emitted before registration is added with its own name as the
                // description.
                s_testCases.Add(action, new PELTAROUnitTestCase(action));
            }
            s_testCases[action].status = status;
            EventOnUnitTestStatusUpdate(action, status);
        }
    }
}
