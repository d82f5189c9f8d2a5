/*
 * Holds one set of vital-sign readings in metric units; each value has a flag that says whether it
 * was received, so zero with a false flag means no reading.
 */
using System;

namespace cyviRix.Prm.AddIns
{
    /// <summary>
    /// Serializable lets the runtime copy instances by value across application domains.
    /// </summary>
    [Serializable]
    public class VitalInfoDto
    {
        public VitalInfoDto()
        {
        }

        public int Systolic { get; set; }
        public int Diastolic { get; set; }
        public bool ValidBP { get; set; }
        public int HeartRate { get; set; }
        public bool ValidHeartRate { get; set; }
        public int Saturation { get; set; }
        public bool ValidSaturation { get; set; }
        public double TemperatureC { get; set; }
        public bool ValidTemperature { get; set; }
        public double WeightKgs { get; set; }
        public bool ValidWeight { get; set; }
        public int HeightCms { get; set; }
        public bool ValidHeight { get; set; }
        public int Respiration { get; set; }
        public bool ValidRespiration { get; set; }
    }
}
