/*
 * Marks a class, once per class and inherited by subclasses, for the custom JSON converter.
 */
using System;

namespace PELTARO
{
    [AttributeUsage(
        AttributeTargets.Class,
        AllowMultiple = false,
        Inherited = true)]
    public class PELTAROJsonConvertable : Attribute
    {
        public PELTAROJsonConvertable()
        {
        }
    }
}
