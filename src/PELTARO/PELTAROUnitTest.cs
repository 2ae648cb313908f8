/*
 * Test helpers: an assertion that throws with both values on mismatch, and a test case record
 * holding a description, a status starting at Pending and a list of records.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PELTARO
{
    public static class PELTAROAssert
    {
        public static void Equals(Object a, Object b, string msg = null)
        {
            if (a == null && b == null)
            {
                return;
            }
            // Comparison uses a's own Equals, so a boxed int 1 against a boxed long 1 fails, and a
            // null left side with a non-null right side fails too.
            if (a == null || !a.Equals(b))
            {
                throw new Exception((msg == null ? "AssertFailed" : "AssertFailed: " + msg) + string.Format("\n left:{0} right:{1}", a, b));
            }
        }

        public static void ActionValue(string action, Object value)
        { }
        public static void ActionInvocation(string action, int count)
        { }
    }

    public class PELTAROUnitTestCase
    {
        public string desc;
        public PELTAROUnitTestStatus status = PELTAROUnitTestStatus.Pending;
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public List<(int, Object)> records;

        public PELTAROUnitTestCase(string desc)
        {
            this.desc = desc;
        }
    }
}
