/*
 * Rates the machine from CPU core count, system memory and video memory, then picks a Unity
 * quality level for it. Each hardware figure is banded into a score, the scores are weighted into
 * one number, and thresholds turn that number into a DeviceGrade. GetDeviceGrade always takes the
 * PC weighting; a separate mobile weighting estimates GPU strength from RAM when no video memory
 * is reported. Init logs the grade and hands it to ApplySettingsForGrade, which sets the frame
 * rate target and quality level, and also lowers audio settings on Low.
 */
using UnityEngine;

namespace EyeYogaV2.Engine
{
    public static class DevicePerformanceGrader
    {
        /// <summary>
        /// 初始化设备性能评级（入口方法）
        /// </summary>
        public static void Init()
        {
            // The grade is recomputed from SystemInfo on each call; nothing is cached.
            DeviceGrade grade = GetDeviceGrade();
            Debug.Log($"设备评级: {grade}");

            // 根据设备等级进行优化设置
            ApplySettingsForGrade(grade);
        }

        #region 设备性能评级核心逻辑

        /// <summary>
        /// 计算设备性能等级
        /// </summary>
        public static DeviceGrade GetDeviceGrade()
        {
            // 强制使用PC评级逻辑（忽略平台判断）
            return GetPCDeviceGrade();
        }

        /// <summary>
        /// PC设备性能评级
        /// </summary>
        private static DeviceGrade GetPCDeviceGrade()
        {
            // SystemInfo reports both memory sizes in megabytes.
            int cpuCores = SystemInfo.processorCount;
            int ramMB = SystemInfo.systemMemorySize;
            int vramMB = SystemInfo.graphicsMemorySize;

            Debug.Log($"PC配置 - CPU核心: {cpuCores}, 系统内存: {ramMB}MB, GPU显存: {vramMB}MB");

            float cpuScore = GetCPUScorePC(cpuCores);
            float ramScore = GetRAMScorePC(ramMB);
            float gpuScore = GetGPUScorePC(vramMB);

            // The weights sum to 1, so the score lies between 1 and 6.5. Example: 8 cores (4),
            // 16384 MB RAM (5, since it exceeds 16000) and 8192 MB VRAM (6) give 1.2 + 1.0 + 3.0 =
            // 5.2, graded High.
            return ScoreToGradePC(cpuScore * 0.3f + ramScore * 0.2f + gpuScore * 0.5f);
        }

        /// <summary>
        /// PC CPU评分
        /// </summary>
        private static float GetCPUScorePC(int cores)
        {
            if (cores <= 2) return 1f;
            if (cores <= 4) return 2f;
            if (cores <= 6) return 3f;
            if (cores <= 8) return 4f;
            if (cores <= 12) return 5f;
            return 6f;
        }

        /// <summary>
        /// PC 内存评分
        /// </summary>
        private static float GetRAMScorePC(int ramMB)
        {
            // Bands use decimal thousands, so a 2048 MB machine already scores 2 and 16384 MB
            // scores 5.
            if (ramMB <= 2000) return 1f;
            if (ramMB <= 4000) return 2f;
            if (ramMB <= 8000) return 3f;
            if (ramMB <= 16000) return 4f;
            if (ramMB <= 32000) return 5f;
            return 6f;
        }

        /// <summary>
        /// PC GPU评分
        /// </summary>
        private static float GetGPUScorePC(int vramMB)
        {
            if (vramMB <= 1000) return 1f;  // 1GB及以下
            if (vramMB <= 2000) return 2f;  // 1-2GB
            if (vramMB <= 4000) return 3f;  // 2-4GB
            if (vramMB <= 6000) return 4f;  // 4-6GB
            if (vramMB <= 8000) return 5f;  // 6-8GB
            if (vramMB <= 11000) return 6f; // 8-11GB
            return 7f;                      // 11GB以上
        }

        /// <summary>
        /// 将PC设备评分转换为等级
        /// </summary>
        private static DeviceGrade ScoreToGradePC(float score)
        {
            // Each threshold is an inclusive upper bound; the lowest possible score, 1.0, is
            // VeryLow.
            if (score <= 1.8f) return DeviceGrade.VeryLow;  // 无独显/集显
            if (score <= 2.8f) return DeviceGrade.Low;      // 入门独显
            if (score <= 4.0f) return DeviceGrade.Medium;   // 中端独显
            if (score <= 5.5f) return DeviceGrade.High;      // 高端独显
            return DeviceGrade.VeryHigh;                    // 顶级独显
        }

