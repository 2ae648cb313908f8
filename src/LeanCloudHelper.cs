/*
 * Wraps LeanCloud storage calls: finding the first row whose fields equal given strings, writing
 * string fields to new or existing rows, marking a code row as used, and uploading bytes as a
 * file. The lookups return null when no row matches.
 */
using System;
using System.Linq;
using LeanCloud;
using UnityEngine;
using System.Threading.Tasks;
using System.Collections.Generic;

public class LeanCloudHelper
{
    public static void Init() {
        AVClient.Initialize("YOUR_APP_ID", "YOUR_APP_KEY", "https://game-api.example");
    }



    public static async Task<AVObject> Find(string tableName, string fieldName, string val) {
        var z =  new AVQuery<AVObject>(tableName).WhereEqualTo(fieldName, val);
        var list = (await z.FindAsync()).ToList();
        if (list.Count > 0) {
            return list[0];
        }
        return null;
    }



    /// <summary>
    /// Each condition adds another equality filter, so a row must satisfy all of them; an empty
    /// dictionary adds no filter at all.
    /// </summary>
    public static async Task<AVObject> Find(string tableName, Dictionary<string, string> conditions) {
        var z =  new AVQuery<AVObject>(tableName);
        foreach (var key in conditions.Keys) {
            z = z.WhereEqualTo(key, conditions[key]);
        }
        var list = (await z.FindAsync()).ToList();
        if (list.Count > 0) {
            return list[0];
        }

        return null;
    }



    /// <summary>
    /// Declared async void, so callers get no task and cannot wait for the save to finish.
    /// </summary>
    public static async void Update(AVObject item, Dictionary<string, string> values) {
        foreach (var key in values.Keys) {
            item[key] = values[key];
        }
        await item.SaveAsync();
    }



    public static async void Save(string tableName, Dictionary<string, string> values) {
        var obj = new AVObject(tableName);
        foreach (var key in values.Keys) {
            obj[key] = values[key];
        }
        await obj.SaveAsync();
    }



    /// <summary>
    /// 核销登记码
    /// </summary>
    public static async void MakeAsUsed(string tableName, string code, Action<bool> callback) {
        // Only the first row with this code is checked; the callback gets false when no row exists
        // or it is already used, and true only after the save completes.
        var list = (await new AVQuery<AVObject>(tableName).WhereEqualTo("code", code).FindAsync()).ToList();
        if (list.Count > 0) {
            var item = list[0];
            if (item.Get<bool>("used")) {
                callback?.Invoke(false);
            } else {
                item["used"] = true;
                await item.SaveAsync();
                callback?.Invoke(true);
            }
        } else {
            callback?.Invoke(false);
        }
    }



    public static async Task<AVFile> UploadFile(string name, byte[] data) {
        var file = new AVFile(name, data);
        await file.SaveAsync();
        return file;
    }


}
