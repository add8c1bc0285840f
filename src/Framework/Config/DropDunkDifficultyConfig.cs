/*
 * Stores DropDunk difficulty tuning as a Unity asset. It holds a pause between waves, exposed
 * read-only, and a public list of difficulty entries that the editor serializes and edits.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using H.Games.DropDunk.Code.Gameplay;

namespace H.Framework.Config
{
    [Serializable]
    [CreateAssetMenu(fileName = "DropDunkDifficultyConfig.asset", menuName = "Dorrania/DropDunk/DifficultyConfig")]
    public class DropDunkDifficultyConfig : AbstractConfig
    {
        /// <summary>
        /// Defaults to 2. BreakBetweenWaves returns it unchanged.
        /// </summary>
        [SerializeField] private float breakBetweenWaves = 2f;

        [SerializeField] public List<H.Games.DropDunk.Code.Gameplay.DifficultyConfig> difficultyConfig = new List<H.Games.DropDunk.Code.Gameplay.DifficultyConfig>();
        
        public float BreakBetweenWaves => breakBetweenWaves;
        
        public DropDunkDifficultyConfig() { }
    }
}