        /// <summary>
        /// 移动设备性能评级
        /// </summary>
        private static DeviceGrade GetMobileDeviceGrade()
        {
            int cpuCores = SystemInfo.processorCount;
            int ramMB = SystemInfo.systemMemorySize;
            int vramMB = SystemInfo.graphicsMemorySize;

            Debug.Log($"移动设备 - CPU核心: {cpuCores}, 系统内存: {ramMB}MB, GPU显存: {vramMB}MB");

            float cpuScore = GetCPUScoreMobile(cpuCores);
            float ramScore = GetRAMScoreMobile(ramMB);
            float gpuScore = GetGPUScoreMobile(vramMB, ramMB);

            // Memory carries half the weight here, so the score spans 1 to 6.7. Example: 6 cores
            // (3), 4096 MB RAM (5) and 0 VRAM estimated at 4 give 0.9 + 2.5 + 0.8 = 4.2, graded
            // High.
            return ScoreToGradeMobile(cpuScore * 0.3f + ramScore * 0.5f + gpuScore * 0.2f);
        }

        /// <summary>
        /// 移动设备CPU评分
        /// </summary>
        private static float GetCPUScoreMobile(int cores)
        {
            if (cores <= 2) return 1f;
            if (cores <= 4) return 2f;
            if (cores <= 6) return 3f;
            if (cores <= 8) return 4f;
            return 5f;
        }

        /// <summary>
        /// 移动设备内存评分
        /// </summary>
        private static float GetRAMScoreMobile(int ramMB)
        {
            if (ramMB <= 1000) return 1f;
            if (ramMB <= 2000) return 2f;
            if (ramMB <= 3000) return 3f;
            if (ramMB <= 4000) return 4f;
            if (ramMB <= 6000) return 5f;
            if (ramMB <= 8000) return 6f;
            if (ramMB <= 12000) return 7f;
            return 8f;
        }

        /// <summary>
        /// 移动设备GPU等效评分
        /// </summary>
        private static float GetGPUScoreMobile(int vramMB, int totalRAM)
        {
            // A zero VRAM reading is scored from total RAM instead: below 2000 MB scores 1, below
            // 3000 scores 2, below 4000 scores 3, and anything else scores 4.
            if (vramMB == 0)
            {
                if (totalRAM < 4000) return totalRAM < 3000 ? (totalRAM < 2000 ? 1f : 2f) : 3f;
                return 4f;
            }
            // Any nonzero VRAM, however small, scores at least 2.
            if (vramMB <= 1000) return 2f;
            if (vramMB <= 2000) return 3f;
            if (vramMB <= 4000) return 4f;
            if (vramMB <= 6000) return 5f;
            return 6f;
        }

        /// <summary>
        /// 将移动设备评分转换为等级
        /// </summary>
        private static DeviceGrade ScoreToGradeMobile(float score)
        {
            if (score <= 1.5f) return DeviceGrade.VeryLow;
            if (score <= 2.5f) return DeviceGrade.Low;
            if (score <= 4f)   return DeviceGrade.Medium;
            if (score <= 5.5f)  return DeviceGrade.High;
            return DeviceGrade.VeryHigh;
        }

        #endregion

        #region 设置应用

        /// <summary>
        /// 根据设备等级应用预设设置
        /// </summary>
        private static void ApplySettingsForGrade(DeviceGrade grade)
        {
            // 强制最大帧率
            Application.targetFrameRate = 60;          // 60FPS

            // 设备等级差异化设置
            switch (grade)
            {
                // Every grade keeps the 60 FPS target set above. Indices 0 to 4 select entries
                // from the project's quality level list, so the level names in these comments hold
                // only if that list runs from lowest to highest.
                case DeviceGrade.VeryLow:
                    // 极低配：最低质量
                    QualitySettings.SetQualityLevel(0); // Very Low质量
                    break;

                case DeviceGrade.Low:
                    // 低配：调整音频设置
                    QualitySettings.SetQualityLevel(1); // Low质量
                    // Only Low changes audio: the current configuration is copied, its sample rate
                    // and DSP buffer size are changed, and AudioSettings.Reset applies it. Every
                    // other grade keeps the existing audio configuration.
                    AudioConfiguration audioConfig = AudioSettings.GetConfiguration();
                    audioConfig.sampleRate = 22050;    // 22.05kHz
                    audioConfig.dspBufferSize = 512;   // 512缓冲
                    AudioSettings.Reset(audioConfig);
                    break;

                case DeviceGrade.Medium:
                    // 中配：中等质量
                    QualitySettings.SetQualityLevel(2); // Medium质量
                    break;

                case DeviceGrade.High:
                    // 高配：高质量
                    QualitySettings.SetQualityLevel(3); // High质量
                    break;

                case DeviceGrade.VeryHigh:
                    // 顶配：最高质量
                    QualitySettings.SetQualityLevel(4); // Ultra质量
                    break;
            }
        }

        #endregion
    }
}
