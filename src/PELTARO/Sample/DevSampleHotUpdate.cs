/*
 * A developer-tool page for hot updates. It initializes HotUpdateManager, lets the user type a
 * tag, queries update info for that tag when the button is pressed, and draws the latest result.
 */
using UnityEngine;
using PELTARO;
using PELTARO.DevTool;



namespace PELTARO.Sample
{
    [PELTARO.DevTool.DevTooUI("热更新", "hotupdate")]
    public class DevSampleHotUpdate : PELTARO.DevTool.DevToolUIPage
    {
        string tag;
        APIResult<QueryUpdateResult> queryResult;

        protected override void Init()
        {

            PELTARO.HotUpdateManager.instance.InitSDK(null, null);
        }

        public override void OnGUI()
        {
            Input("Tag", tag, v =>
            {
                tag = v;
            });
            Button("拉取热更信息", () =>
            {
                PELTARO.HotUpdateManager.instance.QueryUpdate((result) =>
                {
                    queryResult = result;
                    // The result arrives in a callback, so it is stored and the page flagged
                    // dirty; DrawUIResult shows it on later OnGUI passes.
                    IsDirty = true;
                }, tag);
            });
            
            

            DrawUIResult(queryResult, tag);
        }
    }

}
