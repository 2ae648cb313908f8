/*
 * Builds a developer panel whose pages are found by reflection in Init and drawn as a sidebar next
 * to a content area. The static helpers all act on the single mainUI instance that Init creates.
 * RefreshFrame wraps one OnGUI pass between beginFrame and endFrame to produce frame data, and
 * dispatch forwards incoming events to the same instance. IsUIDirty reports the selected page's
 * IsDirty flag, which OnGUI clears after each draw.
 */
using PELTARO.API;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PELTARO.DevTool
{
    public class DevToolUIMain : UIContext
    {
        static DevToolUIMain mainUI;

        static Dictionary<string, DevToolUIPage> s_pages = new Dictionary<string, DevToolUIPage>();
        static Dictionary<string, string> s_navItems = new Dictionary<string, string>();

        static Dictionary<string, System.Type> s_uiPageTypes = new Dictionary<string, System.Type>();

        // UI相关
        static Dictionary<string, DevToolUIMain> s_uiPages = new Dictionary<string, DevToolUIMain>();

        int m_count = 0;
        string m_pageId;
        DevToolUIPage m_page;

        public static void Init() {
            mainUI = new DevToolUIMain();
            // Each type with the DevTooUI attribute that casts to DevToolUIPage becomes a page
            // keyed by the attribute's pageId. pageId values must be unique, since Dictionary.Add
            // throws on a repeated key, and that includes a second Init call on these static maps.
            foreach (var item in ReflectionHelper.GetTypesByAttribute(typeof(DevTooUI), ReflectionHelper.AssemblyEngine)) {
                var instance = Activator.CreateInstance(item) as DevToolUIPage;
                if (instance != null) {
                    var attibuteInstance = ReflectionHelper.GetAttributeFirst<DevTooUI>(item);
                    instance.pageId = attibuteInstance.pageId;
                    instance.pageName = attibuteInstance.pageName;
                    s_pages.Add(instance.pageId, instance);
                    s_navItems.Add(instance.pageId, instance.pageName);
                }
            }
        }

        protected void OnGUI()
        {
            FlexBegin();
            FlexItemBegin();
            // The handler receives a page id: a known id selects that page and runs its CheckInit,
            // and an unknown id sets m_page to null so the content area stays empty.
            SidebarBegin("main", "PELTARODevTool", (page) => {
                if (s_pages.ContainsKey(page)) {
                    m_page = s_pages[page];
                    m_page.CheckInit();
                } else {
                    m_page = null;
                }
            });
            foreach (var item in s_navItems)
            {
                SidebarItem(item.Key, item.Value);
            }
            SidebarEnd();
            FlexItemEnd();
            FlexItemBegin(flex: 1);
            BeginGroup("3px");
            // Attatch runs on every pass before drawing, and IsDirty is reset afterwards, so
            // IsUIDirty only sees changes made after this draw.
            if (m_page != null) {
                m_page.Attatch(this);
                m_page.OnGUI();
                m_page.IsDirty = false;
            }
            EndGroup();
            FlexItemEnd();
            FlexEnd();
        }

        public static bool IsUIDirty()
        {
            // Needs Init to have run, because mainUI is null before then; GetAllActions uses ?.
            // and returns null in that case instead.
            if (mainUI.m_page == null) return false;
            return mainUI.m_page.IsDirty; 
        }

        public static List<UIActionData> GetAllActions() {
            return mainUI?.GetAllActionData();
        }

        public static UIFrameData RefreshFrame() {
            mainUI.beginFrame();
            mainUI.OnGUI();
            return mainUI.endFrame();
        }

        public static void dispatch(UIEventData evt) { 
            mainUI.dispatchEvent(evt);
        }
    }
}
