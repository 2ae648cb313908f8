/*
 * Declares marker attributes that carry no data, so only their presence on a program element can
 * be observed, for example through reflection; each AttributeUsage list limits where the compiler
 * accepts it.
 */
using System;
namespace Beebyte.Obfuscator
{
    /// <summary>
    /// Accepted only on methods, unlike the other attributes declared here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ObfuscateLiteralsAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
	public class ReplaceLiteralsWithNameAttribute : Attribute { }

	/// <summary>
	/// Skip and SkipRename accept the same targets, which add parameters to the list used by
	/// ReplaceLiteralsWithName.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	public class SkipAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	public class SkipRenameAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class DoNotFakeAttribute : Attribute { }
}
