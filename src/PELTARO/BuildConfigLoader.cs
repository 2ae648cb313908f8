/*
 * Defines two attributes that attach build configuration file paths to classes: one takes only a
 * path, the other pairs a config name with a path. Both may be applied several times to one class
 * and are not inherited by subclasses.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class SDKBuildConfigAttribute : Attribute
    {
        public string ConfigPath;
        public SDKBuildConfigAttribute(string yamlPath)
        {
            ConfigPath = yamlPath;
        }
    }
    
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class CustomBuildConfigAttribute : Attribute
    {
        public string ConfigPath;
        public string ConfigName;

        public CustomBuildConfigAttribute(string configName, string yamlPath)
        {
            ConfigName = configName;
            ConfigPath = yamlPath;
        }
    }
}
