/*
 * Serializable bag of difficulty values (frequency, ball count range and wave count), with
 * defaults.
 */
using System;

namespace H.Games.DropDunk.Code.Gameplay {
    [Serializable]
    public class DifficultyConfig {
        public float Frequency = 2;
        public int MinBalls = 2;
        public int MaxBalls = 3;
        public int Waves = 2;
    }
}
