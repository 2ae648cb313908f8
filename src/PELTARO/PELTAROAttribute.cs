/*
 * Defines an abstract base attribute that hashes by object identity, plus a marker attribute
 * derived from it that can only be applied to methods.
 */
using System;
using System.Runtime.CompilerServices;

namespace PELTARO
{
    public abstract class PELTAROAttribute : Attribute
    {
        public override int GetHashCode()
        {
            // Uses the reference-based hash in place of Attribute's field-based hash, so two
            // instances with equal fields can hash differently.
            return RuntimeHelpers.GetHashCode(this);
        }
    }
	
	/// <summary>
	/// 标记一个方法为UnityJava或者UnityOC可调用的原生中转方法
	/// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PELTARONativeCallback : PELTAROAttribute
    {
    }
}
