/*
 * Marks any code element with a file path string, which callers read back through GetFilePath.
 */
using System;
using UnityEngine;

namespace PELTARO
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class CISIODescriptionAttribute : System.Attribute
    {
        private string _filePath = null;
        public CISIODescriptionAttribute(string filePath) { _filePath = filePath; }
        public string GetFilePath() { return _filePath; }
    }
}
