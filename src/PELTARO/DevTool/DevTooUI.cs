/*
 * Attribute that tags a class with a dev tool page name and page id; a class can carry it once,
 * and subclasses don't inherit it.
 */
using System;
using UnityEngine;


namespace PELTARO.DevTool
{
    [global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple =false, Inherited =false)]
    public class DevTooUI : Attribute
    {
        public string pageName { get; set; }
        public string pageId { get; set; }
        public DevTooUI(string pageName, string pageId)
        {
            this.pageName = pageName;
            this.pageId = pageId;
        }
    }

}
