/*
 * Stores statistics for analytics: an id type, a session count, a game flag and named integer
 * counters. Setting IDType or Sessions, or incrementing a counter, saves at once through
 * HCommon.Save. BuildParametersDictionary turns the data into analytics parameters, and MergeSave
 * reconciles this save with another one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using H.Common.Analytics;

namespace H.Common
{
    /// <summary>
    /// A named counter kept as a struct, so a list entry has to be replaced whole to change its
    /// value.
    /// </summary>
    [Serializable]
    public struct StatisticsEventParam
    {
        [SerializeField]
        public string paramName;
        [SerializeField]
        public int paramValue;

        public StatisticsEventParam(string name, int value)
        {
            paramName = name;
            paramValue = value;
        }
    }

    [Serializable]
    public class StatisticsSaveData : AbstractSaveData
    {
        string idType = string.Empty;
        int sessions = 1;

        [SerializeField]
        bool isGame = false;
        [SerializeField]
        internal List<StatisticsEventParam> eventParams = new List<StatisticsEventParam>();

        public string IDType
        {
            get { return idType; }
            set
            {
                idType = value;
                SaveLocally();
            }
        }

        public int Sessions
        {
            get { return sessions; }
            set
            {
                sessions = value;
                SaveLocally();
            }
        }

        public void IncrementEventParam(string paramName)
        {
            var paramIndex = FindEventParamIndex(paramName);
            // eventParams holds struct copies, so the new count is written back as a new value;
            // the first increment of an unknown name adds it with value 1.
            if (paramIndex != -1)
                eventParams[paramIndex] = new StatisticsEventParam(paramName, eventParams[paramIndex].paramValue + 1);
            else
                eventParams.Add(new StatisticsEventParam(paramName, 1));

            SaveLocally();
        }

        /// <summary>
        /// Returns the count as a boxed int, or null when the name was never incremented.
        /// </summary>
        public object GetParamIfExist(string paramName)
        {
            var paramIndex = FindEventParamIndex(paramName);
            if (paramIndex != -1)
                return eventParams[paramIndex].paramValue;
            else
                return null;
        }

        private int FindEventParamIndex(string paramName)
        {
            for (int i = 0; i < eventParams.Count; i++)
            {
                if (eventParams[i].paramName == paramName)
                    return i;
            }

            return -1;
        }

        public override bool IsLocal { get { return false; } }

        public Dictionary<string, object> BuildParametersDictionary()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            // The id type is added only when set, and Dictionary.Add throws if a counter has the
            // same name as the id-type key.
            if (!string.IsNullOrEmpty(idType))
                dict.Add(AnalyticsConst.PARAM_ID_TYPE, idType);

            foreach (var e in eventParams)
            {
                dict.Add(e.paramName, e.paramValue);
            }

            return dict;
        }

        public bool IsGame
        {
            get
            {
                return isGame;
            }
            set
            {
                isGame = value;
            }
        }

        public override void MergeSave(AbstractSaveData mergeWith)
        {
            StatisticsSaveData save = mergeWith as StatisticsSaveData;
            // Keeps the larger session count. Only sessions and idType are merged; counters and
            // the game flag stay as they are, and nothing is saved here.
            sessions = sessions >= save.Sessions ? sessions : save.Sessions;

            // Id type priority: a Facebook id is never replaced and is taken from the other save
            // if it has one. Otherwise a non-online id takes the other save's id unless that one
            // is offline. For example, local online with other offline stays online, and local
            // offline with other online becomes online.
            if (idType != AnalyticsConst.VALUE_FACEBOOK_ID)
            {
                idType = save.IDType == AnalyticsConst.VALUE_FACEBOOK_ID ? AnalyticsConst.VALUE_FACEBOOK_ID : idType;

                if (idType != AnalyticsConst.VALUE_ONLINE_ID)
                    idType = save.IDType != AnalyticsConst.VALUE_OFFLINE_ID ? save.IDType : idType;
            }
        }

        public override void SaveLocally()
        {
            HCommon.Save.SaveStatistics(this, true);
        }
    }
}
