// Stand-in for Unity's Cinematic Image Effects UnityStandardAssets.CinematicEffects.SMAA: SMAA settings kept as set; nothing is drawn.
using System;

namespace UnityStandardAssets.CinematicEffects
{
    [Serializable]
    public class SMAA
    {
        // One tuning preset; its tuning values are not reproduced, since nothing is drawn.
        [Serializable]
        public struct QualitySettings
        {
            // Low, Medium, High and Ultra, in that order.
            public static QualitySettings[] presetQualitySettings = new QualitySettings[4];
        }

        public QualitySettings quality = QualitySettings.presetQualitySettings[2];
    }
}
