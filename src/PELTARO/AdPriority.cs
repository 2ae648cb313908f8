/*
 * Holds ordered priority groups for video, interstitial and wall providers and picks one provider
 * per request by weighted random choice. Each group maps a provider to an integer weight, and
 * earlier groups are tried first. The constructor and the profile overload of ResetOrder load one
 * group straight from a mediation profile, while the dictionary overload builds one group per
 * entry of a parsed order table. The GetPrime methods keep the group entries that are in the
 * caller's available map with a nonzero weight and hand the first nonempty group to GetAdProvider,
 * falling back to a uniform random pick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PELTARO
{
    public class AdPriority
    {
        /// <summary>
        /// One list entry per priority group in priority order; within a group the int is a
        /// relative weight, and a weight of 0 excludes the provider from weighted selection.
        /// </summary>
        private List<Dictionary<M_VideoProvider, int>> mVideoPriorityList;
        private List<Dictionary<M_InterstitialProvider, int>> mInterstitialPriorityList;
        private List<Dictionary<M_WallProvider, int>> mWallPriorityList;

        /// <summary>
        /// These are replaced with new list objects on every ResetOrder, so a reference taken
        /// earlier keeps the old contents.
        /// </summary>
        public List<M_VideoProvider> ActiveVideoProvider { get; private set; }
        public List<M_InterstitialProvider> ActiveInsterstitialProvider { get; private set; }
        public List<M_WallProvider> ActiveWallProvider { get; private set; }

        public AdPriority(M_MediationProfile profile)
        {
            mVideoPriorityList = new List<Dictionary<M_VideoProvider, int>>();
            mInterstitialPriorityList = new List<Dictionary<M_InterstitialProvider, int>>();
            mWallPriorityList = new List<Dictionary<M_WallProvider, int>>();


            // The profile's dictionaries are added by reference as the single group, so later
            // changes to those dictionaries show up in selection.
            mVideoPriorityList.Add(profile.VideoProviders);
            mInterstitialPriorityList.Add(profile.InterstitialProviders);
            mWallPriorityList.Add(profile.WallProviders);

            ActiveVideoProvider = new List<M_VideoProvider>(profile.VideoProviders.Keys);
            ActiveInsterstitialProvider = new List<M_InterstitialProvider>(profile.InterstitialProviders.Keys);
            ActiveWallProvider = new List<M_WallProvider>(profile.WallProviders.Keys);

            // A zero weight removes the provider from the active list, although it stays in the
            // group where the GetPrime filter skips it.
            foreach (var pair in profile.VideoProviders)
            {
                if (pair.Value == 0)
                {
                    ActiveVideoProvider.Remove(pair.Key);
                }
            }

            foreach (var pair in profile.InterstitialProviders)
            {
                if (pair.Value == 0)
                {
                    ActiveInsterstitialProvider.Remove(pair.Key);
                }
            }

            foreach (var pair in profile.WallProviders)
            {
                if (pair.Value == 0)
                {
                    ActiveWallProvider.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// 从配置表中重新获取到一套优先级顺序。
        /// </summary>
        public bool ResetOrder(M_MediationProfile profile)
        {
            // On null, the current order is left untouched and false is returned.
            if (profile == null)
            {
                AdManager.Log("reorder error:profile null");
                return false;
            }
            // Same loading as the constructor, replacing every earlier group.
            mVideoPriorityList.Clear();
            mInterstitialPriorityList.Clear();
            mWallPriorityList.Clear();

            mVideoPriorityList.Add(profile.VideoProviders);
            mInterstitialPriorityList.Add(profile.InterstitialProviders);
            mWallPriorityList.Add(profile.WallProviders);

            ActiveVideoProvider = new List<M_VideoProvider>(profile.VideoProviders.Keys);
            ActiveInsterstitialProvider = new List<M_InterstitialProvider>(profile.InterstitialProviders.Keys);
            ActiveWallProvider = new List<M_WallProvider>(profile.WallProviders.Keys);

            foreach (var pair in profile.VideoProviders)
            {
                if (pair.Value == 0)
                {
                    ActiveVideoProvider.Remove(pair.Key);
                }
            }

            foreach (var pair in profile.InterstitialProviders)
            {
                if (pair.Value == 0)
                {
                    ActiveInsterstitialProvider.Remove(pair.Key);
                }
            }

            foreach (var pair in profile.WallProviders)
            {
                if (pair.Value == 0)
                {
                    ActiveWallProvider.Remove(pair.Key);
                }
            }
            return true;
        }

        /// <summary>
        /// 从配置Json中重新获取到原套优先级顺序。
        /// 新的配置中，没有显式出现的广告，等同于废弃掉！
        /// </summary>
        public bool ResetOrder(Dictionary<string, List<Dictionary<string, int>>> orderdic)
        {
            // On null, nothing is cleared and false is returned; otherwise every type is rebuilt
            // from the "Interstitial", "Video" and "Wall" keys, each a list of groups mapping
            // provider enum names to weights.
            if (orderdic == null)
            {
                AdManager.Log("reorder error:orderdic null");
                return false;
            }
            if (mInterstitialPriorityList == null)
            {
                mInterstitialPriorityList = new List<Dictionary<M_InterstitialProvider, int>>();
            }
            if (mVideoPriorityList == null)
            {
                mVideoPriorityList = new List<Dictionary<M_VideoProvider, int>>();
            }
            if (mWallPriorityList == null)
            {
                mWallPriorityList = new List<Dictionary<M_WallProvider, int>>();
            }
            mInterstitialPriorityList.Clear();
            mVideoPriorityList.Clear();
            mWallPriorityList.Clear();

            List<Dictionary<string, int>> intersitialDataList;
            // TryGetValue leaves the list null when a key is absent; that type then ends with no
            // groups, so its GetPrime call goes straight to the random fallback.
            orderdic.TryGetValue("Interstitial", out intersitialDataList);

            List<Dictionary<string, int>> videoDataList;
            orderdic.TryGetValue("Video", out videoDataList);

            List<Dictionary<string, int>> wallDataList;
            orderdic.TryGetValue("Wall", out wallDataList);

            // The active lists start empty and are filled only from names in the table, so a
            // provider left out of the new order stops being active.
            ActiveInsterstitialProvider = new List<M_InterstitialProvider>();
            ActiveVideoProvider = new List<M_VideoProvider>();
            ActiveWallProvider = new List<M_WallProvider>();

            


            if (intersitialDataList != null)
            {
                foreach (var sigleV1GroupData in intersitialDataList)
                {
                    Dictionary<M_InterstitialProvider, int> dic = new Dictionary<M_InterstitialProvider, int>();
                    foreach (var singleV2GroupData in sigleV1GroupData)
                    {
                        // Enum.IsDefined with a string matches names case-sensitively, so a name
                        // in other casing is logged and skipped even though the Enum.Parse below
                        // ignores case.
                        if (!Enum.IsDefined(typeof(M_InterstitialProvider), singleV2GroupData.Key))
                        {
                            AdManager.Log("can't parse interstitial orderType:" + singleV2GroupData.Key);
                            continue;
                        }


                        object enumResult = Enum.Parse(typeof(M_InterstitialProvider), singleV2GroupData.Key, true);
                        // Interstitial entries with weight 0 are left out of the group and never
                        // become active; the video and wall loops below keep zero-weight entries
                        // and list them as active.
                        if (singleV2GroupData.Value == 0)
                        {
                            continue;
                        }
                        M_InterstitialProvider interstitialProvider = (M_InterstitialProvider)enumResult;
                        dic.Add(interstitialProvider, singleV2GroupData.Value);

                        // A provider may appear in several groups but is listed as active only
                        // once.
                        if (!ActiveInsterstitialProvider.Contains(interstitialProvider))
                        {
                            ActiveInsterstitialProvider.Add(interstitialProvider);
                        }
                    }
                    // A group with no usable names is still added as an empty dictionary, and the
                    // GetPrime methods pass over it.
                    mInterstitialPriorityList.Add(dic);
                }
            }
            else
            {
                AdManager.Log("reorder warning:interstitial data null!");
            }


            if (videoDataList != null)
            {
                foreach (var singleV1GroupData in videoDataList)
                {
                    Dictionary<M_VideoProvider, int> dic = new Dictionary<M_VideoProvider, int>();
                    foreach (var singleV2GroupData in singleV1GroupData)
                    {

                        if (!Enum.IsDefined(typeof(M_VideoProvider), singleV2GroupData.Key))
                        {
                            AdManager.Log("can't parse video orderType:" + singleV2GroupData.Key);
                            continue;
                        }
                        M_VideoProvider videoProvider = (M_VideoProvider)Enum.Parse(typeof(M_VideoProvider), singleV2GroupData.Key, true);
                        // Zero weights are kept here and make the provider active, but
                        // GetPrimeAvaiableVideoProvider still skips them when choosing.
                        dic.Add(videoProvider, singleV2GroupData.Value);
                        if (!ActiveVideoProvider.Contains(videoProvider))
                        {
                            ActiveVideoProvider.Add(videoProvider);
                        }
                    }
                    mVideoPriorityList.Add(dic);
                }
            }
            else
            {
                AdManager.Log("reorder warning:video data null!");
            }

            if (wallDataList != null)
            {
                foreach (var singleV1GroupData in wallDataList)
                {
                    Dictionary<M_WallProvider, int> dic = new Dictionary<M_WallProvider, int>();
                    foreach (var singleV2GroupData in singleV1GroupData)
                    {
                        if (!Enum.IsDefined(typeof(M_WallProvider), singleV2GroupData.Key))
                        {
                            AdManager.Log("can't parse wall orderType:" + singleV2GroupData.Key);
                            continue;
                        }
                        M_WallProvider wallProvider = (M_WallProvider)Enum.Parse(typeof(M_WallProvider), singleV2GroupData.Key, true);
                        dic.Add(wallProvider, singleV2GroupData.Value);
                        if (!ActiveWallProvider.Contains(wallProvider))
                        {
                            ActiveWallProvider.Add(wallProvider);
                        }
                    }
                    mWallPriorityList.Add(dic);
                }
            }
            else
            {
                AdManager.Log("reorder warning:wall data null!");
            }
            return true;
        }
        public bool ResetOrder(string jsonStr)
        {
            return true;
        }



        /// <summary>
        /// Walks the groups in priority order; the first group with at least one available,
        /// nonzero-weighted provider wins and GetAdProvider draws among those. Example: groups
        /// [{A:0, B:5}] and [{C:1}] with only A and C available; the first group yields nothing, so
        /// C is returned from the second.
        /// </summary>
        public AdProviderVideo GetPrimeAvaiableVideoProvider(Dictionary<M_VideoProvider, AdProviderVideo> availableProvider)
        {
            // This one dictionary is reused for every group and cleared at the start of each pass,
            // so entries from a skipped group never carry over.
            Dictionary<AdProviderBase, int> activeProviderList = new Dictionary<AdProviderBase, int>();
            foreach (var group in mVideoPriorityList)
            {
                activeProviderList.Clear();
                foreach (var single in group)
                {
                    // Only providers present in the caller's map count, and a weight of 0 excludes
                    // one.
                    if (availableProvider.ContainsKey(single.Key) && single.Value != 0)
                    {
                        activeProviderList.Add(availableProvider[single.Key], single.Value);
                    }
                }

                if (activeProviderList.Count != 0)
                {
                    return (AdProviderVideo)GetAdProvider(activeProviderList);
                }
            }
            AdManager.Log("Priority video Group error, try to get default one");
            // Reached when no group produced a candidate, for example with no groups at all or
            // only zero weights. It picks any available provider uniformly, ignoring weights and
            // zero-weight exclusions, and returns null only when the map is empty.
            if (availableProvider != null && availableProvider.Count > 0)
            {
                List<AdProviderVideo> providerlist = new List<AdProviderVideo>(availableProvider.Values);
                Debug.Log(providerlist);
                return providerlist[UnityEngine.Random.Range(0, providerlist.Count)];
            }

            return null;
        }

        /// <summary>
        /// Same group walk and fallback as the video method, for interstitial providers.
        /// </summary>
        public AdProviderInterstitial GetPrimeAvailableInterstitialProvider(Dictionary<M_InterstitialProvider, AdProviderInterstitial> availableProvider)
        {
            Dictionary<AdProviderBase, int> activeProviderList = new Dictionary<AdProviderBase, int>();
            foreach (var group in mInterstitialPriorityList)
            {
                activeProviderList.Clear();
                foreach (var single in group)
                {
                    if (availableProvider.ContainsKey(single.Key) && single.Value != 0)
                    {
                        activeProviderList.Add(availableProvider[single.Key], single.Value);
                    }
                }
                if (activeProviderList.Count != 0)
                {
                    return (AdProviderInterstitial)GetAdProvider(activeProviderList);
                }
            }
            AdManager.Log("Priority interstitial Group error, try to get default one");
            if (availableProvider != null && availableProvider.Count > 0)
            {
                List<AdProviderInterstitial> providerlist = new List<AdProviderInterstitial>(availableProvider.Values);
                return providerlist[UnityEngine.Random.Range(0, providerlist.Count)];
            }
            return null;
        }

        /// <summary>
        /// Same group walk and fallback as the video method, for wall providers.
        /// </summary>
        public AdProviderWall GetPrimeAvailableWallProvider(Dictionary<M_WallProvider, AdProviderWall> availableProvider)
        {
            Dictionary<AdProviderBase, int> activeProviderList = new Dictionary<AdProviderBase, int>();
            foreach (var group in mWallPriorityList)
            {
                activeProviderList.Clear();
                foreach (var single in group)
                {
                    if (availableProvider.ContainsKey(single.Key) && single.Value != 0)
                    {
                        activeProviderList.Add(availableProvider[single.Key], single.Value);
                    }
                }
                if (activeProviderList.Count != 0)
                {
                    return (AdProviderWall)GetAdProvider(activeProviderList);
                }
            }
            AdManager.Log("Priority wall Group error, try to get default one");
            if (availableProvider != null && availableProvider.Count > 0)
            {
                List<AdProviderWall> providerlist = new List<AdProviderWall>(availableProvider.Values);
                return providerlist[UnityEngine.Random.Range(0, providerlist.Count)];
            }

            return null;
        }


        /// <summary>
        /// 根据权重获取单次可用提供商。
        /// </summary>
        /// <param name="prioritySet">权重表</param>
        /// <returns>返回获得到的AdProvider</returns>
        private AdProviderBase GetAdProvider(Dictionary<AdProviderBase, int> prioritySet)
        {
            // Builds running totals of the weights; for example, {A:2, B:3} gives totals [2, 5],
            // and a draw in 1..5 picks A for 1 to 2 and B for 3 to 5, so each provider's chance is
            // its weight over the sum.
            int totalprize = 0;

            List<int> totalprizeList = new List<int>();
            List<AdProviderBase> realList = new List<AdProviderBase>();

            foreach (AdProviderBase provider in prioritySet.Keys)
            {
                if (prioritySet[provider] != 0)
                {
                    totalprize += prioritySet[provider];
                    totalprizeList.Add(totalprize);
                    realList.Add(provider);
                }
            }
            // When every weight is zero, no provider can be drawn.
            if (totalprize == 0)
            {
                return null;
            }

            // Reseeds UnityEngine.Random's global state from the clock on every call, which also
            // changes the sequence seen by any other code using UnityEngine.Random.
            UnityEngine.Random.InitState((int)DateTime.UtcNow.Ticks);
            // The int overload of Random.Range excludes its upper bound, so the +1 makes
            // totalprize itself reachable.
            int randomResult = UnityEngine.Random.Range(1, totalprize + 1);

            for (int i = 0; i < totalprizeList.Count; i++)
            {
                if (randomResult <= totalprizeList[i])
                {
                    return realList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Logs each active list as names joined by " | ", with a trailing separator.
        /// </summary>
        public void PrintInfo()
        {
            string result = "";
            foreach (var item in ActiveVideoProvider)
            {
                result += item.ToString();
                result += " | ";
            }
            AdManager.Log("[ActiveVideo]" + result);

            result = "";
            foreach (var item in ActiveInsterstitialProvider)
            {
                result += item.ToString();
                result += " | ";
            }
            AdManager.Log("[ActiveInterstitial]" + result);

            result = "";
            foreach (var item in ActiveWallProvider)
            {
                result += item.ToString();
                result += " | ";
            }
            AdManager.Log("[ActiveWall]" + result);
        }
    }
}
